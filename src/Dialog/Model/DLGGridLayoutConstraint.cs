/*
 * Describes a grid placement as a start row and column with row and column spans, defaulting to
 * the single cell (0, 0), plus an anchor; a placement can be copied and tested for overlap with
 * another one.
 */
namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// The cells a widget takes in its container's grid: from (Row, Col), Width columns and Height rows.
    /// </summary>
    public class DLGGridLayoutConstraint
    {
        private int _row = 0;
        private int _col = 0;
        private int _width = 1;
        private int _height = 1;
        private DLGGridLayoutAnchor _anchor = new DLGGridLayoutAnchor();

        public int Row
        {
            get { return _row; }
            set { _row = value; }
        }

        public int Col
        {
            get { return _col; }
            set { _col = value; }
        }

        public int Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }

        public DLGGridLayoutAnchor Anchor
        {
            get { return _anchor; }
            set { _anchor = value; }
        }

        /// <summary>
        /// The same cells, sharing the anchor.
        /// </summary>
        internal DLGGridLayoutConstraint Copy()
        {
            // Moving or resizing the copy leaves the original alone, but any change to the
            // anchor's flags shows in both.
            DLGGridLayoutConstraint copy = new DLGGridLayoutConstraint();
            copy._row = _row;
            copy._col = _col;
            copy._width = _width;
            copy._height = _height;
            copy._anchor = _anchor;
            return copy;
        }

        internal bool Intersects(DLGGridLayoutConstraint iOther)
        {
            // Ranges are half-open on both axes: a widget at row 0 with Height 2 and one starting
            // at row 2 do not intersect, because 2 < 2 fails.
            return _row < iOther._row + iOther._height && iOther._row < _row + _height
                && _col < iOther._col + iOther._width && iOther._col < _col + _width;
        }
    }
}
