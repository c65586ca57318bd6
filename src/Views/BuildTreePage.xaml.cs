/*
 * Shows a family tree, loading it when the page appears and again whenever a
 * FamilyTreeNodeViewModel sends "RefreshPage". Both paths show the busy indicator, then load by
 * FamilyId if it is nonzero, otherwise by TreeId if that is nonzero, and then hide the indicator.
 * The back button replaces the app's main page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FamilyTree.ViewModels;

namespace FamilyTree.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BuildTreePage : ContentPage
    {
        public int FamilyId { get; set; }
        public int TreeId { get; set; }
        private BuildTreeViewModel viewModel = new BuildTreeViewModel();

        public BuildTreePage()
        {
            InitializeComponent ();
        }

        /// <summary>
        /// Only this constructor subscribes to "RefreshPage". The parameterless one leaves both ids
        /// at zero, so appearing loads nothing.
        /// </summary>
        public BuildTreePage(int familyId = 0, int treeId = 0)
        {
            InitializeComponent();

            FamilyId = familyId;
            TreeId = treeId;

            MessagingCenter.Subscribe<FamilyTreeNodeViewModel>(this, "RefreshPage", async (sender) =>
            {
                this.GridIndicator.IsVisible = true;
                this.AcIndicator.IsVisible = true;
                this.AcIndicator.IsRunning = true;
                this.IsBusy = true;
                // FamilyId takes precedence over TreeId. If both are zero, only the indicator
                // flickers on and off.
                if (FamilyId != 0)
                {
                    await viewModel.GetFamilyTreeAsync(FamilyId);
                    await TreeRoot.FillTreeView(FamilyId);
                }
                else if (TreeId != 0)
                {
                    await TreeRoot.FillTreeView(TreeId);
                }
                this.GridIndicator.IsVisible = false;
                this.AcIndicator.IsVisible = false;
                this.AcIndicator.IsRunning = false;
                this.IsBusy = false;
            });
        }

        async void ContentPage_Appearing(object sender, EventArgs e)
        {
            this.GridIndicator.IsVisible = true;
            this.AcIndicator.IsVisible = true;
            this.AcIndicator.IsRunning = true;
            this.IsBusy = true;
            if (FamilyId != 0)
            {
                await viewModel.GetFamilyTreeAsync(FamilyId);
                await TreeRoot.FillTreeView(FamilyId);
            }
            else if (TreeId != 0)
            {
                await TreeRoot.FillTreeView(TreeId);
            }
            this.GridIndicator.IsVisible = false;
            this.AcIndicator.IsVisible = false;
            this.AcIndicator.IsRunning = false;
            this.IsBusy = false;
        }

        void btnBack_Clicked(object sender, System.EventArgs e)
        {
            // MainPage is replaced on the main thread, which discards the current navigation stack
            // and restarts at ManageFamilyPage inside a RootPage.
            Device.BeginInvokeOnMainThread(() => {
                App.Current.MainPage = new RootPage(new NavigationPage(new ManageFamilyPage()));
            });
        }
    }
}
