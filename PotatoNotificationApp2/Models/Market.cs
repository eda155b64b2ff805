/*
 * Market model with an id, a district id and a name, plus a static call that passes fetching the
 * full market list to MemberHttpServices.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PotatoNotificationApp2.Models.Services;

namespace PotatoNotificationApp2.Models
{
    public class Market
    {
        public int MarketId { get; set; }
        public int DistrictId { get; set; }
        public string MarketName { get; set; }

        public static async Task<List<Market>> GetAllMarket()
        {
            return await MemberHttpServices.GetAllMarket();
        }
    }
}
