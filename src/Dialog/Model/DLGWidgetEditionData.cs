namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// The widget being created, moved or resized: the container and grid positions it is placed at.
    /// </summary>
    public class DLGWidgetEditionData
    {
        private DLGWidget _tempWidget = null;
        private DLGContainer _container = null;
        private DLGTempGridPosition _position = null;
        private DLGTempGridPosition _position2 = null;
        private bool _firstPointSet = false;
        private bool _overlap = false;
        private DLGGridLayoutConstraint _originalGridConstraint = null;

        public DLGWidget TempWidget
        {
            get { return _tempWidget; }
            set { _tempWidget = value; }
        }

        public DLGContainer Container
        {
            get { return _container; }
            set { _container = value; }
        }

        /// <summary>
        /// The first corner (or, for a move, the place) of the widget.
        /// </summary>
        public DLGTempGridPosition Position
        {
            get { return _position; }
            set { _position = value; }
        }

        /// <summary>
        /// The opposite corner, null until one is given.
        /// </summary>
        public DLGTempGridPosition Position2
        {
            get { return _position2; }
            set { _position2 = value; }
        }

        public bool FirstPointSet
        {
            get { return _firstPointSet; }
            set { _firstPointSet = value; }
        }

        /// <summary>
        /// True when the widget, where it is placed, would cover another child of the container.
        /// </summary>
        public bool Overlap
        {
            get { return _overlap; }
            internal set { _overlap = value; }
        }

        /// <summary>
        /// The constraint of a moved widget before the move.
        /// </summary>
        public DLGGridLayoutConstraint OriginalGridConstraint
        {
            get { return _originalGridConstraint; }
            set { _originalGridConstraint = value; }
        }

        public void Clear()
        {
            _tempWidget = null;
            _container = null;
            _position = null;
            _position2 = null;
            _firstPointSet = false;
            _overlap = false;
            _originalGridConstraint = null;
        }
    }
}
