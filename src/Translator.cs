/*
 * Looks up a display string for a key in embedded resx resources, choosing the resource set from
 * LoginUser.Language on every call. A missing key comes back unchanged, and a null key gives an
 * empty string.
 */
using System;
using System.Reflection;
using System.Resources;

namespace FamilyTree
{
    public static class Translator
    {
        private const string ResourceId = "FamilyTree.Resx.AppResources";

        /// <summary>
        /// The default resource set, used while Language has matched none of the three cases. Lazy
        /// defers building the ResourceManager until the first lookup.
        /// </summary>
        private static Lazy<ResourceManager> ResMgr =
            new Lazy<ResourceManager>(() => new ResourceManager(ResourceId, typeof(Translator).GetTypeInfo().Assembly));

        public static string Translate(string text)
        {
            // Each matching case replaces ResMgr with a new Lazy, so a fresh ResourceManager is
            // built on every call for Arabic, Kurdish or English. If Language later matches no
            // case, the last chosen set stays in place.
            switch(LoginUser.Language)
            {
                case (int)Languages.Arabic:
                    ResMgr = new Lazy<ResourceManager>(
                        () => new ResourceManager("FamilyTree.Resx.Arabic"
                            , typeof(Translator).GetTypeInfo().Assembly));
                    break;
                case (int)Languages.Kurdish:
                    ResMgr = new Lazy<ResourceManager>(
                        () => new ResourceManager("FamilyTree.Resx.Kurdi"
                            , typeof(Translator).GetTypeInfo().Assembly));
                    break;
                case (int)Languages.English:
                    ResMgr = new Lazy<ResourceManager>(
                        () => new ResourceManager("FamilyTree.Resx.English"
                            , typeof(Translator).GetTypeInfo().Assembly));
                    break;
            }

            if (text == null)
                return String.Empty;

            // GetString returns null for a missing key, so Translate("Save") with no Save entry
            // returns Save.
            var translation = ResMgr.Value.GetString(text);

            if (translation == null)
            {
                translation = text;
            }
            return translation;
        }
    }
}
