/*
 * Keeps resource entries in a list in insertion order; lookups scan it linearly for the first
 * entry whose key matches and that implements DLGResourceKey.
 */
using System.Collections.Generic;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// In-memory content of a CATNls or CATRsc file.
    /// </summary>
    public class DLGResourceFile
    {
        private List<DLGResourceItem> _items = new List<DLGResourceItem>();

        internal List<DLGResourceItem> Items
        {
            get { return _items; }
        }

        public void AddItem(DLGResourceItem iItem)
        {
            _items.Add(iItem);
        }

        public void RemoveItem(DLGResourceItem iItem)
        {
            _items.Remove(iItem);
        }

        public DLGResourceKey GetResourceItemWithKey(string iKey)
        {
            foreach (DLGResourceItem item in _items)
            {
                // Entries with the key that are not DLGResourceKey are skipped; with duplicate
                // keys the earliest added wins, and null means none.
                if (item.Key == iKey && item is DLGResourceKey)
                    return (DLGResourceKey)item;
            }
            return null;
        }

        internal void Clear()
        {
            _items.Clear();
        }
    }
}
