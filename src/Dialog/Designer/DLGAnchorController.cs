using System;
using System.Windows.Forms;
using System.Drawing;

using com.quavanex.alsavel.codegen.Dialog.Model;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
    /// <summary>
    /// 
    /// Widget controller use to display anchors
    /// and deal with events of anchor setting
    /// 
    /// </summary>
    internal class DLGAnchorController
    {
        /// <summary>attach button top and left size</summary>
        internal const int attachBtnSize = 20;

        /// <summary>separation widget and attach button top and left size</summary>
        internal const int separationSize = 5;

        /// <summary>fixed resizable button top and left size  when an anchor is set</summary>
        internal const int fixedBtnSize = 5;

        private DLGWidget _widget;

        public DLGWidget Widget
        {
	        get 
	        { 
                return _widget;
	        } 
        }
                    

        /// <summary>
        /// Constructor of controller
        /// </summary>
        /// <param name="iWidget">widget where set anchor</param>
        internal DLGAnchorController(DLGWidget iWidget)
        {
            _widget = iWidget;
        }

        /// <summary>
        ///
        /// Detect if a mouse cursor is on an anchor button
        ///
        /// </summary>
        /// <param name="iPosition">mouse cursor position</param>
        /// <returns>true if mouse cursor is on an anchor button</returns>
        internal bool IsOnAnchorsController(Point iPosition)
        {
            // A point on the widget itself is not an anchor button.
            Rectangle l_Rect = _widget.FullDrawingPosition;

            if(l_Rect.Contains(iPosition))
                return false;

            // The anchor band reaches 35 pixels left and above the widget and 25 right and below.
            // A widget at (100,100) sized 50x20 gives a band from (65,65) to (175,145).
            l_Rect.X -= 35;
            l_Rect.Y -= 35;
            l_Rect.Width += 60;
            l_Rect.Height += 60;

            return l_Rect.Contains( iPosition );

        }

        /// <summary>
        /// 
        /// Do the operation define for each button
        /// 
        /// </summary>
        /// <param name="iPosition">mouse cursor position</param>
        internal bool OnClick(Point iPosition)
        {
            // Returns true only when an anchor flag was toggled. The band geometry must match
            // IsOnAnchorsController.
            Rectangle l_WidgetRect = _widget.FullDrawingPosition;

            Rectangle l_ControllerRect = l_WidgetRect;

            l_ControllerRect.X -= 35;
            l_ControllerRect.Y -= 35;
            l_ControllerRect.Width += 60;
            l_ControllerRect.Height += 60;

            if( iPosition.Y < l_ControllerRect.Top )
                return false;

            if( iPosition.Y < l_WidgetRect.Top )
            {
                if (iPosition.X > l_WidgetRect.Left && iPosition.X < l_WidgetRect.Right)
                {
                    // Delta is measured from the band's outer edge. A delta of 3 to 9 hits the
                    // fixed-size button (under separationSize + fixedBtnSize = 10). A delta of 16
                    // or more hits the attach button. Values from 10 to 15 fall between the
                    // buttons and do nothing.
                    int delta = iPosition.Y - l_ControllerRect.Top;
                    if (delta > 2 && delta < separationSize + fixedBtnSize)
                    {
                        _widget.LayoutConstraint.Anchor.ConstantWidth = !_widget.LayoutConstraint.Anchor.ConstantWidth;
                        return true;
                    }

                    if (delta > 15)
                    { // attach button
                        _widget.LayoutConstraint.Anchor.AttachedToTop = !_widget.LayoutConstraint.Anchor.AttachedToTop;
                        return true;
                    }
                }

                return false;
            }

            // Rows level with the widget: the left band has both buttons, the right band only the
            // attach button.
            if (iPosition.Y < l_WidgetRect.Bottom)
            {
                if (iPosition.X > l_ControllerRect.Left && iPosition.X < l_WidgetRect.Left)
                {
                    int delta = iPosition.X - l_ControllerRect.Left;
                    if (delta > 2 && delta < separationSize + fixedBtnSize)
                    {
                        _widget.LayoutConstraint.Anchor.ConstantHeight = !_widget.LayoutConstraint.Anchor.ConstantHeight;
                        return true;
                    }

                    if (delta > 15)
                    { // attach button
                        _widget.LayoutConstraint.Anchor.AttachedToLeft = !_widget.LayoutConstraint.Anchor.AttachedToLeft;
                        return true;
                    }
                }

                if (iPosition.X > l_WidgetRect.Right && iPosition.X < l_ControllerRect.Right)
                {
                    // On the right side, delta is measured from the widget edge. The band is 25
                    // wide but only the first attachBtnSize (20) pixels toggle.
                    int delta = iPosition.X - l_WidgetRect.Right;
                    if ( delta <= attachBtnSize  )
                    { // attach button
                        _widget.LayoutConstraint.Anchor.AttachedToRight = !_widget.LayoutConstraint.Anchor.AttachedToRight;
                        return true;
                    }
                    // we don't manage right fixe button
                }

                return false;
            }

            if (iPosition.Y < l_ControllerRect.Bottom)
            {
                if (iPosition.X > l_WidgetRect.Left && iPosition.X < l_WidgetRect.Right)
                {
                    // Below the widget, delta is also measured from the widget edge, and only the
                    // first 20 pixels toggle the attachment.
                    int delta = iPosition.Y - l_WidgetRect.Bottom;
                    if ( delta <= attachBtnSize )
                    { // attach button
                        _widget.LayoutConstraint.Anchor.AttachedToBottom = !_widget.LayoutConstraint.Anchor.AttachedToBottom;
                        return true;
                    }
                    // we don't manage bottom fixe button
                }

                return false;
            }

            return false;
        }
    }
}
