/*
 * Holds two independent settable values for a load: a reloading flag, false by default, and a
 * reload cause left at its enum default until set.
 */
using com.quavanex.alsavel.codegen.Infra.Interfaces;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    public class DLGLoadingOptions
    {
        private bool _isReloading = false;
        private VSDReloadCause _reloadCause;

        public bool IsReloading
        {
            get { return _isReloading; }
            set { _isReloading = value; }
        }

        public VSDReloadCause ReloadCause
        {
            get { return _reloadCause; }
            set { _reloadCause = value; }
        }
    }
}
