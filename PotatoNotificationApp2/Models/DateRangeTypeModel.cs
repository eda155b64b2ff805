/*
 * Holds one date-range option (its id, range value and display name) and loads all options through
 * MemberHttpServices.GetAllDateRangeType, returning the service's list unchanged.
 */
using PotatoNotificationApp2.Models.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PotatoNotificationApp2.Models
{
    public class DateRangeTypeModel
    {
        public int TypeId { get; set; }
        public int TypeRange { get; set; }
        public string TypeRangeName { get; set; }
        public List<DateRangeTypeModel> TypeRangeList { get; set; }

        public static async Task<List<DateRangeTypeModel>> GetAllDateRangeType()
        {
            return await MemberHttpServices.GetAllDateRangeType();
        }
    }
}
