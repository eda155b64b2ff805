/*
 * Pairs a banner's URL with the ImageSource built from its downloaded bytes; the manager's JSON
 * parsing reads only ImageUrl.
 */
using System.Net.Http;
using Newtonsoft.Json;
using PotatoNotificationApp2.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PotatoNotificationApp2.Models.Services
{
    public class BannerImage
    {
        public string ImageUrl { get; set; }
        public ImageSource ImageSource { get; set; }
    }
}
