namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// The grid layout state of a widget: its saved constraint, and the one it is drawn with
    /// (different while a widget is being placed and rows or columns are inserted around it).
    /// </summary>
    public class DLGGridLayoutData : DLGLayoutData
    {
        private DLGGridLayoutConstraint _layoutConstraint = new DLGGridLayoutConstraint();
        private DLGGridLayoutConstraint _drawingConstraint = new DLGGridLayoutConstraint();

        public DLGGridLayoutConstraint LayoutConstraint
        {
            get { return _layoutConstraint; }
            set { _layoutConstraint = value; }
        }

        public DLGGridLayoutConstraint DrawingConstraint
        {
            get { return _drawingConstraint; }
            set { _drawingConstraint = value; }
        }
    }
}
