/*
 * Holds one unit's market rates: high and low rates, bond high and low rates, a drying packet
 * count, audit fields and a message. Static get-by-unit and save calls are forwarded to
 * MemberHttpServices.
 */
using PotatoNotificationApp2.Models.Services;
using System;
using System.Threading.Tasks;

namespace PotatoNotificationApp2.Models
{
    public class UnitWiseMarketRateViewModel
    {
        #region Properties


        public int UnitWiseMarketRateId { get; set; }
        public int BondPriceId { get; set; }
        public int UnitId { get; set; }
        public decimal HighRate { get; set; }
        public decimal LowRate { get; set; }
        public decimal BondHighRate { get; set; }
        public decimal BondLowRate { get; set; }
        public int Drying_pkts { get; set; }
        /// <summary>
        /// Each rate appears twice, once as a decimal above and once as a string here. Nothing in
        /// this class converts between the two, so both forms must be set deliberately before
        /// saving.
        /// </summary>
        public string TakeHighRate { get; set; }
        public string TakeLowRate { get; set; }
        public string TakeBondHighRate { get; set; }
        public string TakeBondLowRate { get; set; }
        public DateTime CreatedOn { get; set; }
        public int CreatedBy { get; set; }
        public DateTime UpdatedOn { get; set; }
        public int UpdatedBy { get; set; }
        public int UpdateCount { get; set; }
        public string Msg { get; set; }

        #endregion

        #region Static Method

        public static async Task<UnitWiseMarketRateViewModel> UnitWiseMarketRate_Get_ByUnitId(int UnitId)
        {
            return await MemberHttpServices.UnitWiseMarketRate_Get_ByUnitId(UnitId);
        }

        public static async Task<string> UnitWiseMarketRate_Save(UnitWiseMarketRateViewModel obj)
        {
            return await MemberHttpServices.UnitWiseMarketRate_Save(obj);
        }

        #endregion
    }
}
