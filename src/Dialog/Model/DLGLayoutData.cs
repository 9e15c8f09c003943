namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// The layout state of a widget. Priority orders the drawing: containers before their children.
    /// </summary>
    public class DLGLayoutData
    {
        private int _priority = 0;

        public int Priority
        {
            get { return _priority; }
            set { _priority = value; }
        }
    }
}
