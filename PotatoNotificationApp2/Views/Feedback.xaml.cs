/*
 * Collects a feedback text and one of three complaint categories, checks both are present, then
 * posts them through ComplaintMasterModel.PostComplaint behind a loading overlay and shows the
 * returned message. The chosen category lives in a field between the button click and the post.
 */
using Acr.UserDialogs;
using PotatoNotificationApp2.Models;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Feedback : ContentPage
    {
        /// <summary>
        /// Category code: 0 means none chosen, 1 content, 2 feedback, 3 technical. It keeps its
        /// last value, so it stays set after a later submission.
        /// </summary>
        int complaintype;
        public Feedback()
        {
            InitializeComponent();
            // Calls the platform implementation registered for IScreenLockService each time the
            // page is constructed.
            DependencyService.Get<IScreenLockService>().LockScreen();
        }

        
        private void Button_Clicked(object sender, EventArgs e)
        {
            if(rdbContent.IsChecked==true)
            {
                complaintype = 1;
            }
            else if(rdbFeedback.IsChecked==true)
            {
                complaintype = 2;
            }
            else if(rdbTechnical.IsChecked==true)
            {
                complaintype = 3;
            }
            // The category is read before validation so that checkingField sees the current radio
            // choice.
            checkingField();
        }

        private void checkingField()
        {
            if (string.IsNullOrEmpty(editor.Text))
            {
                DisplayAlert("Alert", "Enter Your Feedback/Suggestions", "OK");
            }
            else if (complaintype == 0)
            {
                DisplayAlert("Alert", "Please Select a Complain Type!", "OK");
            }
            else
            {
                PostComplaint();
            }

        }

        private async void PostComplaint()
        {
            UserDialogs.Instance.ShowLoading("Loading Please Wait");
            ComplaintMasterModel model = new ComplaintMasterModel();
            model.ComplaintBody = editor.Text;
            // Falls back to user id 0 when no "UserId" preference is stored.
            model.ComplaintBy = Convert.ToInt32( Preferences.Get("UserId","0"));
            model.ComplaintId = 0;
            model.ComplanitType = complaintype;
            try
            {
                string result = await ComplaintMasterModel.PostComplaint(model);
                // A null result counts as failure, and any non-null string is shown to the user.
                // Only on success is the editor cleared, so a failed post keeps the typed text.
                if(result!=null)
                {
                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("Alert", result, "OK");
                    editor.Text = "";
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("Message", "Something is Wrong! Try again!", "OK");
                }
            }
            catch(Exception ex)
            {
                // Each branch hides the overlay before awaiting its alert.
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Message", ex.Message, "OK");
            }
        }

        private void Button_Clicked_1(object sender, EventArgs e)
        {
            Navigation.PushAsync(new HistoryPage());
        }

        protected override bool OnBackButtonPressed()
        {
            // Replaces the app's root page rather than popping this page. Returning true stops the
            // default back handling.
            Application.Current.MainPage = new Views.MainMenu.MenuMasterPage();
            return true;
        }

    }

    
}
