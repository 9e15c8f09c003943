// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
using System.Windows.Forms;
using com.quavanex.alsavel.codegen.Infra.Tools;

namespace com.quavanex.alsavel.codegen.Infra.Interfaces
{
    public interface VSDIEnginePropertiesController
    {
        void OnSelectionChanged(VSDSelectedObjects iSelection);
        void AddPropertiesContextMenu(ContextMenuStrip iContextMenu);
    }
}
