/*
 * Holds one market's new-potato rate entry together with its creator, member name and message, and
 * exposes static get and save calls that forward to MemberHttpServices unchanged.
 */
using PotatoNotificationApp2.Models.Services;
using System;
using System.Threading.Tasks;

namespace PotatoNotificationApp2.Models
{
    public class NewPotatoMarketRate
    {
        #region Properties

        public int CreatedBy { get; set; }
        public string MemberName { get; set; }
        public string Msg { get; set; }

        public int NewPotatoRateId { get; set; }
        public int MarketId { get; set; }
        /// <summary>
        /// The date and the three rate figures are strings, so any number or date formatting is
        /// left to the caller and the service.
        /// </summary>
        public string NewPotatoDate { get; set; }
        public string NewPotatoBond { get; set; }
        public string NewPotatoAvg { get; set; }
        public string NewPotatoDala { get; set; }

        #endregion

        #region Static Method

        public static async Task<NewPotatoMarketRate> NewPotatoMarketRate_Get_ByMarketId(int MarketId)
        {
            return await MemberHttpServices.NewPotatoMarketRate_Get_ByMarketId(MarketId);
        }

        public static async Task<string> NewPotatoMarketRate_Save(NewPotatoMarketRate obj)
        {
            return await MemberHttpServices.NewPotatoMarketRate_Save(obj);
        }
        #endregion
    }
}
