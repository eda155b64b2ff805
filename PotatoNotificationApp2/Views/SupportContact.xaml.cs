/*
 * Sets up a contact page that loops a banner carousel, switches its title from a stored language
 * preference, opens the phone dialer when tapped and sends the back button to the menu page. The
 * constructor does all setup, and a repeating timer is the only code that moves the carousel after
 * that.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.Collections.Generic;
using PotatoNotificationApp2.Views.MainMenu;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportContact : ContentPage
    {
        public SupportContact()
        {
            // Must run first, because Carousel is a XAML-named element that is only assigned
            // inside InitializeComponent.
            InitializeComponent();

            // The list order sets the display order, and its Count (nine) bounds the carousel
            // index below.
            List<ImageSlider> images = new List<ImageSlider>
            {
                 new ImageSlider
                        {
                            Title = "Image 1",
                            Url = "http://api.banners.example/BannerImage/PotatoNewImage.png"
                        },
                        new ImageSlider
                        {
                            Title = "Image 1",
                            Url = "http://api.banners.example/BannerImage/LiveGreenCampaignPoster.png"
                        },
                        new ImageSlider
                        {
                            Title = "Image 1",
                            Url = "http://api.banners.example/BannerImage/pic11.png"
                        },
                        new ImageSlider
                        {
                           Title = "Image 1",
                            Url = "http://api.banners.example/BannerImage/pic3.png"
                        },
                        new ImageSlider
                        {
                            Title = "Image 1",
                            Url = "http://api.banners.example/BannerImage/PotatoNewImage2.png"
                        },
                        new ImageSlider
                        {
                            Title = "Image 1",
                            Url = "http://api.banners.example/BannerImage/banner_one.png"
                        },
                    new ImageSlider
                        {
                            Title = "Image 1",
                            Url = "http://api.banners.example/BannerImage/banner_two.png"
                        },           
                    new ImageSlider
                        {
                            Title = "Image 1",
                            Url = "http://api.banners.example/BannerImage/banner_four.png"
                        },                                         
                    new ImageSlider
                        {
                            Title = "Image 1",
                            Url = "http://api.banners.example/BannerImage/PotatoImage_4_11_22"
                        },
            };

            // Binding the list gives the carousel one item per entry, so valid positions run from
            // 0 to Count minus 1.
            Carousel.ItemsSource = images;

            Device.StartTimer(TimeSpan.FromSeconds(2), () =>
            {
                // The modulo wraps past the last item: with nine images, position 8 becomes (8 +
                // 1) % 9 = 0, so the slide returns to the first banner.
                Carousel.Position = (Carousel.Position + 1) % images.Count;
                // Returning true tells Device.StartTimer to fire again, so the slide advances
                // every two seconds.
                return true;
            });


            // If no "Language" value has been saved, the default "en" is used and the XAML title
            // stays.
            string langKey = Preferences.Get("Language", "en");

            if (langKey == "bng")
            {
                this.Title = "সমর্থন / যোগাযোগ";
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Opens the device dialer with this fixed number filled in.
            PhoneDialer.Open("5550100200");
        }
        protected override bool OnBackButtonPressed()
        {
            // Replaces the whole root page instead of popping the navigation stack.
            Application.Current.MainPage = new MenuMasterPage();
            // Returning true marks the back press as handled, so the default back behavior does
            // not also run.
            return true;
        }


    }
}
