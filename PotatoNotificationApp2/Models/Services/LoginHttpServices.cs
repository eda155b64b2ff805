/*
 * Sends login-related requests to the API: saving a device token, two logins that differ in flag
 * value and timeout, and an OTP request by mobile number. Each method creates a new BaseServices
 * to read the base URL and a new HttpClient. The POSTs send a User serialized as JSON, while the
 * OTP request uses a query string. Successful bodies are deserialized from JSON, and a non-success
 * status yields null. Only SendContactNo catches exceptions, so network or parse errors from the
 * other methods reach the caller.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PotatoNotificationApp2.Models;

namespace PotatoNotificationApp2.Models.Services
{
    public class LoginHttpServices : BaseServices
    {
        /*Save Device Token while login*/
        public static async Task<string> SaveDeviceTokenFromMobile(int UserId, string LannoTraToken)
        {
            BaseServices Services = new BaseServices();
            User model = new User();
            model.UserId = UserId;
            model.DeviceToken = LannoTraToken;
            HttpClient client = new HttpClient();
            // The whole User is serialized, so fields that are not set go out with default or null
            // values alongside UserId and DeviceToken.
            HttpContent content = new StringContent(JsonConvert.SerializeObject(model));
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            var response = await client.PostAsync(Services.baseUrl + "SaveDeviceTokenFromMobile", content);
            if (response.IsSuccessStatusCode)
            {
                var Json = await response.Content.ReadAsStringAsync();
                // The body must be a JSON-encoded string; deserializing it yields the unquoted
                // text.
                return JsonConvert.DeserializeObject<string>(Json);
            }
            return null;
        }

        public static async Task<User> UserLoginAsync(string loginid, string password, string deviceid)
        {
            BaseServices Services = new BaseServices();
            User model = new User();
            model.LoginId = loginid;
            model.Password = password;
            model.DeviceId = deviceid;
            // Only flag 1 and the longer timeout set this call apart from UserOTPLoginAsync, which
            // posts the same fields to the same endpoint with flag 2.
            model.flag = 1;

            HttpClient client = new HttpClient();
            // The timeout is raised to 120 seconds from HttpClient's 100-second default;
            // UserOTPLoginAsync keeps the default.
            client.Timeout = TimeSpan.FromSeconds(120);
            HttpContent content = new StringContent(JsonConvert.SerializeObject(model));
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            var response = await client.PostAsync(Services.baseUrl + "OTPLogin", content);
            if (response.IsSuccessStatusCode)
            {
                var Json = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<User>(Json);
            }
            return null;
        }

        public static async Task<User> SendContactNo(string contactNo)
        {
            try
            {
                BaseServices Services = new BaseServices();
                HttpClient client = new HttpClient();

                // The number is URL encoded into the query string. GetStringAsync throws on an
                // error status, and the catch turns that into null.
                var json = await client.GetStringAsync(Services.baseUrl + $"GetOTP?MobileNo={Uri.EscapeDataString(contactNo ?? string.Empty)}");
                if (json != null)
                {
                    return JsonConvert.DeserializeObject<User>(json);
                }
                return null;
            }
            catch (Exception ex)
            {
                // Every failure, whether an error status, a network error or invalid JSON, comes
                // back as null, so callers cannot tell them apart.
                return null;
            }
        }

        public static async Task<User> UserOTPLoginAsync(string loginid, string password, string deviceid)
        {
            BaseServices Services = new BaseServices();
            User model = new User();
            model.LoginId = loginid;
            model.Password = password;
            model.DeviceId = deviceid;
            // Same endpoint and fields as UserLoginAsync; only the flag differs, and the client
            // keeps its default timeout.
            model.flag = 2;

            HttpClient client = new HttpClient();
            HttpContent content = new StringContent(JsonConvert.SerializeObject(model));
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            var response = await client.PostAsync(Services.baseUrl + "OTPLogin", content);
            if (response.IsSuccessStatusCode)
            {
                var Json = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<User>(Json);
            }
            return null;
        }
    }
}
