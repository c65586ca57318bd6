/*
 * Extends the text editor with a placeholder text and a placeholder color, each a bindable
 * property whose plain wrapper property reads and writes the bindable store, so either can be set
 * directly or bound.
 */
using Xamarin.Forms;

namespace FamilyTree.CustomControls
{
    public class CustomEditor : Editor
    {
        public static BindableProperty PlaceholderProperty = 
            BindableProperty.Create(propertyName: "Placeholder",
                                    returnType: typeof(string),
                                    declaringType: typeof(CustomEditor), 
                                    defaultValue: string.Empty);

        /// <summary>
        /// The color is held as a string with a hex default rather than as a Color, so whatever
        /// reads it has to turn the text into a color itself.
        /// </summary>
        public static BindableProperty PlaceholderColorProperty = 
            BindableProperty.Create(propertyName: "PlaceholderColor",
                                    returnType: typeof(string),
                                    declaringType: typeof(CustomEditor), 
                                    defaultValue: "#cccccc");
        

        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        public string PlaceholderColor
        {
            get { return (string)GetValue(PlaceholderColorProperty); }
            set { SetValue(PlaceholderColorProperty, value); }
        }
    }
}
