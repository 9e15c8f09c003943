/*
 * Holds whether the dialog's resources are handled, off by default, and its file visibility,
 * public by default. Only visibility raises an event, and only when the new value differs, so
 * assigning the current value is silent.
 */
using System;
using com.quavanex.alsavel.codegen.Infra.Interfaces;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    public class DLGDialogFileInfo
    {
        private bool _handleResources = false;
        private VSDFileVisibility _visibility = VSDFileVisibility.Public;

        public event EventHandler VisibilityChanged;

        public bool HandleResources
        {
            get { return _handleResources; }
            set { _handleResources = value; }
        }

        public VSDFileVisibility Visibility
        {
            get { return _visibility; }
            set
            {
                if (_visibility == value)
                    return;
                _visibility = value;
                if (VisibilityChanged != null)
                    VisibilityChanged(this, EventArgs.Empty);
            }
        }
    }
}
