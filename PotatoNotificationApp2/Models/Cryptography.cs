using System;
using System.Text;

namespace PotatoNotificationApp2.Models
{
    public class Cryptography
    {
        public static string Encrypt(string toEncrypt)
        {
            
           
            var returnValue = string.Empty;

            byte[] key = new byte[toEncrypt.Length];
           
            returnValue = Convert.ToBase64String(Encoding.UTF8.GetBytes(toEncrypt));
            return returnValue;
            
        }

        public static string Decrypt(string cipherString)
        {
            var returnValue = string.Empty;
          
            Decoder decoder = new UTF8Encoding().GetDecoder();
            byte[] originalByteArray = Convert.FromBase64String(cipherString);
             char[] originalCharArr = new char[decoder.GetCharCount(originalByteArray, 0, originalByteArray.Length)];
             decoder.GetChars(originalByteArray, 0, originalByteArray.Length, originalCharArr, 0);
            string rvalue = new string(originalCharArr);
            return rvalue;
        }
    }
}
