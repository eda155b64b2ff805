/*
 * Shows an about page whose title switches to Bengali when the stored language preference is
 * "bng", whose body is fixed English HTML-style text placed in txt, and which asks a platform
 * service to lock the screen once built. Pressing back does not pop the page; it replaces the
 * application's main page with the menu page.
 */
using Xamarin.Essentials;
using PotatoNotificationApp2.Models;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;


namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutUs : ContentPage
    {
        public AboutUs()
        {
            // Must run first because it creates the XAML-named elements; without it txt would
            // still be null at the assignment below.
            InitializeComponent();
            
            // Falls back to "en" when nothing is stored, so any value other than "bng" leaves the
            // title unchanged.
            string Lang = Preferences.Get("Language", "en");
            if (Lang == "bng")
            {
                this.Title = "আমাদের সম্পর্কে";
            }
            
            // Tags and entities only render as formatting if txt interprets HTML; this text stays
            // English whatever the language setting.
            var AboutUs = " We are India's largest potato market rate SMS & APP service network since 2012. It's an initiative of Riverside Tuber Merchants Guild, formerly known as Greenfield Progressive Produce Dealers Council (GPPDC)." +
                "<Br><ul><li><span >&nbsp &nbsp<B>GPPDC</B> established in1996 with a view to support potato traders in the field of business operations, potato production details and guide the members for best practice of scientific business. Now GPPDC is the largest Potato Traders Association in India with 12000+ members. </span> </li>" +
                " <li>&nbsp &nbsp<B>Greenfield Progressive Produce Dealers Council</B> tries to understand the needs of Members, exchange the latest information of our industry, Potato production, storage, market rates, and marketing details. Activities like conferences and expos act as a base for close interactions between buyers and sellers thus acting as a catalyst for the potato trading in West Bengal.</li>" +
                " <li>&nbsp &nbsp<B>GPPDC</B> also maintains contact with the government authorities like Agriculture Marketing Department - Govt of West Bengal, various State Government Departments, to understand prospects of the potato industry and for submission of our members' problems and difficulties. </li>" +
                " <li>&nbsp &nbsp<B>GPPDC</B> started digital service like Mobile SMS to provide market rates, loading and unloading reports to the members in 2012. And launched a Mobile App in 2019. </li>" +
                "<li>&nbsp &nbsp The digital service has been the only reliable source of information on potato market prices and loading and unloading reports for 9 long years. Currently the largest potato market rate SMS / notification service network in India. The service has been ensuring the prosperity of thousands of farmers & traders since 2012 by making them aware of past market risks and current price trends. </li></ul>";
            txt.Text = AboutUs;
            
            // DependencyService.Get returns the platform-registered implementation, or null if
            // none is registered, which would make this call throw.
            DependencyService.Get<IScreenLockService>().LockScreen();
                            
        }
        protected override bool OnBackButtonPressed()
        {
            Application.Current.MainPage = new MainMenu.MenuMasterPage();
            // Returning true marks the press as handled, so the default back action does not also
            // run after the main page is replaced.
            return true;

        }
    }
}
