using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PotatoNotificationApp2.Models.Services
{
    /// <summary>
    /// Caches banners in memory and in Preferences as base64 JSON, so images still show without a
    /// network after the daily refresh.
    /// </summary>
    public class BannerImagesManager
    {
        /// <summary>
        /// 60000 ms, which is one minute per request.
        /// </summary>
        private const int HttpClientTimeoutMilliseconds = 60000;

        /// <summary>
        /// Static so that one client is shared by every instance and its sockets are reused.
        /// </summary>
        private static readonly HttpClient HttpClient = new HttpClient()
        {
            Timeout = TimeSpan.FromMilliseconds(HttpClientTimeoutMilliseconds)
        };

        private Dictionary<string, ImageSource> imageCache = new Dictionary<string, ImageSource>(); // In-memory cache for images

        /// <summary>
        /// Returns null on any failure, so callers must handle null as well as an empty list.
        /// </summary>
        public async Task<List<BannerImage>> GetBannerImages()
        {
            try
            {
                // Check if data refresh is needed
                if (IsDataRefreshNeeded())
                {
                    // Fetch and cache data; a failed refresh keeps the cached images
                    try
                    {
                        await FetchAndCacheData();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Error refreshing banner images: " + ex.Message);
                    }
                }

                // Retrieve cached banner images
                return GetCachedBannerImages();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error fetching banner images: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// This field is never read; IsDataRefreshNeeded declares a local variable with the same
        /// name.
        /// </summary>
        private DateTime lastSyncDate; // Store the last data synchronization date

        private const string LastSyncDateKey = "LastSyncDate"; // Key for storing last sync date in persistent storage

        private bool IsDataRefreshNeeded()
        {
            // Retrieve the last sync date from Xamarin.Essentials Preferences
            string lastSyncDateString = Preferences.Get(LastSyncDateKey, string.Empty);
            if (string.IsNullOrEmpty(lastSyncDateString))
                return true; // No last sync date, so refresh is needed

            // Parse the last sync date from string format
            if (DateTime.TryParse(lastSyncDateString, out DateTime lastSyncDate))
            {
                // Check if at least a day has passed since the last sync
                return (DateTime.Now - lastSyncDate).TotalDays >= 1;
            }

            return true; // Unable to parse last sync date, so refresh is needed
        }

        private async Task FetchAndCacheData()
        {
            // Fetch banner images from the API and cache them
            var bannerImageData = await FetchBannerImageData();
            // Fails if the JSON is null or empty, because the foreach then runs over null.
            var bannerImageURLs = ExtractImageUrls(bannerImageData);
            await DownloadAndCacheImages(bannerImageURLs);
            // The returned list is thrown away; the result is built later from the cache.
            CreateBannerImages(bannerImageURLs);

            // Store the last data synchronization date using Xamarin.Essentials Preferences
            Preferences.Set(LastSyncDateKey, DateTime.Now.ToString());
        }

        private async Task<string> FetchBannerImageData()
        {
            var url = "https://api.croprates.example/api/apimain/BannerImageGetAll";
            var response = await HttpClient.GetAsync(url);

            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsStringAsync();
            }
            else
            {
                throw new Exception($"Failed to fetch banner images. Status code: {response.StatusCode}");
            }
        }

        private List<string> ExtractImageUrls(string bannerImageData)
        {
            var bannerImages = JsonConvert.DeserializeObject<List<BannerImage>>(bannerImageData);
            var imageUrls = new List<string>();

            foreach (var bannerImage in bannerImages)
            {
                imageUrls.Add(bannerImage.ImageUrl);
            }

            return imageUrls;
        }

        private async Task DownloadAndCacheImages(List<string> imageUrls)
        {
            // Banners the server no longer lists are dropped from the cache
            foreach (var cachedUrl in new List<string>(imageCache.Keys))
            {
                if (!imageUrls.Contains(cachedUrl))
                    imageCache.Remove(cachedUrl);
            }

            // Download images from API and cache them locally
            foreach (var imageUrl in imageUrls)
            {
                // URLs already in memory are skipped, so duplicate URLs are downloaded only once.
                if (!imageCache.ContainsKey(imageUrl))
                {
                    var imageSource = await DownloadImage(imageUrl);
                    imageCache.Add(imageUrl, imageSource);
                }
            }

            // Serialize the image cache dictionary into a string format
            var serializedImageCache = SerializeImageCache(imageCache);

            // Store the serialized image cache in a persistent storage using Xamarin.Essentials Preferences
            Preferences.Set("ImageCache", serializedImageCache);
        }

        private async Task<ImageSource> DownloadImage(string imageUrl)
        {
            // Download the image bytes from the imageUrl
            var imageBytes = await HttpClient.GetByteArrayAsync(imageUrl);

            // Convert the image bytes to an ImageSource
            return ImageSource.FromStream(() => new MemoryStream(imageBytes));
        }
        private List<BannerImage> CreateBannerImages(List<string> imageUrls)
        {
            var bannerImages = new List<BannerImage>();
            foreach (var imageUrl in imageUrls)
            {
                var imageSource = imageCache[imageUrl];
                bannerImages.Add(new BannerImage { ImageUrl = imageUrl, ImageSource = imageSource });
            }
            return bannerImages;
        }

    

        /// <summary>
        /// When Preferences holds data, the persisted cache replaces the in-memory one; the order
        /// of the list is the dictionary's order.
        /// </summary>
        private List<BannerImage> GetCachedBannerImages()
        {
            var bannerImages = new List<BannerImage>();
            // Retrieve the serialized image cache dictionary from Xamarin.Essentials Preferences
            var serializedImageCache = Preferences.Get("ImageCache", string.Empty);

            if (!string.IsNullOrEmpty(serializedImageCache))
            {
                // Deserialize the serialized image cache dictionary
                imageCache = DeserializeImageCache(serializedImageCache);
            }

            // Retrieve cached banner images
            foreach (var item in imageCache)
            {
                bannerImages.Add(new BannerImage { ImageUrl = item.Key, ImageSource = item.Value });
            }

            return bannerImages;
        }



        private string SerializeImageCache(Dictionary<string, ImageSource> cache)
        {
            var serializedImageCache = new List<KeyValuePair<string, string>>();

            foreach (var kvp in cache)
            {
                var serializedImageSource = Convert.ToBase64String(ImageSourceToByteArray(kvp.Value));
                serializedImageCache.Add(new KeyValuePair<string, string>(kvp.Key, serializedImageSource));
            }

            return JsonConvert.SerializeObject(serializedImageCache);
        }

        private byte[] ImageSourceToByteArray(ImageSource imageSource)
        {
            // The cast throws unless every cached source is a StreamImageSource, which
            // DownloadImage and ByteArrayToImageSource both produce.
            var stream = ((StreamImageSource)imageSource).Stream;
            using (var memoryStream = new MemoryStream())
            {
                using (var task = stream(default))
                {
                    // Blocks the calling thread until the stream is ready, to keep this path
                    // synchronous.
                    task.Wait();
                    using (var sourceStream = task.Result)
                    {
                        sourceStream.CopyTo(memoryStream);
                    }
                }

                return memoryStream.ToArray();
            }
        }

        private Dictionary<string, ImageSource> DeserializeImageCache(string data)
        {
            var serializedImageCache = JsonConvert.DeserializeObject<List<KeyValuePair<string, string>>>(data);
            var cache = new Dictionary<string, ImageSource>();

            foreach (var kvp in serializedImageCache)
            {
                var imageSource = ByteArrayToImageSource(Convert.FromBase64String(kvp.Value));
                // Throws if the stored list holds the same key twice.
                cache.Add(kvp.Key, imageSource);
            }

            return cache;
        }

        private ImageSource ByteArrayToImageSource(byte[] byteArray)
        {
            return ImageSource.FromStream(() => new MemoryStream(byteArray));
        }


    }

}
