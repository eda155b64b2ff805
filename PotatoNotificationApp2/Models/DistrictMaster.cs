/*
 * Pairs a district id with its name and gets the full list through
 * MemberHttpServices.GetAllDistrictMaster. districtData holds District items, not DistrictMaster
 * ones, and no code here fills it.
 */
using PotatoNotificationApp2.Models.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PotatoNotificationApp2.Models
{
    public class DistrictMaster
    {
        public int DistrictId { get; set; }
        public string DistrictName { get; set; }
        public List<District> districtData { get; set; }

        public static async Task<List<DistrictMaster>> GetAllDistrictMaster()
        {
            return await MemberHttpServices.GetAllDistrictMaster();
        }
    }
}
