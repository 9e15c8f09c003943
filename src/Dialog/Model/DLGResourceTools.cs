using System.Collections.Generic;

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
            string path = DLGResourceController.GetWidgetPath(iWidget);
            RemoveKeys(iNlsFile, path);
            RemoveKeys(iRscFile, path);
        }

        private static bool IsUnder(string iKey, string iPath)
        {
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
                string itemName = iOldPath == "" ? item.Key : item.Key.Substring(iOldPath.Length + 1);
                item.Key = iNewPath == "" ? itemName : iNewPath + "." + itemName;
            }
        }

        private static void RemoveKeys(DLGResourceFile iFile, string iPath)
        {
            if (iFile == null)
                return;
            List<DLGResourceItem> items = new List<DLGResourceItem>(iFile.Items);
            foreach (DLGResourceItem item in items)
            {
                if (IsUnder(item.Key, iPath))
                    iFile.RemoveItem(item);
            }
        }
    }
}
