/*
 * Builds the fixed set of flyout menu entries for a Xamarin.Forms page. A nested view model fills
 * an ObservableCollection in its constructor, giving each entry a numeric Id, a title and an icon
 * name. It also carries the INotifyPropertyChanged plumbing that bindings listen to.
 */
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
    public partial class UserFlyoutFlyout : ContentPage
    {
        /// <summary>
        /// Nested with no access modifier, so it is private to the page class and only code inside
        /// the page can create it.
        /// </summary>
        class UserFlyoutFlyoutViewModel : INotifyPropertyChanged
        {
            /// <summary>
            /// Adding or removing items raises the collection's own change events. Assigning a new
            /// collection raises nothing, because the setter never calls OnPropertyChanged.
            /// </summary>
            public ObservableCollection<UserFlyoutFlyoutMenuItem> MenuItems { get; set; }

            public UserFlyoutFlyoutViewModel()
            {

                // Ids run from 0 to 15 in list order, so each Id equals the item's index. Only Ids
                // 0 to 3 set TargetType; the remaining twelve entries leave it unset.
                MenuItems = new ObservableCollection<UserFlyoutFlyoutMenuItem>(new[]
                 {
                    new UserFlyoutFlyoutMenuItem { Id = 0, Title = "Home", IconSource="Home", TargetType = typeof(Dashboard) },
                    new UserFlyoutFlyoutMenuItem { Id = 1, Title = "W.B Today Rate" , IconSource="TodayRate.png", TargetType = typeof(WestBengalTodayRate)},
                    new UserFlyoutFlyoutMenuItem { Id = 2, Title = "W.B Previous Rate" ,IconSource="TodayRate.png", TargetType = typeof(WBPreviousRate)},
                    new UserFlyoutFlyoutMenuItem { Id = 3, Title = "Business Profiles" ,IconSource="BusinessProfile.png", TargetType = typeof(BusinessProfile)},
                    new UserFlyoutFlyoutMenuItem { Id = 4, Title = "W.B Load/Unload" ,IconSource="Loding.png"},
                    new UserFlyoutFlyoutMenuItem { Id = 5, Title = "Gujrat Load/Unload" ,IconSource="Loding.png"},
                    new UserFlyoutFlyoutMenuItem { Id = 6, Title = "Online Payment" ,IconSource="Online.png"},
                    new UserFlyoutFlyoutMenuItem { Id = 7, Title = "Support/Contact" ,IconSource="smartphone.png"},
                    new UserFlyoutFlyoutMenuItem { Id = 8, Title = "All India Market Rate" ,IconSource="IndiaMarket.png"},
                    new UserFlyoutFlyoutMenuItem { Id = 9, Title = "Unit Wise Market Rate" ,IconSource="unit_market.png"},
                    new UserFlyoutFlyoutMenuItem { Id = 10, Title = "Merchant Search" ,IconSource="merchant.png"},
                    new UserFlyoutFlyoutMenuItem { Id = 11, Title = "Feedbcak/Suggestions" ,IconSource="complaint.png"},
                    new UserFlyoutFlyoutMenuItem { Id = 12, Title = "Market Trend" ,IconSource="market_trend_color.png"},
                    new UserFlyoutFlyoutMenuItem { Id = 13, Title = "Our Videos" ,IconSource="video_color.png"},
                    new UserFlyoutFlyoutMenuItem { Id = 14, Title = "Loading/Unloading Unit Wise" ,IconSource="Loding.png"},
                    new UserFlyoutFlyoutMenuItem { Id = 15, Title = "Capacity/Loading Unit Wise" ,IconSource="capacity_color.png"},

                });

            }

            #region INotifyPropertyChanged Implementation
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// CallerMemberName fills in the calling member's name, so a call from a property
            /// setter with no argument reports that property.
            /// </summary>
            void OnPropertyChanged([CallerMemberName] string propertyName = "")
            {
                // With no subscribers the event is null, and invoking it would throw a
                // NullReferenceException; returning early avoids that.
                if (PropertyChanged == null)
                    return;

                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
            #endregion
        }
    }
}
