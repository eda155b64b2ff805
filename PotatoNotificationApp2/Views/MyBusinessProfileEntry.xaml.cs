/*
 * Page that loads a remote business profile web page into its web view when it is constructed.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PotatoNotificationApp2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyBusinessProfileEntry : ContentPage
    {
        public MyBusinessProfileEntry()
        {
            InitializeComponent();
            // This must run after InitializeComponent, which creates webview1 from the XAML.
            webview1.Source = "http://api.produce-portal.example/BusinessProfile/Index";
        }
    }
}
