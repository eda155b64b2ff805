/*
 * Wraps a remote HTTP service as static async calls that the rest of the app awaits, one method
 * per endpoint. Each call builds a URL from baseUrl on a freshly made BaseServices plus an
 * endpoint name and query string, then sends it through its own HttpClient. Lookups use GET and
 * parse the body with Json.NET into model types, and saves POST the model as a JSON body. The
 * calls share no state beyond baseUrl, and the code imposes no order between them. Failures mostly
 * become null, or a sentinel int for the integer calls; GetTransactionId lets exceptions through
 * to its caller.
 */
using PotatoNotificationApp2.CustomControls;
using PotatoNotificationApp2.Models.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace PotatoNotificationApp2.Models.Services
{
    /// <summary>
    /// Every member is static, so no inherited instance field is reachable from them, which is why
    /// each method builds its own BaseServices just to read baseUrl.
    /// </summary>
    public class MemberHttpServices: BaseServices
    {
        /// <summary>
        /// Get all states
        /// </summary>
        /// <returns></returns>
        public static async Task<List<State>> GetAllStates()
        {
            // The whole request and parse sit inside the try, so a network error, a non-success
            // status (GetStringAsync throws on one) and malformed JSON all end in the catch and
            // return null.
            try
            {
                // The endpoint name is appended to baseUrl with no separator, so baseUrl has to
                // supply any trailing slash the path needs.
                BaseServices obj = new BaseServices();
              
                // A new client with default settings per call means no headers, timeout or base
                // address carry over between calls.
                HttpClient client = new HttpClient();

                string result = await client.GetStringAsync(obj.baseUrl + "GetAllStates");
                // A JSON body of null also yields a null list, the same value a failure returns,
                // so the result alone cannot tell the two apart.
                return JsonConvert.DeserializeObject<List<State>>(result);
            }
            catch (Exception ex)
            {
                // With two strings, Debug.WriteLine treats the first as the message and the second
                // as the category, so the output shows the method name with the exception text as
                // its category.
                Debug.WriteLine("GetAllStates", ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Get All District By State Name
        /// </summary>
        /// <returns></returns>
        public static async Task<List<District>> GetAllDistrictsByState(string statename)
        {
            try
            {
                BaseServices obj = new BaseServices();

                // Uri.EscapeDataString throws on a null argument, which is why the state name is
                // coalesced to an empty string before it is escaped in the request below.
                HttpClient client = new HttpClient();

                // The state name is URL encoded, so a name with spaces, & or = reaches the server
                // as it is.
                string result = await client.GetStringAsync(obj.baseUrl + string.Format("GetAllDistrictsByStateName?StateName={0}",Uri.EscapeDataString(statename ?? string.Empty)));
                // For statename "Uttar Pradesh" the query ends in StateName=Uttar%20Pradesh, and a
                // null name sends StateName= with an empty value.
                return JsonConvert.DeserializeObject<List<District>>(result);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("GetAllDistrictsByState", ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Get All Districts
        /// </summary>
        /// <returns></returns>
        public static async Task<List<District>> GetAllDistricts()
        {
            try
            {
                BaseServices obj = new BaseServices();

                HttpClient client = new HttpClient();
                // Follows the same flow as GetAllStates: a non-success status throws inside
                // GetStringAsync and ends as null through the catch.
                string result = await client.GetStringAsync(obj.baseUrl + "GetAllDistricts");
                return JsonConvert.DeserializeObject<List<District>>(result);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("GetAllDistricts", ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Returns the User parsed from the body for UserID, or null when the request or parsing
        /// fails; the id is an int, so it needs no escaping.
        /// </summary>
        public static async Task<User> GetProfileDetails(int UserID)
        {
            try
            {
                BaseServices obj = new BaseServices();

                HttpClient client = new HttpClient();
                var result = await client.GetStringAsync(obj.baseUrl + string.Format("GetProfileDetails?UserID={0}", UserID));
                // The null guard and the catch both give null, so a caller needs only one null
                // check for every failure path.
                if (result != null)
                    return JsonConvert.DeserializeObject<User>(result);
                return null;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("GetProfileDetails", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// All four filters are always sent, blank or not; for example, an empty name and district
        /// 0 still send Name=&amp;DistrictId=0, so how a blank field is read is decided by the
        /// server.
        /// </summary>
        public static async Task<List<User>> GetUserDetails(string contactNo, string Name, string StateName, int DistrictId)
        {
            try
            {
                BaseServices obj = new BaseServices();

                HttpClient client = new HttpClient();
                // The three texts are URL encoded, and a null string becomes an empty value, for
                // example ContactNo=&Name=.
                var result = await client.GetStringAsync(obj.baseUrl + string.Format("UserDetailsGetByContactNo?ContactNo={0}&Name={1}&StateName={2}&DistrictId={3}", 
                    Uri.EscapeDataString(contactNo ?? string.Empty), Uri.EscapeDataString(Name ?? string.Empty), Uri.EscapeDataString(StateName ?? string.Empty), DistrictId));
                if (result != null)
                    return JsonConvert.DeserializeObject<List<User>>(result);
                return null;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("GetUserDetails", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Posts the whole SubscriptionMaster and returns the one the server sends back. This
        /// method has no try/catch, so a network or JSON error reaches the caller as an exception,
        /// while a non-success status returns null.
        /// </summary>
        public static async Task<SubscriptionMaster> GetTransactionId(SubscriptionMaster model)
        {
            BaseServices obj = new BaseServices();

            var client = new HttpClient();
            // By default Json.NET writes every public property, null ones included, so the server
            // receives the full model.
            var stringContent = JsonConvert.SerializeObject(model);
            var uri = obj.baseUrl + "InitiateTransaction";

            HttpContent content = new StringContent(stringContent);
            // StringContent defaults to a text/plain content type, so it is replaced here to
            // declare the body as JSON.
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            HttpResponseMessage response = await client.PostAsync(uri, content);
            // PostAsync does not throw on an error status the way GetStringAsync does, so the
            // status has to be checked explicitly here.
            if (response.IsSuccessStatusCode)
            {
                var jsonString = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<SubscriptionMaster>(jsonString);
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Returns the server's reply decoded from a JSON string. For example, a body of "ok" in
        /// quotes becomes ok without quotes. A non-success status or any exception yields null, and
        /// the exception is not logged here.
        /// </summary>
        public static async Task<string> PostComplaint(ComplaintMasterModel obj)
        {
            try
            {
                // Named obj2 because the parameter already uses the name obj.
                BaseServices obj2 = new BaseServices();

                HttpClient client = new HttpClient();

                var jsonString = JsonConvert.SerializeObject(obj);
                var uri = obj2.baseUrl + "PostComplaint";

                HttpContent content = new StringContent(jsonString);
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                HttpResponseMessage response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var result = await response.Content.ReadAsStringAsync();
                    // The body is read as a JSON string, so a reply of bare unquoted text throws
                    // here and the catch turns it into null.
                    return JsonConvert.DeserializeObject<string>(result);
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Lists the complaints returned for UserId. Null means a failure or a JSON null, and an
        /// empty list appears only when the server sends [].
        /// </summary>
        public static async Task<List<ComplaintMasterModel>> ComplaintMasterGetByUserId(int UserId)
        {
            try
            {
                BaseServices obj = new BaseServices();

                HttpClient client = new HttpClient();
                var result = await client.GetStringAsync(obj.baseUrl + string.Format("ComplaintMasterGetByUserId?UserId={0}", UserId));
                if (result != null)
                    return JsonConvert.DeserializeObject<List<ComplaintMasterModel>>(result);
                return null;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("ComplaintMasterGetByUserId", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// fdate and tdate go into the query without URL encoding, so they must already be in a
        /// form the URL and server accept; a space or &amp; inside either value would change the
        /// query.
        /// </summary>
        public static async Task<List<NewEvent>> GetAllEventByDate(string fdate, string tdate)
        {
            try
            {
                BaseServices obj = new BaseServices();

                HttpClient client = new HttpClient();

                var result = await client.GetStringAsync(obj.baseUrl + string.Format("GetAllEvent?FromDate={0}&ToDate={1}", fdate, tdate));
                if (result != null)
                    return JsonConvert.DeserializeObject<List<NewEvent>>(result);
                return null;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("GetAllEventByDate", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Fetches a User for UserID from the GetPermission endpoint, separately from
        /// GetProfileDetails. Which fields come back filled depends on the server's reply, and any
        /// failure gives null.
        /// </summary>
        public static async Task<User> GetPermission(int UserID)
        {
            try
            {
                BaseServices obj = new BaseServices();

                HttpClient client = new HttpClient();
                var result = await client.GetStringAsync(obj.baseUrl + string.Format("GetPermission?UserID={0}", UserID));
                if (result != null)
                    return JsonConvert.DeserializeObject<User>(result);
                return null;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("GetPermission", ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Returns the server's integer for the mobile number, or -1 when the call or parsing
        /// fails. mobileno is inserted unencoded, so it has to be query-safe text.
        /// </summary>
        public static async Task<int> GetValidationForEmployee(string mobileno)
        {
            try
            {
                BaseServices obj = new BaseServices();

                HttpClient client = new HttpClient();
                var result = await client.GetStringAsync(obj.baseUrl + string.Format("GetValidationForEmployee?MobileNo={0}", mobileno));
                if (result != null)
                    return JsonConvert.DeserializeObject<int>(result);
                return -1;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("GetValidationForEmployee", ex.Message);
                return -1;
            }
        }
        #region RateC
        /// <summary>
        /// Get All Districts
        /// </summary>
        /// <returns></returns>
        public static async Task<List<DistrictMaster>> GetAllDistrictMaster()
        {
            // Calls getDistrictByUnitId without passing any unit id in the query. The body has no
            // null check here, but the catch still turns any failure into null.
            try
            {
                BaseServices obj = new BaseServices();

                HttpClient client = new HttpClient();
                string result = await client.GetStringAsync(obj.baseUrl + "getDistrictByUnitId");
                return JsonConvert.DeserializeObject<List<DistrictMaster>>(result);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("GetAllDistrictMaster", ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Get Unit By District Id
        /// </summary>
        /// <returns></returns>
        public static async Task<List<Unit>> Unit_GetAll_ByDistrictId(int DistrictId)
        {
            try
            {
                BaseServices obj = new BaseServices();

                HttpClient client = new HttpClient();
                // The id is formatted straight into the query; for example, DistrictId 12 gives
                // Unit_GetAll_ByDistrictId?DistrictId=12.
                string result = await client.GetStringAsync(obj.baseUrl + string.Format("Unit_GetAll_ByDistrictId?DistrictId={0}", DistrictId));
                return JsonConvert.DeserializeObject<List<Unit>>(result);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Unit_GetAll_ByDistrictId", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Loads one view model for the unit, the same type that UnitWiseMarketRate_Save posts
        /// back, so a loaded model can be edited and saved.
        /// </summary>
        public static async Task<UnitWiseMarketRateViewModel> UnitWiseMarketRate_Get_ByUnitId(int UnitId)
        {
            try
            {
                BaseServices obj = new BaseServices();

                HttpClient client = new HttpClient();
                var result = await client.GetStringAsync(obj.baseUrl + string.Format("UnitWiseMarketRate_Get_ByUnitId?UnitId={0}", UnitId));
                if (result != null)
                    return JsonConvert.DeserializeObject<UnitWiseMarketRateViewModel>(result);
                return null;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("UnitWiseMarketRate_Get_ByUnitId", ex.Message);
                return null;
            }
        }
      
        /// <summary>
        /// Posts the view model as JSON and returns the server's decoded string reply, or null on
        /// an error status or an exception.
        /// </summary>
        public static async Task<string> UnitWiseMarketRate_Save(UnitWiseMarketRateViewModel obj)
        {
            try
            {
                BaseServices obj2 = new BaseServices();

                HttpClient client = new HttpClient();

                var jsonString = JsonConvert.SerializeObject(obj);
                var uri = obj2.baseUrl + "UnitWiseMarketRate_Save";

                HttpContent content = new StringContent(jsonString);
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                HttpResponseMessage response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var result = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<string>(result);
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion
        #region NewC
        /// <summary>
        /// The endpoint is GetAllMarkets, plural, while the method name is singular. Any failure
        /// gives null.
        /// </summary>
        public static async Task<List<Market>> GetAllMarket()
        {
            try
            {
                BaseServices obj = new BaseServices();

                HttpClient client = new HttpClient();
                string result = await client.GetStringAsync(obj.baseUrl + "GetAllMarkets");
                return JsonConvert.DeserializeObject<List<Market>>(result);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("GetAllMarket", ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Returns the single rate record for MarketId, the same type that NewPotatoMarketRate_Save
        /// posts.
        /// </summary>
        public static async Task<NewPotatoMarketRate> NewPotatoMarketRate_Get_ByMarketId(int MarketId)
        {
            try
            {
                BaseServices obj = new BaseServices();

                HttpClient client = new HttpClient();
                var result = await client.GetStringAsync(obj.baseUrl + string.Format("NewPotatoMarketRate_Get_ByMarketId?MarketId={0}", MarketId));
                if (result != null)
                    return JsonConvert.DeserializeObject<NewPotatoMarketRate>(result);
                return null;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("NewPotatoMarketRate_Get_ByMarketId", ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Same post-and-decode flow as UnitWiseMarketRate_Save: a JSON string reply is unquoted,
        /// and an error status or an exception gives null.
        /// </summary>
        public static async Task<string> NewPotatoMarketRate_Save(NewPotatoMarketRate obj)
        {
            try
            {
                BaseServices obj2 = new BaseServices();

                HttpClient client = new HttpClient();

                var jsonString = JsonConvert.SerializeObject(obj);
                var uri = obj2.baseUrl + "NewPotatoMarketRate_Save";

                HttpContent content = new StringContent(jsonString);
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                HttpResponseMessage response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var result = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<string>(result);
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion
        #region BlockC
        /// <summary>
        /// Get All Blocks
        /// </summary>
        /// <returns></returns>
        public static async Task<List<BlockMaster>> GetAllBlocks()
        {
            try
            {
                BaseServices obj = new BaseServices();

                HttpClient client = new HttpClient();

                // The query hard-codes BlockWithStateId=0, so this sends the same request as
                // BlockMasterMarketRate_Get_ByBlockId called with 0. What 0 selects is decided by
                // the server.
                string result = await client.GetStringAsync(obj.baseUrl + "GetAllBlocks?BlockWithStateId=0");
                return JsonConvert.DeserializeObject<List<BlockMaster>>(result);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("GetAllBlocks", ex.Message);
                return null;
            }
        }
        public static async Task<List<BlockMaster>> BlockMasterMarketRate_Get_ByBlockId(int BlockId)
        {
            try
            {
                BaseServices obj = new BaseServices();

                HttpClient client = new HttpClient();
                // Reuses the GetAllBlocks endpoint and sends BlockId as BlockWithStateId; for
                // example, 7 gives GetAllBlocks?BlockWithStateId=7.
                var result = await client.GetStringAsync(obj.baseUrl + string.Format("GetAllBlocks?BlockWithStateId={0}", BlockId));
                if (result != null)
                    return JsonConvert.DeserializeObject<List<BlockMaster>>(result);
                return null;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("BlockMasterMarketRate_Get_ByBlockId", ex.Message);
                return null;
            }
        }
        
        public static async Task<string> BlockMasterMarketRate_Save(BlockMaster obj)
        {
            try
            {
                BaseServices obj2 = new BaseServices();

                HttpClient client = new HttpClient();

                var jsonString = JsonConvert.SerializeObject(obj);
                // Posts to AllIndiaMarketRateSave, an endpoint not named after this method.
                var uri = obj2.baseUrl + "AllIndiaMarketRateSave";

                HttpContent content = new StringContent(jsonString);
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                HttpResponseMessage response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var result = await response.Content.ReadAsStringAsync();
                    // On success the server's JSON string is returned unquoted. Otherwise the
                    // result is null.
                    return JsonConvert.DeserializeObject<string>(result);
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion

        #region L Vaarta C
        /// <summary>
        /// Same shape as BlockMasterMarketRate_Get_ByBlockId but against GetAllPotatoRate, with id
        /// sent as BlockWithStateId.
        /// </summary>
        public static async Task<List<BlockMaster>> GetAllPotatoRateBlocks(int id)
        {
            try
            {
                BaseServices obj = new BaseServices();

                HttpClient client = new HttpClient();
                var result = await client.GetStringAsync(obj.baseUrl + string.Format("GetAllPotatoRate?BlockWithStateId={0}", id));
                if (result != null)
                    return JsonConvert.DeserializeObject<List<BlockMaster>>(result);
                return null;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("GetAllPotatoRateBlocks", ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Differs from GetAllPotatoRateBlocks only in the endpoint, GetAllUPPotatoRate.
        /// AddUPPotatoRate_Save posts to the matching UPPotatoRateSave.
        /// </summary>
        public static async Task<List<BlockMaster>> GetAllUPPotatoRateBlocks(int id)
        {
            try
            {
                BaseServices obj = new BaseServices();

                HttpClient client = new HttpClient();
                var result = await client.GetStringAsync(obj.baseUrl + string.Format("GetAllUPPotatoRate?BlockWithStateId={0}", id));
                if (result != null)
                    return JsonConvert.DeserializeObject<List<BlockMaster>>(result);
                return null;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("GetAllUPPotatoRateBlocks", ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Posts a BlockMaster to PotatoRateSave and returns the decoded string reply, or null on
        /// an error status or an exception.
        /// </summary>
        public static async Task<string> AddPotatoRate_Save(BlockMaster obj)
        {
            try
            {
                BaseServices obj2 = new BaseServices();

                HttpClient client = new HttpClient();

                var jsonString = JsonConvert.SerializeObject(obj);
                var uri = obj2.baseUrl + "PotatoRateSave";

                HttpContent content = new StringContent(jsonString);
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                HttpResponseMessage response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var result = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<string>(result);
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Identical to AddPotatoRate_Save except that the endpoint is UPPotatoRateSave.
        /// </summary>
        public static async Task<string> AddUPPotatoRate_Save(BlockMaster obj)
        {
            try
            {
                BaseServices obj2 = new BaseServices();

                HttpClient client = new HttpClient();

                var jsonString = JsonConvert.SerializeObject(obj);
                var uri = obj2.baseUrl + "UPPotatoRateSave";

                HttpContent content = new StringContent(jsonString);
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                HttpResponseMessage response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var result = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<string>(result);
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
       
        #endregion

        /// <summary>
        /// One of three registration posts that each send a whole User and return the User parsed
        /// from the reply. The code enforces no order between them.
        /// </summary>
        public static async Task<User> UserPhoneNumberRegistration(User usrobj)
        {
            try
            {
                BaseServices obj = new BaseServices();

                HttpClient client = new HttpClient();

                var jsonString = JsonConvert.SerializeObject(usrobj);
                var uri = obj.baseUrl + "UserPhoneNumberRegistration";

                HttpContent content = new StringContent(jsonString);
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                HttpResponseMessage response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var result = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<User>(result);
                }
                return null;
            }
            catch (Exception)
            {
                // The exception is swallowed without logging here, unlike in
                // UserDetailsRegistration.
                return null;
            }
        }
        /// <summary>
        /// Same post as UserPhoneNumberRegistration, sent to UserAddressRegistration; an error
        /// status or an exception gives null.
        /// </summary>
        public static async Task<User> UserAddressRegistration(User usrobj)
        {
            try
            {
                BaseServices obj = new BaseServices();

                HttpClient client = new HttpClient();

                var jsonString = JsonConvert.SerializeObject(usrobj);
                var uri = obj.baseUrl + "UserAddressRegistration";

                HttpContent content = new StringContent(jsonString);
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                HttpResponseMessage response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var result = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<User>(result);
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
        public static async Task<User> UserDetailsRegistration(User usrobj)
        {
            try
            {
                BaseServices obj = new BaseServices();

                HttpClient client = new HttpClient();

                var jsonString = JsonConvert.SerializeObject(usrobj);
                var uri = obj.baseUrl + "UserDetailsRegistration";

                HttpContent content = new StringContent(jsonString);
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                HttpResponseMessage response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var result = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<User>(result);
                }
                return null;
            }
            catch (Exception ex)
            {
                // This catch logs the exception text before returning null, which the other two
                // registration posts do not.
                Debug.WriteLine("UserDetailsRegistration",ex.Message);
                return null;
            }
        }

        public static async Task<List<DateRangeTypeModel>> GetAllDateRangeType()
        {
            try
            {
                BaseServices obj = new BaseServices();

                HttpClient client = new HttpClient();
                
                // The endpoint takes no parameters, so every caller gets the same list.
                var result = await client.GetStringAsync(obj.baseUrl + "GetAllDateRangeType");

                if (result != null)
                    return JsonConvert.DeserializeObject<List<DateRangeTypeModel>>(result);
                return null;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("GetAllDateRangeType", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Works like GetUserDetails but adds paging: PageNumber is appended, for example
        /// &amp;PageNumber=2. The text filters are escaped, and null ones are sent as empty.
        /// </summary>
        public static async Task<List<BusinessProfileViewModel>> GetBusinessProfileDetails(string contactNo, string name, string staname, 
            int districtId, int PageNumber)
        {
            try
            {
                BaseServices obj = new BaseServices();

                HttpClient client = new HttpClient();
                var result = await client.GetStringAsync(obj.baseUrl + string.Format("BusinessDetailsGetByContactNo?ContactNo={0}&Name={1}&StateName={2}&DistrictId={3}&PageNumber={4}",
                    Uri.EscapeDataString(contactNo ?? string.Empty), Uri.EscapeDataString(name ?? string.Empty), Uri.EscapeDataString(staname ?? string.Empty), districtId, PageNumber));
                if (result != null)
                    return JsonConvert.DeserializeObject<List<BusinessProfileViewModel>>(result);
                return null;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("GetBusinessProfileDetails", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Posts the edited User to UpdateUserProfile and returns the User parsed from the reply. A
        /// non-success status or an exception gives null, and the exception is logged.
        /// </summary>
        public static async Task<User> UpdateUserProfile(User vm)
        {
            try
            {
                BaseServices obj = new BaseServices();

                HttpClient client = new HttpClient();

                var jsonString = JsonConvert.SerializeObject(vm);
                var uri = obj.baseUrl + "UpdateUserProfile";

                HttpContent content = new StringContent(jsonString);
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                HttpResponseMessage response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var result = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<User>(result);
                }
                return null;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("UpdateUserProfile", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Get All PaymentDetails By User Id
        /// </summary>
        /// <returns></returns>
        public static async Task<List<PaymentDetailsViewModel>> PaymentDetailsGetByUserId(int UserId)
        {
            try
            {
                BaseServices obj = new BaseServices();

                HttpClient client = new HttpClient();
                // UserId is formatted into the query as an int; for example, 5 gives
                // PaymentDetailsGetByUserId?UserId=5.
                var result = await client.GetStringAsync(obj.baseUrl + string.Format("PaymentDetailsGetByUserId?UserId={0}", UserId));
                if (result != null)
                    return JsonConvert.DeserializeObject<List<PaymentDetailsViewModel>>(result);
                return null;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("PaymentDetailsGetByUserId", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Takes no user id, so the same request goes out for every user.
        /// </summary>
        public static async Task<List<NotificationHistory>> NotificationGetAll()
        {
            try
            {
                BaseServices obj = new BaseServices();

                HttpClient client = new HttpClient();

                var result = await client.GetStringAsync(obj.baseUrl + "NotificationHistoryGetAll");
                if (result != null)
                    return JsonConvert.DeserializeObject<List<NotificationHistory>>(result);
                return null;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("NotificationGetAll", ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Uses a GET request for an update and returns the server's int, or 0 on failure. A server
        /// reply of 0 and a failure therefore look the same to the caller.
        /// </summary>
        public static async Task<int> UpdateNotificationHistory(int userid)
        {
            try
            {
                BaseServices obj = new BaseServices();

                HttpClient client = new HttpClient();
                var result = await client.GetStringAsync(obj.baseUrl + string.Format("UpdateNotificationHistory?UserId={0}",userid));
                if (result != null)
                    return JsonConvert.DeserializeObject<int>(result);
                return 0;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("CheckUpdateAppVersioncode", ex.Message);
                return 0;
            }
        }
        /// <summary>
        /// Failure returns 0, so a failed call reads as a notification count of zero.
        /// </summary>
        public static async Task<int> NotificationCount(int userid)
        {
            try
            {
                BaseServices obj = new BaseServices();

                HttpClient client = new HttpClient();
                var result = await client.GetStringAsync(obj.baseUrl + string.Format("NotificationCount?UserId={0}", userid));
                if (result != null)
                    return JsonConvert.DeserializeObject<int>(result);
                return 0;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("NotificationCount", ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Returns the server's integer, or -1 on any failure, so a failure is never taken for the
        /// server's 0 (a newer version exists).
        /// </summary>
        public static async Task<int> CheckUpdateAppVersioncode(int Versioncode)
        {
            try
            {
                BaseServices obj = new BaseServices();

                HttpClient client = new HttpClient();
                // The caller's version number goes into the query as an int; for example, 15 gives
                // CheckUpdateAppVersioncode?Versioncode=15.
                var result = await client.GetStringAsync(obj.baseUrl + string.Format("CheckUpdateAppVersioncode?Versioncode={0}", Versioncode));
                if (result != null)
                    return JsonConvert.DeserializeObject<int>(result);
                return -1;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("CheckUpdateAppVersioncode", ex.Message);
                return -1;
            }
        }


        public static async Task<List<BannerImages>> GetAllBannerImages()
        {
            try
            {
                BaseServices obj = new BaseServices();

                HttpClient client = new HttpClient();

                var result = await client.GetStringAsync(obj.baseUrl + "BannerImageGetAll");
                // The body has no null check, so a JSON null gives a null list, the same result as
                // a failure.
                return JsonConvert.DeserializeObject<List<BannerImages>>(result);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("GetAllBannerImage ", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Both DeviceId and MobileNo go into the query without URL encoding; any failure returns
        /// -1, so a failure is never taken for the server's 0 (another device is logged in).
        /// </summary>
        public static async Task<int> DeviceCheckingForApp(string DeviceId, string MobileNo)
        {
            try
            {
                BaseServices obj = new BaseServices();

                HttpClient client = new HttpClient();
                // A DeviceId or MobileNo that contains & or = would split into extra query
                // parameters, because neither value is escaped.
                var result = await client.GetStringAsync(obj.baseUrl + string.Format("DeviceCheckingForApp?DeviceId={0}&MobileNo={1}", DeviceId, MobileNo));
                if (result != null)
                    return JsonConvert.DeserializeObject<int>(result);
                return -1;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("DeviceCheckingForApp", ex.Message);
                return -1;
            }
        }
    }
}
