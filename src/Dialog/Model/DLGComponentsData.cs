/*
 * Holds the toolbox items derived from the component descriptions; the getter returns the stored
 * array itself, so changing its elements changes what every reader sees.
 */
using com.quavanex.alsavel.codegen.Infra.Tools;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    public class DLGComponentsData
    {
        private VSDToolboxItem[] _toolboxItems;

        internal DLGComponentsData(VSDToolboxItem[] iToolboxItems)
        {
            _toolboxItems = iToolboxItems;
        }

        public VSDToolboxItem[] ToolboxItems
        {
            get { return _toolboxItems; }
        }
    }
}
