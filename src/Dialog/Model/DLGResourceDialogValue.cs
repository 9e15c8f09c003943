namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// A value of the dialog (text or resource) stored under its key.
    /// </summary>
    public class DLGResourceDialogValue : DLGResourceItem, DLGResourceKey
    {
        private string _value = "";

        public DLGResourceDialogValue(string iKey)
            : base(iKey)
        {
        }

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }
}
