/*
 * Represents a district through both a DistrictId/DistrictName pair and a lowercase id/name string
 * pair, and loads the districts of one state, or all districts, through MemberHttpServices.
 */
using PotatoNotificationApp2.Models.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PotatoNotificationApp2.Models
{
    public class District
    {
        public int DistrictId { get; set; }
        public string DistrictName { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// Static, so a single list is shared across all instances; nothing here assigns it.
        /// </summary>
        public static List<District> districts { get; set; }

        public static async Task<List<District>> GetAllDistrictsByState(string statename)
        {
            return await MemberHttpServices.GetAllDistrictsByState(statename);
        }
        public static async Task<List<District>> GetAllDistricts()
        {
            return await MemberHttpServices.GetAllDistricts();
        }
    }
}
