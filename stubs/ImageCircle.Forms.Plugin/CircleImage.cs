// Stand-in for the Xam.Plugins.Forms.ImageCircle library, which no registry serves. The circle
// is drawn by a platform renderer; here it is a plain Image.
using Xamarin.Forms;

namespace ImageCircle.Forms.Plugin.Abstractions
{
    public class CircleImage : Image
    {
    }
}
