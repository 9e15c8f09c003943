using System.Windows.Forms;

namespace com.quavanex.alsavel.codegen.Dialog.Interfaces
{
    /// <summary>
    /// Service of the host adding its own items to the design view's context menu.
    /// </summary>
    public interface DLGIContextMenuEvents
    {
        void OnContextMenuOpening(string iWidgetType, out ToolStripItem[] oMenuItems);

        void OnContextMenuItemClicked(ToolStripMenuItem iMenuItem);
    }
}
