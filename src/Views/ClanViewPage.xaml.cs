/*
 * Shows a clan's image in a modal page: the constructor stores the family id in a new
 * ClanViewModel, the appearing handler asks it to load the photo, and the back button closes the
 * modal.
 */
using System;
using System.Net.Http;
using FamilyTree.ViewModels;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FamilyTree.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClanViewPage : ContentPage
    {
        ClanViewModel viewModel;
        public ClanViewPage()
        {
            InitializeComponent();
        }
        public ClanViewPage(int familyId)
        {
            InitializeComponent();
            viewModel = new ClanViewModel();
            viewModel.FamilyId = familyId;
        }

        async void btnBack_Clicked(System.Object sender, System.EventArgs e)
        {
            await Navigation.PopModalAsync();

        }
        async void ContentPage_Appearing(System.Object sender, System.EventArgs e)
        {
            // Awaited first, so Photo holds the fetched bytes before the stream factory below
            // reads them.
            await viewModel.GetClanImageAsync();
            try {
                // The factory builds a new MemoryStream over the same byte array each time the
                // image source opens a stream.
                ClanImage.Source = ImageSource.FromStream(
                   () => { return (new System.IO.MemoryStream(viewModel.Photo)); });
            } catch(Exception) { throw; }

        }
    }
}
