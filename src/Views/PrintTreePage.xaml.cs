/*
 * Page defined wholly by its compiled XAML; the code-behind only loads that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FamilyTree.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrintTreePage : ContentPage
    {
        public PrintTreePage()
        {
            InitializeComponent();
        }
    }
}
