/*
 * User model shared by login, registration, profile and permission calls. One wide class carries
 * credentials, contact and address details, subscription amounts and flags, the OTP, the device
 * token and a server message. The static methods hold no logic. Login, the OTP request and device
 * token saving go to LoginHttpServices; profile, permission, registration, update, version and
 * device checks go to MemberHttpServices. Because requests and responses share this type, most
 * calls fill only a few properties and leave the rest at their defaults.
 */
using PotatoNotificationApp2.Models.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PotatoNotificationApp2.Models
{
    public class User
    {
        public int UserId { get; set; }
        public int DistrictId { get; set; }
        public string UserName { get; set; }
        public string LoginId { get; set; }
        public string MobileNo { get; set; }
        /// <summary>
        /// The password is sent in the login POST body, serialized with the rest of this object by
        /// LoginHttpServices.
        /// </summary>
        public string Password { get; set; }
        public string DeviceId { get; set; }
        public string Email { get; set; }
        public string PrimaryContactNo { get; set; }
        public int UserTypeId { get; set; }
        public bool IsActive { get; set; }
        public string Msg { get; set; }
        public int StudentId { get; set; }
        public int EmployeeId { get; set; }
        public string State { get; set; }
        public string District { get; set; }
        public string Address { get; set; }
        public string Block { get; set; }
        public string FirmName { get; set; }
        public string Reference { get; set; }
        public string PinCode { get; set; }
        public decimal PortalMemberAmt { get; set; }
        public decimal SmsSubscriberAmt { get; set; }
        public decimal AdvertisementAmt { get; set; }
        public bool IsYearlySMSSubscriber { get; set; }
        public bool IsPortalMember { get; set; }
        public bool IsAdvertisement { get; set; }
        public bool IsApplicable { get; set; }
        /// <summary>
        /// UserLoginAsync sets this to 1 and UserOTPLoginAsync sets it to 2 before each posts to
        /// the same OTPLogin endpoint.
        /// </summary>
        public int flag { get; set; }
        public string OTP { get; set; }
        public string selectlanguage { get; set; }
        public string DeviceToken { get; set; }

        /// <summary>
        /// IsAdmin is an int, unlike the bool flags above.
        /// </summary>
        public int IsAdmin { get; set; }
        /// <summary>
        /// Nested list of users, which the static methods here leave unset.
        /// </summary>
        public List<User> userdetails { get; set; }

        #region Static Method
        /// <summary>
        /// LoginHttpServices posts only UserId and the token inside a new User and returns null on
        /// a non-success status.
        /// </summary>
        public static async Task<string> SaveDeviceTokenFromMobile(int UserId, string FCMTocken)
        {
            return await LoginHttpServices.SaveDeviceTokenFromMobile(UserId, FCMTocken);
        }
        public static async Task<User> UserLoginAsync(string loginid, string password, string deviceid)
        {
            return await LoginHttpServices.UserLoginAsync(loginid, password, deviceid);
        }

        public static async Task<User> UserOTPLoginAsync(string loginid, string password, string deviceid)
        {
            return await LoginHttpServices.UserOTPLoginAsync(loginid, password, deviceid);
        }
        public static async Task<User> GetProfileDetails(int UserID)
        {
            return await MemberHttpServices.GetProfileDetails(UserID);
        }
        public static async Task<List<User>> GetUserDetails(string contactNo, string Name, string StateName, int DistrictId)
        {
            return await MemberHttpServices.GetUserDetails(contactNo, Name, StateName, DistrictId);
        }
        /// <summary>
        /// Returns null on any failure, because LoginHttpServices.SendContactNo catches every
        /// exception.
        /// </summary>
        public static async Task<User> SendContactNo(string contactNo)
        {
            return await LoginHttpServices.SendContactNo(contactNo);
        }
        public static async Task<User> GetPermission(int UserID)
        {
            return await MemberHttpServices.GetPermission(UserID);
        }
        public static async Task<int> GetValidationForEmployee(string mobileno)
        {
            return await MemberHttpServices.GetValidationForEmployee(mobileno);
        }

        /// <summary>
        /// Each of the three registration calls sends and returns a whole User, and nothing here
        /// enforces their order.
        /// </summary>
        public static async Task<User> UserPhoneNumberRegistration(User usrobj)
        {
            return await MemberHttpServices.UserPhoneNumberRegistration(usrobj);
        }

        public static async Task<User> UserAddressRegistration(User usrobj)
        {
            return await MemberHttpServices.UserAddressRegistration(usrobj);
        }

        public static async Task<User> UserDetailsRegistration(User usrobj)
        {
            return await MemberHttpServices.UserDetailsRegistration(usrobj);
        }

        public static async Task<User> UpdateUserProfile(User vm)
        {
            return await MemberHttpServices.UpdateUserProfile(vm);
        }

        public static async Task<int> CheckUpdateAppVersioncode(int Versioncode)
        {
            return await MemberHttpServices.CheckUpdateAppVersioncode(Versioncode);
        }

        public static async Task<int> DeviceCheckingForApp(string DeviceId, string MobileNo)
        {
            return await MemberHttpServices.DeviceCheckingForApp(DeviceId, MobileNo);
        }





        #endregion
    }
}
