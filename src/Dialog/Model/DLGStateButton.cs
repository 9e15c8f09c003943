using System;
using System.ComponentModel;
using System.Drawing;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// A button with a checked state (check and radio buttons), drawn as a push button when UseButtonLook is set.
    /// </summary>
    public abstract class DLGStateButton : DLGIconWidget
    {
        private bool _checked = false;
        private bool _useButtonLook = false;

        [Category("State")]
        public bool Checked
        {
            get { return _checked; }
            set { _checked = value; }
        }

        [Category("Style")]
        public bool UseButtonLook
        {
            get { return _useButtonLook; }
            set { _useButtonLook = value; }
        }

        protected override Size ComputeSize()
        {
            if (IconNormal != null)
                return new Size(IconNormal.Width + 6, IconNormal.Height + 6);
            if (_useButtonLook)
                return new Size(Math.Max(70, TextWidth(Title) + 16), 22);
            return new Size(TextWidth(Title) + 24, 20);
        }
    }
}
