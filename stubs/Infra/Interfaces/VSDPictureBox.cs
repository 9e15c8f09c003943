// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
using System;
using System.Windows.Forms;

namespace com.quavanex.alsavel.codegen.Infra.Interfaces
{
    public class VSDPictureBox : PictureBox
    {
        private bool _ctrlKeyDown;

        public event MouseEventHandler VSDMouseDown;
        public event MouseEventHandler VSDMouseMove;
        public event MouseEventHandler VSDMouseUp;

        public bool CanRedraw
        {
            get { return Visible && !IsDisposed; }
        }

        public bool CtrlKeyDown
        {
            get { return _ctrlKeyDown || (Control.ModifierKeys & Keys.Control) != 0; }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (VSDMouseDown != null)
                VSDMouseDown(this, e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (VSDMouseMove != null)
                VSDMouseMove(this, e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (VSDMouseUp != null)
                VSDMouseUp(this, e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ControlKey)
                _ctrlKeyDown = true;
            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ControlKey)
                _ctrlKeyDown = false;
            base.OnKeyUp(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            _ctrlKeyDown = false;
            base.OnLostFocus(e);
        }
    }
}
