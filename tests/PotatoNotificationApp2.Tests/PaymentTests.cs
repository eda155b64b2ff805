/*
 * Drives the subscription payment screen through the shared phone helpers and then checks the
 * server's transaction store, not only what the screen shows. Each test reaches the payment page
 * by tapping a gated rate tile and answering Subscribe, or through the admin's member search. On
 * the payment page the tier checkboxes set the amount, and PAYMENT records an unpaid transaction
 * and opens a browser link to it. Paid history comes from a transaction that is marked paid
 * directly in the store.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace PotatoNotificationApp2.Tests
{
    public class PaymentTests : PhoneTest
    {
        [Fact]
        public void SubscribingOpensThePaymentPageAndLeavesTheTransactionUnpaid()
        {
            Register("9123456789");
            var userId = Pref("UserId");
            // A newly registered user who taps a gated tile and answers Subscribe lands on the
            // payment page, which already shows the registered name and mobile.
            var page = Send("tap W.B Today Rate", "answer Subscribe");
            Assert.Contains("Label: Bimal Roy", page);
            Assert.Contains("Label: 9123456789", page);

            // The amount label follows the checked boxes: with standard and premium both checked
            // it reads 1500, and tapping premium again leaves standard alone at 500.
            Assert.Contains("Label: 1500", Send("tap chkstandard", "tap chkpremium"));
            Assert.Contains("Label: 500", Send("tap chkpremium"));
            var paid = Send("tap PAYMENT");

            // The browser link must carry the stored UserId preference as MemberId and a numeric
            // TransactionId, which group 1 captures; the dots and the question mark are escaped so
            // they match literally.
            var transaction = Regex.Match(paid, $@"\[browser\] https://payments\.example/Payment\.aspx\?MemberId={userId}&TransactionId=(\d+)");
            Assert.True(transaction.Success, paid);
            // Single fails unless exactly one stored transaction has the captured id.
            var record = Phone.Server.Store.Transactions.Single(t => t.TransactionId == int.Parse(transaction.Groups[1].Value));
            Assert.False(record.Paid);
            Assert.Equal(500, record.Amount);
            // Opening the payment link pays nothing, so after a restart the gate still blocks the
            // same user.
            Start();
            Assert.Contains("[alert] Message: You are not subscribed", Send("tap W.B Today Rate"));
        }

        [Fact]
        public void PaymentNeedsExactlyOneTier()
        {
            LogIn(OtherAdmin);
            Send("tap W.B Today Rate", "answer Subscribe");

            // With no tier checked the page refuses to pay; with two checked it asks for one, so
            // exactly one tier is accepted.
            Assert.Contains("[alert] Alert: Please Select atleast one Amount", Send("tap PAYMENT"));
            Assert.Contains("[alert] Alert: Please Select One Subscription Type", Send("answer OK", "tap chkprime", "tap chkvip", "tap PAYMENT"));
            // Neither refused attempt may leave a transaction behind.
            Assert.Empty(Phone.Server.Store.Transactions);
        }

        [Fact]
        public void TheSupportNumbersDial()
        {
            LogIn(OtherAdmin);
            Send("tap W.B Today Rate", "answer Subscribe");

            // Each support number on the page opens the dialer with the ten digits and without the
            // +91 prefix shown on the button.
            Assert.Contains("[dialer] 9000000001", Send("tap +91 9000000001"));
            Assert.Contains("[dialer] 9000000002", Send("tap +91 9000000002"));
            Assert.Contains("[dialer] 9000000003", Send("tap +91 9000000003"));
        }

        [Fact]
        public void PayingForAMemberFindsThemAndOpensTheirSubscription()
        {
            LogIn(EmployeeAdmin);
            Send("tap Online Payment");

            // An unknown mobile gives an alert, which answer ok dismisses before the next search.
            Assert.Contains("[alert] Alert!!!: No Data Found", Send("type txtMobileno 9999999999", "tap Search"));
            var card = Send("answer ok", "type txtMobileno " + OtherAdmin, "tap Search");
            Assert.Contains("Label: Sunil Ghosh", card);
            Assert.Contains("Label: Paschim Medinipur", card);

            // Tapping the member's name opens the payment page for that member, showing their
            // mobile rather than the admin's.
            var screen = Send("tap Sunil Ghosh");

            Assert.Contains("(SubscriptionPayment)", screen);
            Assert.Contains("Label: " + OtherAdmin, screen);
        }

        [Fact]
        public void PastPaymentsListThePaidTransactionsAndOpenTheBill()
        {
            LogIn(OtherAdmin);
            // With no paid transaction the details page reports no data.
            Assert.Contains("[alert] Message: No Data Found", Send("tap Payment Details"));
            Send("answer Ok", "back", "tap W.B Today Rate", "answer Subscribe", "tap chkvip");
            Send("tap PAYMENT");
            var id = Phone.Server.Store.Transactions.Single().TransactionId;
            // Marking the transaction paid in the store plays the part of the billing side; the
            // restart below makes the list load again.
            Phone.Server.Store.MarkPaid(id);

            Start();
            var list = Send("tap Payment Details");

            Assert.Contains("List listViewEvents (1 rows)", list);
            Assert.Contains("VIP | Amount: | 2500", list);
            // The date is matched in the yyyy-MM-dd form that Today gives.
            Assert.Contains($"Transaction Date: | {Today}", list);
            // Tapping the row opens the bill with the transaction id as txnid.
            Assert.Contains($"[browser] https://billing.example/MemberBill.aspx?txnid={id}", Send("tap row 0 listViewEvents"));
        }

        [Fact]
        public void PastPaymentsOfflineSayThereIsNoInternet()
        {
            LogIn(OtherAdmin);

            // The network is turned off before the tap, so the page checks connectivity before it
            // loads.
            Assert.Contains("[alert] No Internet!!!", Send("network off", "tap Payment Details"));
        }
    }
}
