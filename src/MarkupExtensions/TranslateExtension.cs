/*
 * A XAML markup extension that uses its Text as a key into a resource set and returns the
 * translated string, falling back to the key itself when no entry exists and to an empty string
 * when Text is null. The resource manager is a static lazy field that each new instance replaces
 * according to LoginUser.Language, so the most recently built instance picks the resource set for
 * every instance.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FamilyTree.MarkupExtensions
{
    [ContentProperty(nameof(Text))]
    class TranslateExtension : IMarkupExtension
    {
        readonly CultureInfo ci;
        const string ResourceId = "FamilyTree.Resx.AppResources";

        /// <summary>
        /// Starting resource set, used until an instance is built whose language matches one of the
        /// cases; an unmatched language leaves whatever set an earlier instance chose.
        /// </summary>
        static Lazy<ResourceManager> ResMgr = new Lazy<ResourceManager>(
            () => new ResourceManager(
                ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly));

        public string Text { get; set; }

        public TranslateExtension()
        {
            switch (LoginUser.Language)
            {
                case (int)Languages.Arabic:
                    ci = new CultureInfo("ar");
                    ResMgr = new Lazy<ResourceManager>(
                        () => new ResourceManager(
                            "FamilyTree.Resx.Arabic", typeof(TranslateExtension).GetTypeInfo().Assembly));
                    break;
                case (int)Languages.Kurdish:
                    ci = new CultureInfo("fr");
                    ResMgr = new Lazy<ResourceManager>(
                        () => new ResourceManager(
                            "FamilyTree.Resx.Kurdi", typeof(TranslateExtension).GetTypeInfo().Assembly));                    
                    break;
                case (int)Languages.English:
                    ci = new CultureInfo("en");
                    ResMgr = new Lazy<ResourceManager>(
                        () => new ResourceManager(
                            "FamilyTree.Resx.English", typeof(TranslateExtension).GetTypeInfo().Assembly));
                    break;
            }            
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
            {
                return string.Empty;
            }

            // Creating the manager happens here on first use; the one-argument GetString looks up
            // with the thread's current UI culture.
            var translation = ResMgr.Value.GetString(Text);

            if (translation == null)
            {
                translation = Text;
            }

            return translation;
        }
    }   
}
