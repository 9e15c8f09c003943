using System.Drawing;
using com.quavanex.alsavel.codegen.Dialog.Model;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
    /// <summary>
    /// 
    /// Widget selector use to display selection rectangle
    /// and find the opportunity to resize
    /// 
    /// </summary>
    internal class DLGGridWidgetSelector
    {
        /// <summary>minimum size to display the resizable area</summary>
        private const int _minSelectionSize = 20;

        /// <summary>the widget selected</summary>
        private DLGWidget _widget;

        /// <summary>the rectangle of the selection</summary>
        private Rectangle _controllerRectangle;

        /// <summary>control points of the controller</summary>
        private Point[] _controlPoints;
                    
        public DLGWidget Widget
        {
	        get 
	        { 
                return _widget;
	        } 
        }

        public Rectangle ControllerRectangle
        {
            get
            {
                // Recomputes the rectangle and control points from the widget on every read.
                // ControlPoints and SelectedDirectionFromPosition use the points from the last
                // read, so read this first after the widget moves or resizes.
                UpdatePosition();

                return _controllerRectangle;
            }
        }

        public Point[] ControlPoints
        {
            get
            {
                return _controlPoints;
            }
        }

        /// <summary>
        /// 
        /// Constructor of selector
        /// 
        /// </summary>
        /// <param name="iWidget">widget selected</param>
        public DLGGridWidgetSelector(DLGWidget iWidget)
        {
            _widget = iWidget;
            // Fixed order: 0-2 top row left, middle, right; 3 and 4 middle left and right; 5-7
            // bottom row left, middle, right. The direction mapping depends on it.
            _controlPoints = new Point[8];
        }

        private void UpdatePosition()
        {
            Rectangle widgetRect = _widget.FullDrawingPosition;

            _controllerRectangle = new Rectangle(widgetRect.Location, widgetRect.Size);

            // move rectangle to display the selection rectangle around the widget
            _controllerRectangle.X -= 2;
            // A 2 px margin on each side: a widget at (10,10) sized 50x30 gives (8,8) sized 54x34.
            _controllerRectangle.Width += 4;

            _controllerRectangle.Y -= 2;
            _controllerRectangle.Height += 4;

            // At 20 px each middle point is 10 px from the corners, so the 7x7 hit boxes stay
            // apart.
            if(_controllerRectangle.Width < _minSelectionSize)
            {
                _controllerRectangle.X += (_minSelectionSize-_controllerRectangle.Width)/2;
                _controllerRectangle.Width = _minSelectionSize;
            }

            if (_controllerRectangle.Height < _minSelectionSize)
            {
                _controllerRectangle.Y += (_minSelectionSize - _controllerRectangle.Height) / 2;
                _controllerRectangle.Height = _minSelectionSize;
            }

            // update the position of the controll points 

            // top left
            _controlPoints[0].X = _controllerRectangle.Left;
            _controlPoints[0].Y = _controllerRectangle.Top;

            // top middle
            _controlPoints[1].X = (_controllerRectangle.Left + _controllerRectangle.Right) / 2;
            _controlPoints[1].Y = _controllerRectangle.Top;

            // top right
            _controlPoints[2].X = _controllerRectangle.Right;
            _controlPoints[2].Y = _controllerRectangle.Top;

            // middle left
            _controlPoints[3].X = _controllerRectangle.Left;
            _controlPoints[3].Y = (_controllerRectangle.Top + _controllerRectangle.Bottom) / 2;

            // middle right
            _controlPoints[4].X = _controllerRectangle.Right;
            _controlPoints[4].Y = (_controllerRectangle.Top + _controllerRectangle.Bottom) / 2;

            // bottom left
            _controlPoints[5].X = _controllerRectangle.Left;
            _controlPoints[5].Y = _controllerRectangle.Bottom;

            // bottom middle
            _controlPoints[6].X = (_controllerRectangle.Left + _controllerRectangle.Right) / 2;
            _controlPoints[6].Y = _controllerRectangle.Bottom;

            // bottom right
            _controlPoints[7].X = _controllerRectangle.Right;
            _controlPoints[7].Y = _controllerRectangle.Bottom;
        }

        /// <summary>
        /// 
        /// Find the resize direction according to the mouse cursor position
        /// 
        /// </summary>
        /// <param name="iPosition">mouse cursor position</param>
        /// <returns>resize direction</returns>
        public DLGResizeDirection SelectedDirectionFromPosition(Point iPosition)
        {
            // A selection which about 6 pixels sizes
            int index;
            // find resizable position 
            for (index = 0; index < 8; index++)
            {
                // A point hits when within 3 px on both axes, a 7x7 box. The first match in array
                // order wins, and no match returns null.
                int distX = _controlPoints[index].X - iPosition.X;
                int distY = _controlPoints[index].Y - iPosition.Y;

                if (distX >= -3 && distX <= 3 && distY >= -3 && distY <= 3)
                {
                    break;
                }
            }

            // no resizable edge 
            if (index == 8)
                return null;

            bool left = false;
            bool right = false;
            bool up = false;
            bool down = false;

            // update resize direction
            if (index < 3)
            {
                up = true;
            }
            else if(index >= 5)
            {
                down = true;
            }

            // Columns set the horizontal part, and 1 and 6 are vertical only. Index 0 gives left
            // and up; index 6 gives down only.
            switch (index)
            {
                case 0:
                case 3:
                case 5:
                    left = true;
                    break;

                case 2:
                case 4:
                case 7:
                    right = true;
                    break;
            }

            return new DLGResizeDirection(left, right, up, down);
        }
    }
}
