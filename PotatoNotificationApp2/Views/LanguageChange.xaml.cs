/*
 * A language selection page that stores the chosen code in Preferences under "Language" and then
 * swaps the app's root page. Tapping one of three frames checks its box, clears the other two and
 * highlights that frame in light green, so at most one option is selected at a time. The button
 * reads that selection, saves "en", "bng" or "hi", and opens either MenuMasterPage or a Login page
 * depending on Getrate. A missing internet connection raises an alert when the page is built and
 * when the button is pressed.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Plugin.Connectivity;
using Acr.UserDialogs;
using Xamarin.Essentials;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LanguageChange : ContentPage
    {
        /// <summary>
        /// Picks where the button leads after saving: 1 opens MenuMasterPage, and any other value,
        /// including the default 0, opens Login.
        /// </summary>
        int Getrate;
        public LanguageChange(int getrate = 0)
        {
            InitializeComponent();
            Getrate = getrate;
            // This only warns. The page is still built and shown, and the alert is not awaited.
            if (!CrossConnectivity.Current.IsConnected)
            {
                DisplayAlert("No Internet!!!", "Please Check Your Internet Connection", "ok");
            }
        }

        private void selectLanguage_Clicked(object sender, EventArgs e)
        {
            // Returning here means no language is saved and the root page is not replaced while
            // offline.
            if (!CrossConnectivity.Current.IsConnected)
            {
                DisplayAlert("No Internet!!!", "Please Check Your Internet Connection", "ok");
                return;
            }
            // The boxes are checked in the order chkEng, chkBng, chkHindi, and the first checked
            // one wins. The tap handlers normally leave only one checked.
            if (chkEng.IsChecked)
            {
                if(Getrate==1)
                {
                    UserDialogs.Instance.ShowLoading("Loading Please Wait");
                    Preferences.Set("Language", "en");
                    // Assigning MainPage replaces the whole root, so this page and its navigation
                    // stack are dropped rather than popped.
                    Xamarin.Forms.Application.Current.MainPage = new MainMenu.MenuMasterPage();
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    UserDialogs.Instance.ShowLoading("Loading Please Wait");
                    Preferences.Set("Language", "en");
                    // Login is wrapped in a NavigationPage, so pages can be pushed from it.
                    Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new Login());
                    UserDialogs.Instance.HideLoading();
                }
            }
            else if (chkBng.IsChecked)
            {
                if (Getrate == 1)
                {
                    UserDialogs.Instance.ShowLoading("Loading Please Wait");
                    Preferences.Set("Language", "bng");
                    Xamarin.Forms.Application.Current.MainPage = new MainMenu.MenuMasterPage();
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    UserDialogs.Instance.ShowLoading("Loading Please Wait");
                    Preferences.Set("Language", "bng");
                    Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new Login());
                    UserDialogs.Instance.HideLoading();
                }
            }
            else if (chkHindi.IsChecked)
            {
                if (Getrate == 1)
                {
                    UserDialogs.Instance.ShowLoading("Loading Please Wait");
                    Preferences.Set("Language", "hi");
                    Xamarin.Forms.Application.Current.MainPage = new MainMenu.MenuMasterPage();
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    UserDialogs.Instance.ShowLoading("Loading Please Wait");
                    Preferences.Set("Language", "hi");
                    Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new Login());
                    UserDialogs.Instance.HideLoading();
                }
            }
            else
            {
                // Reached when no box is checked, for example if the button is pressed before any
                // frame is tapped.
                DisplayAlert("ALert", "Please select a language", "ok");
            }
        }

        /// <summary>
        /// Selects chkEng and highlights frmEng. The other two handlers mirror this for chkBng and
        /// chkHindi.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            chkEng.IsChecked = true;
            chkBng.IsChecked = false;
            chkHindi.IsChecked = false;
            frmEng.BackgroundColor = Xamarin.Forms.Color.LightGreen;
            frmBng.BackgroundColor = Xamarin.Forms.Color.White;
            frmHindi.BackgroundColor = Xamarin.Forms.Color.White;
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            chkEng.IsChecked = false;
            chkBng.IsChecked = true;
            chkHindi.IsChecked = false;
            frmEng.BackgroundColor = Xamarin.Forms.Color.White;
            frmBng.BackgroundColor = Xamarin.Forms.Color.LightGreen;
            frmHindi.BackgroundColor = Xamarin.Forms.Color.White;


        }

        /// <summary>
        /// Selects chkHindi and whitens the other two frames, which keeps the single-selection rule
        /// that selectLanguage_Clicked relies on.
        /// </summary>
        private void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            chkEng.IsChecked = false;
            chkBng.IsChecked = false;
            chkHindi.IsChecked = true;
            frmEng.BackgroundColor = Xamarin.Forms.Color.White;
            frmBng.BackgroundColor = Xamarin.Forms.Color.White;
            frmHindi.BackgroundColor = Xamarin.Forms.Color.LightGreen;
      
        }
    }
}
