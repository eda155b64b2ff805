/*
 * Lets a signed-in member pick one of four subscription tiers with check boxes, shows the running
 * total, asks the server for a transaction id and then opens a payment page in the browser. Each
 * check box handler adjusts a shared running total and writes it to the amount label. The pay
 * button goes on only when exactly one box is checked. Transactionid then builds the request from
 * the checked box, awaits SubscriptionMaster.GetTransactionId and, on a non-zero id, hands it with
 * the member id to OpenPaymentUrl.
 */
using PotatoNotificationApp2.Models;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubscriptionPayment : ContentPage
    {
        private string TotalAmount;
        private int SubscriptionCategoryId;
        private int MemberId;
        private int standard;
        private int prime;
        private int premium;
        private int vip;
        private int TransactionId;
        /// <summary>
        /// Reused across taps; each request overwrites the category, amount and merchant id, so no
        /// value from an earlier tier survives.
        /// </summary>
        private SubscriptionMaster model = new SubscriptionMaster();
        private SubscriptionMaster subdetails = new SubscriptionMaster();
        /// <summary>
        /// Running total of checked tiers: checking standard then vip gives 500 + 2500 = 3000, and
        /// unchecking vip leaves 500.
        /// </summary>
        private int paymentamt = 0;

        public SubscriptionPayment(string name,string mobileno)
        {
            InitializeComponent();
            // A missing "UserId" preference yields "0", so MemberId is 0; a stored non-numeric
            // value would make Convert throw here.
            MemberId = Convert.ToInt32(Preferences.Get("UserId", "0"));
            txtMemberName.Text = name;
            txtContactNo.Text = mobileno;
            string selectedLanguageValue = Preferences.Get("Language", "en");
            // Only the "bng" language setting changes the title; any other value keeps the title
            // from the XAML.
            if (selectedLanguageValue == "bng")
            {
                this.Title = "সদস্যতা পেমেন্ট";
            }
        }

        /// <summary>
        /// The category ids set by the handlers (standard 1, prime 6, premium 3, vip 5) and their
        /// prices must match the mapping in Transactionid.
        /// </summary>
        private void chkstandard_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            TotalAmount = txtstandard.Text;
            SubscriptionCategoryId =1;
            standard = 1;
            // The handler fires on both check and uncheck, so the total stays right by adding the
            // price on one and subtracting it on the other.
            if (chkstandard.IsChecked == true)
            {
                paymentamt = paymentamt + 500;
                txtAmount.Text = paymentamt.ToString();
            }
            else if (chkstandard.IsChecked == false)
            {
                paymentamt = paymentamt - 500;

                txtAmount.Text = paymentamt.ToString();
            }
        }

        /// <summary>
        /// Each tap handler opens the device dialer with a fixed number.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            PhoneDialer.Open("9000000001");
        }

        private void TapGestureRecognizer_Tapped1(object sender, EventArgs e)
        {
            PhoneDialer.Open("9000000002");
        }

        private void TapGestureRecognizer_Tapped2(object sender, EventArgs e)
        {
            PhoneDialer.Open("9000000003");
        }

        private void chkprime_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            TotalAmount = txtprime.Text;
            SubscriptionCategoryId =6;
            prime = 1;
            if (chkprime.IsChecked == true)
            {
                paymentamt = paymentamt + 1000;
                txtAmount.Text = paymentamt.ToString();
            }
            else if (chkprime.IsChecked == false)
            {
                paymentamt = paymentamt - 1000;

                txtAmount.Text = paymentamt.ToString();
            }
        }

        private void chkpremium_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            TotalAmount = txtspremium.Text;
            SubscriptionCategoryId = 3;
            premium = 1;
            if (chkpremium.IsChecked == true)
            {
                paymentamt = paymentamt + 1500;
                txtAmount.Text = paymentamt.ToString();
            }
            else if (chkpremium.IsChecked == false)
            {
                paymentamt = paymentamt - 1500;

                txtAmount.Text = paymentamt.ToString();
            }
        }

        private void chkvip_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            TotalAmount = txtvip.Text;
            SubscriptionCategoryId = 5;
            vip = 1;
            if (chkvip.IsChecked == true)
            {
                paymentamt = paymentamt + 2500;
                txtAmount.Text = paymentamt.ToString();
            }
            else if (chkvip.IsChecked == false)
            {
                paymentamt = paymentamt - 2500;

                txtAmount.Text = paymentamt.ToString();
            }
        }

        /// <summary>
        /// The server is only contacted when exactly one tier is checked.
        /// </summary>
        private void payment_Clicked(object sender, EventArgs e)
        {
            int count=0;
            if (chkstandard.IsChecked == false && chkprime.IsChecked == false && chkpremium.IsChecked==false && chkvip.IsChecked==false)
            {
                // The alert is not awaited; the return stops the handler at once, before any
                // request is made.
                DisplayAlert("Alert", "Please Select atleast one Amount", "OK");
                return;
            }
            if (chkstandard.IsChecked == true)
            {
                count = count + 1;
            }
            if (chkprime.IsChecked == true)
            {
                count = count + 1;
            }
            if (chkpremium.IsChecked == true)
            {
                count = count + 1;
            }
            if (chkvip.IsChecked == true)
            {
                count = count + 1;
            }
            // Checking standard and prime together gives count 2, so this alert shows and no
            // transaction is requested.
            if (count > 1)
            {
                DisplayAlert("Alert", "Please Select One Subscription Type", "OK");
                return;
            }
            else if (count == 0)
            {
                DisplayAlert("Alert", "Please Select atleast one Amount", "OK");
                return;
            }
            // Transactionid is async void, so this handler returns before the server replies;
            // errors are caught and shown inside it.
            Transactionid();
            
        } 

        private async void Transactionid()
        {
            try
            {   
                // payment_Clicked lets only one box through, so exactly one of these blocks sets
                // the category and amount, using the same prices as the check box handlers.
                if (chkstandard.IsChecked == true)
                {
                    model.SubscriptionCategoryId = 1;
                    model.TotalAmount = Convert.ToDecimal(500);
                }
                if (chkprime.IsChecked == true)
                {
                    model.SubscriptionCategoryId = 6;
                    model.TotalAmount = Convert.ToDecimal(1000);
                }
                if (chkpremium.IsChecked == true)
                {
                    model.SubscriptionCategoryId = 3;
                    model.TotalAmount = Convert.ToDecimal(1500);
                }
                if (chkvip.IsChecked == true)
                {
                    model.SubscriptionCategoryId = 5;
                    model.TotalAmount = Convert.ToDecimal(2500);
                }
                // The member id from preferences is sent as the merchant id.
                model.MerchantId = MemberId;
                subdetails = await SubscriptionMaster.GetTransactionId(model);
                // A reply with TransactionId 0 ends the flow with no message and no browser.
                if (subdetails.TransactionId != 0)
                {
                    TransactionId = subdetails.TransactionId;
                    OpenPaymentUrl(TransactionId, MemberId);

                }

            }
            catch (Exception ex)
            {
                // Any exception from building the request or the server call is shown as an alert
                // with its message.
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Opens the payment page with the member and transaction ids in its query string.
        /// </summary>
        private async void OpenPaymentUrl(int transactionId, int memberId)
        {
            try
            {
                // Both ids are ints, so their decimal text goes into the query string without any
                // escaping.
                await Browser.OpenAsync("https://payments.example/Payment.aspx?MemberId=" + memberId + "&TransactionId=" + transactionId);
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

    }
}
