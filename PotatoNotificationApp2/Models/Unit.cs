/*
 * Unit record tied to a block, with a static lookup that asks MemberHttpServices for every unit of
 * a district id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PotatoNotificationApp2.Models.Services;

namespace PotatoNotificationApp2.Models
{
    public class Unit
    {
        public int UnitId { get; set; }
        public string UnitName { get; set; }
        public string Blockname { get; set; }
        public int BlockId { get; set; }
        public int BlockWithStateId { get; set; }
        /// <summary>
        /// The lookup is by district, though the record itself has no district field.
        /// </summary>
        public static async Task<List<Unit>> Unit_GetAll_ByDistrictId(int DistrictId)
        {
            return await MemberHttpServices.Unit_GetAll_ByDistrictId(DistrictId);
        }
    }
}
