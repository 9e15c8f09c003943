/*
 * Holds an immutable set of four flags naming which edges of a widget a resize drags; a corner
 * handle sets one horizontal and one vertical flag.
 */
namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
    internal class DLGResizeDirection
    {
        private bool _left;
        private bool _right;
        private bool _up;
        private bool _down;

        public bool Left
        {
            get { return _left; }
        }
        public bool Right
        {
            get { return _right; }
        }
        public bool Up
        {
            get { return _up; }
        }
        public bool Down
        {
            get { return _down; }
        }

        /// <summary>
        /// The grid selector builds these from its eight control points, so a middle handle sets
        /// only one flag.
        /// </summary>
        public DLGResizeDirection(bool iLeft, bool iRight, bool iUp, bool iDown)
        {
            _left = iLeft;
            _right = iRight;
            _up = iUp;
            _down = iDown;
        }
    }
}
