/*
 * Sets up the application: loads its XAML-declared resources, then shows MainPage as the first
 * screen. The start, sleep and resume lifecycle overrides are empty.
 */
using FamilyTree.Views;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XamlCompilation (XamlCompilationOptions.Compile)]
namespace FamilyTree
{
    public partial class App : Application
	{
		public App ()
		{
			InitializeComponent();
			
			MainPage = new MainPage();
		}

		protected override void OnStart ()
        {
        }

		protected override void OnSleep ()
		{
		}

		protected override void OnResume ()
		{
		}
	}
}
