/*
 * Carries a business profile's contact, company, location, login and picture fields, and loads
 * profiles through one static call to MemberHttpServices. All of the search arguments, including
 * the page number, are passed through unchanged, so any paging or matching rules are applied by
 * that service.
 */
using PotatoNotificationApp2.Models.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PotatoNotificationApp2.Models
{
    public class BusinessProfileViewModel
    {
        public int BusinessProfileId { get; set; }
        public string Name { get; set; }
        public string CompanyName { get; set; }
        public string Establishment { get; set; }
        public string SupplierType { get; set; }
        public string State { get; set; }
        public string City { get; set; }
        public string Unit { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string GSTNumber { get; set; }
        public string TurnOver { get; set; }
        public string CreateBy { get; set; }
        public int DistrictId { get; set; }
        public string ProfilePicture { get; set; }
        public string ProfilePictureName { get; set; }
        public string ProfilePicturePath { get; set; }
        public string DistrictName { get; set; }
        public int TableNumber { get; set; }
        public string Address { get; set; }

        /// <summary>
        /// A list of the same type, which no code shown here fills.
        /// </summary>
        public List<BusinessProfileViewModel> userdetails { get; set; }

        /// <summary>
        /// Returns the service's list as is. This method adds no defaults for empty contact, name
        /// or state arguments, and it does not check PageNumber for zero or negative values.
        /// </summary>
        public static async Task<List<BusinessProfileViewModel>> GetBusinessProfileDetails(string contactNo, string name, string staname, int districtId, int PageNumber)
        {
            return await MemberHttpServices.GetBusinessProfileDetails(contactNo, name, staname, districtId, PageNumber);
        }
    }
}
