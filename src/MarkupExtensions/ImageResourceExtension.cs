/*
 * A XAML markup extension that turns its Source text into an embedded-resource image source,
 * returning null when no Source is set. The static helper works on its own: it finds the one
 * manifest resource whose name ends with a given file name, ignoring case, and opens its stream.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace FamilyTree.MarkupExtensions
{
    [ContentProperty(nameof(Source))]
    public class ImageResourceExtension : IMarkupExtension
    {
        public string Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Source == null)
            {
                return null;
            }

            return ImageSource.FromResource(Source);
        }

        public static Stream GetEmbeddedResourceStream(Assembly assembly, string resourceFileName)
        {
            // Matching is by suffix, so "a.png" matches both "x.a.png" and "x.ba.png"; two or more
            // matches throw and list every name, and no match throws as well.
            var resourceNames = assembly.GetManifestResourceNames()
                .Where(x => x.EndsWith(resourceFileName, StringComparison.CurrentCultureIgnoreCase))
                .ToArray();

            if (!resourceNames.Any())
            {
                throw new Exception($"Resource ending with {resourceFileName} not found.");
            }

            if (resourceNames.Count() > 1)
            {
                throw new Exception($"Multiple resources ending with {resourceFileName} found: {Environment.NewLine}{string.Join(Environment.NewLine, resourceNames)}");
            }

            return assembly.GetManifestResourceStream(resourceNames.Single());
        }
    }
}
