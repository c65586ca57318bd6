/*
 * Code-behind for a language page whose done button replaces the application's main page with a
 * fresh RootPage, marshalled onto the UI thread.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FamilyTree.ViewModels;

namespace FamilyTree.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeLanguagePage : ContentPage
    {
        public ChangeLanguagePage()
        {
            InitializeComponent();
        }
        void DoneButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // Assigning MainPage must happen on the main thread, so the swap is queued there.
            Device.BeginInvokeOnMainThread(() =>
            {
                App.Current.MainPage = new RootPage();
            });
        }
    }
}
