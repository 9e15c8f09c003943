/*
 * Keeps the resource keys of a widget subtree in step with the widget tree. A key is the widget's
 * dot-separated path followed by an item name, so renaming and deleting work by prefix on the key
 * strings. Creation instead walks the widgets and reads their string properties by reflection.
 * Both files are handled the same way, and rename and delete skip a null file.
 */
using System.Collections.Generic;
using System.Reflection;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// Maintenance of the resource keys of a widget subtree.
    /// </summary>
    public static class DLGResourceTools
    {
        /// <summary>
        /// Renames the keys of iWidget and its descendants from iOldPath to iNewPath in both files.
        /// </summary>
        public static void UpdateDialogKeyNames(DLGResourceFile iNlsFile, DLGResourceFile iRscFile, DLGWidget iWidget, string iOldPath, string iNewPath)
        {
            RenameKeys(iNlsFile, iOldPath, iNewPath);
            RenameKeys(iRscFile, iOldPath, iNewPath);
        }

        /// <summary>
        /// Removes the keys of iWidget and its descendants from both files.
        /// </summary>
        public static void DeleteDialogKeyNames(DLGResourceFile iNlsFile, DLGResourceFile iRscFile, DLGWidget iWidget)
        {
            // An empty path, for the root or a null widget, removes every key of both files.
            string path = DLGResourceController.GetWidgetPath(iWidget);
            RemoveKeys(iNlsFile, path);
            RemoveKeys(iRscFile, path);
        }

        /// <summary>
        /// Puts the texts and resources that are set of iWidget and its descendants into both files.
        /// </summary>
        public static void CreateDialogKeyNames(DLGResourceFile iNlsFile, DLGResourceFile iRscFile, DLGWidget iWidget)
        {
            // Every widget that GetWidgets yields from iWidget gets its set properties written to
            // both files.
            foreach (DLGWidget widget in DLGExplorationVisitor.GetWidgets(iWidget))
            {
                AddKeys(iNlsFile, DLGResourceFileType.Nls, widget);
                AddKeys(iRscFile, DLGResourceFileType.Rsc, widget);
            }
        }

        internal static IEnumerable<string> GetResourceProperties(DLGResourceFileType iType)
        {
            return iType == DLGResourceFileType.Nls ? DLGResourcePersistence.NlsProperties : DLGResourcePersistence.RscProperties;
        }

        internal static string GetKey(DLGWidget iWidget, DLGResourceFileType iType, string iPropertyName)
        {
            string itemName = iType == DLGResourceFileType.Nls ? DLGResourcePersistence.NlsPropertyToResource(iPropertyName)
                                                                : DLGResourcePersistence.RscPropertyToResource(iPropertyName);
            string path = DLGResourceController.GetWidgetPath(iWidget);
            // The root's keys are the bare item name, e.g. Title; the keys of other widgets carry
            // the path in front, e.g. A.B.Title.
            return path == "" ? itemName : path + "." + itemName;
        }

        internal static PropertyInfo GetStringProperty(DLGWidget iWidget, string iPropertyName)
        {
            PropertyInfo property = iWidget.GetType().GetProperty(iPropertyName);
            // Only writable string properties count; a widget type lacking the property gets null
            // and is skipped, not treated as an error.
            if (property == null || property.PropertyType != typeof(string) || !property.CanWrite)
                return null;
            return property;
        }

        private static void AddKeys(DLGResourceFile iFile, DLGResourceFileType iType, DLGWidget iWidget)
        {
            foreach (string propertyName in GetResourceProperties(iType))
            {
                PropertyInfo property = GetStringProperty(iWidget, propertyName);
                string value = property == null ? null : (string)property.GetValue(iWidget, null);
                // Null or empty values write nothing and leave any existing entry as it is.
                if (string.IsNullOrEmpty(value))
                    continue;
                string key = GetKey(iWidget, iType, propertyName);
                DLGResourceKey item = iFile.GetResourceItemWithKey(key);
                // An existing entry under the key is reused so that no duplicate is added; its
                // value is overwritten.
                if (item == null)
                {
                    item = new DLGResourceDialogValue(key);
                    iFile.AddItem((DLGResourceItem)item);
                }
                item.Value = value;
            }
        }

        private static bool IsUnder(string iKey, string iPath)
        {
            // The trailing dot keeps a sibling with a longer name from matching: path A.B covers
            // A.B.Title but not A.BC.Title, and an empty path covers every key.
            return iPath == "" || iKey.StartsWith(iPath + ".");
        }

        private static void RenameKeys(DLGResourceFile iFile, string iOldPath, string iNewPath)
        {
            if (iFile == null)
                return;
            foreach (DLGResourceItem item in iFile.Items)
            {
                if (!IsUnder(item.Key, iOldPath))
                    continue;
                // Strips the old path and its dot: with old path A.B and new path A.C, A.B.Title
                // becomes A.C.Title; an empty new path leaves the bare item name.
                string itemName = iOldPath == "" ? item.Key : item.Key.Substring(iOldPath.Length + 1);
                item.Key = iNewPath == "" ? itemName : iNewPath + "." + itemName;
            }
        }

        private static void RemoveKeys(DLGResourceFile iFile, string iPath)
        {
            if (iFile == null)
                return;
            // Iterates a copy because RemoveItem changes the list, which would make a foreach over
            // it throw.
            List<DLGResourceItem> items = new List<DLGResourceItem>(iFile.Items);
            foreach (DLGResourceItem item in items)
            {
                if (IsUnder(item.Key, iPath))
                    iFile.RemoveItem(item);
            }
        }
    }
}
