/*
 * Holds one banner image's id, name, URL and caption, and gets the full banner list by awaiting
 * MemberHttpServices.GetAllBannerImages and returning its result unchanged.
 */
using PotatoNotificationApp2.Models.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PotatoNotificationApp2.Models
{
    public class BannerImages
    {
        public int BannerImageId { get; set; }
        public string BannerImageName { get; set; }
        public string ImageUrl { get; set; }
        public string Caption { get; set; }
        /// <summary>
        /// A list of the same type, which no code shown here sets or reads.
        /// </summary>
        public List<BannerImages> banners { get; set; }

        public static async Task<List<BannerImages>> GetAllBannerImages()
        {
            return await MemberHttpServices.GetAllBannerImages();
        }
       
    }
}
