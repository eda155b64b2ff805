/*
 * Collects a mobile number on a registration page, checks it and sends it to the backend before
 * moving on to the address step. The constructor reads the stored language preference, switches
 * the labels to Bengali for "bng", and captures the device id. A button tap runs validation. On an
 * error it shows an alert and hides the loading dialog; otherwise it hands off to the async
 * registration call, which reads the shared PhoneNumber and DeviceId fields and passes the
 * returned UserId to AddressPage.
 */
using System;
using Acr.UserDialogs;
using Plugin.DeviceInfo;
using PotatoNotificationApp2.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views.UserRegistration
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PhoneNumberRegistration : ContentPage
	{
		private string PhoneNumber;
		private string DeviceId;
		string selectlanguage;
		public PhoneNumberRegistration ()
		{
			InitializeComponent ();
			// "en" is the default when nothing is stored; only the exact value "bng" switches
			// these texts and the later alert messages.
			selectlanguage = Preferences.Get("Language", "en");
			if (selectlanguage == "bng")
			{
				txtcreate.Text = "অ্যাকাউন্ট তৈরী করুন";
				txtPhn.Text = "মোবাইল নম্বর";
				txtmobileno.Placeholder = "আপনার মোবাইল নাম্বার প্রবেশ করুন";
				btn.Text = "পরবর্তী";
			}

			// Kept so the registration request carries this device's id.
			DeviceId = CrossDeviceInfo.Current.Id;
		}

        private void Button_Clicked(object sender, EventArgs e)
        {
			checkValidFileld();
		}
		private void checkValidFileld()
		{
			UserDialogs.Instance.ShowLoading("Loading Please Wait");

			PhoneNumber = txtmobileno.Text;
			// Connectivity is checked before the field, so with no network even an empty number
			// gets the internet alert.
			if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
			{
				try
				{
					
					// Null and "" are treated alike; otherwise length is the only check, so
					// exactly 10 characters pass and "12345" or an 11-character entry is rejected.
					if (PhoneNumber == null || PhoneNumber == "")
					{
						if (selectlanguage == "bng")
						{
							DisplayAlert("সতর্কতা!!", "মোবাইল নম্বর লিখুন", "ok");
						}
						else
						{
							DisplayAlert("Alert!!", "Please select Mobile No", "ok");
						}
						UserDialogs.Instance.HideLoading();
					}
					else if (PhoneNumber.Length < 10 || PhoneNumber.Length > 10)
					{
						if (selectlanguage == "bng")
						{
							DisplayAlert("Message", "বৈধ মোবাইল নম্বর লিখুন", "ok");
						}
						else
						{
							DisplayAlert("Message", "Please enter valid Mobile No", "ok");
						}
						UserDialogs.Instance.HideLoading();
					}
					else
					{
						// The loading dialog stays up on this path; registraionPhoneNumber hides
						// it on each of its outcomes.
						registraionPhoneNumber();
					}

				}
				catch (Exception ex)
				{
					DisplayAlert("Message", ex.Message, "ok");
					UserDialogs.Instance.HideLoading();
				}
			}
			else
			{
				DisplayAlert("No Internet!!!", "Please Check Your Internet Connection", "ok");
				UserDialogs.Instance.HideLoading();
			}
		}
		
		private async void registraionPhoneNumber()
		{
			UserDialogs.Instance.ShowLoading("Loading Please Wait");
			try
			{
				User user = new User();
				User userdata = new User();
				// The same number serves as both login id and primary contact.
				user.LoginId = PhoneNumber;
				user.DeviceId = DeviceId;
				user.PrimaryContactNo = PhoneNumber;
				user.selectlanguage = selectlanguage;
				try
				{
					userdata = await User.UserPhoneNumberRegistration(user);
					// A UserId of 0 is taken as a refusal from the backend, and userdata.Msg is then
					// shown as the error text.
					if (userdata.UserId != 0)
					{
						UserDialogs.Instance.HideLoading();
						await Navigation.PushAsync(new AddressPage(PhoneNumber,userdata.UserId));
					}
					else
					{
						UserDialogs.Instance.HideLoading();
						await DisplayAlert("Error", userdata.Msg, "Ok");
					}


				}
				catch (Exception ex)
				{
					// This catch covers the request and the navigation; the outer one only covers
					// building the User.
					UserDialogs.Instance.HideLoading();
					await DisplayAlert("Message", ex.Message, "ok");
				}
			}
			catch (Exception ex)
			{
				UserDialogs.Instance.HideLoading();
				await DisplayAlert("Message", ex.Message, "ok");
			}
		}
	}
}
