namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// An entry of a resource file, in file order.
    /// </summary>
    public abstract class DLGResourceItem
    {
        private string _key;

        protected DLGResourceItem(string iKey)
        {
            _key = iKey;
        }

        public string Key
        {
            get { return _key; }
            internal set { _key = value; }
        }
    }
}
