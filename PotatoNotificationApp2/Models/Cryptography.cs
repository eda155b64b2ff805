/*
 * Turns text into the Base64 form of its UTF-8 bytes and back, and Decrypt reverses Encrypt
 * exactly. For example, "ab" becomes "YWI=", which decodes back to "ab".
 */
using System;
using System.Text;

namespace PotatoNotificationApp2.Models
{
    public class Cryptography
    {
        public static string Encrypt(string toEncrypt)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(toEncrypt));
        }

        public static string Decrypt(string cipherString)
        {
            Decoder decoder = new UTF8Encoding().GetDecoder();
            byte[] originalByteArray = Convert.FromBase64String(cipherString);
             // GetCharCount sizes the array exactly, so the resulting string ends with no padding
             // chars.
             char[] originalCharArr = new char[decoder.GetCharCount(originalByteArray, 0, originalByteArray.Length)];
             decoder.GetChars(originalByteArray, 0, originalByteArray.Length, originalCharArr, 0);
            return new string(originalCharArr);
        }
    }
}
