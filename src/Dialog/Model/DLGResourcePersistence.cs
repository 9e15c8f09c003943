/*
 * Maps widget property names to the item names used in resource keys, with one table for text
 * properties and one for resources. The two lookups throw KeyNotFoundException for a name not in
 * their table, so callers check IsNlsProperties or IsRscProperties first, or take names from the
 * NlsProperties and RscProperties key lists, as DLGResourceTools does.
 */
using System.Collections.Generic;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// Which widget properties are kept in the CATNls file (texts) and in the CATRsc file (resources),
    /// and the item name of their keys.
    /// </summary>
    public static class DLGResourcePersistence
    {
        private static readonly Dictionary<string, string> _nlsProperties = new Dictionary<string, string>
        {
            { "Title", "Title" },
            { "Help", "Help" },
            { "ShortHelp", "ShortHelp" },
            { "LongHelp", "LongHelp" }
        };

        /// <summary>
        /// IconName is stored under a different item name, so the icon key of a widget at path A.B
        /// is A.B.Icon.Normal.
        /// </summary>
        private static readonly Dictionary<string, string> _rscProperties = new Dictionary<string, string>
        {
            { "IconName", "Icon.Normal" }
        };

        public static bool IsNlsProperties(string iPropertyName)
        {
            return _nlsProperties.ContainsKey(iPropertyName);
        }

        public static bool IsRscProperties(string iPropertyName)
        {
            return _rscProperties.ContainsKey(iPropertyName);
        }

        public static string NlsPropertyToResource(string iPropertyName)
        {
            return _nlsProperties[iPropertyName];
        }

        public static string RscPropertyToResource(string iPropertyName)
        {
            return _rscProperties[iPropertyName];
        }

        internal static IEnumerable<string> NlsProperties
        {
            get { return _nlsProperties.Keys; }
        }

        internal static IEnumerable<string> RscProperties
        {
            get { return _rscProperties.Keys; }
        }
    }
}
