/*
 * Code-behind for a content page that only loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FamilyTree.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShareAppPage : ContentPage
    {
        public ShareAppPage ()
        {
            InitializeComponent ();
        }
    }
}
