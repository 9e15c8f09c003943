// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
using System;
using System.Windows.Forms;
using com.quavanex.alsavel.codegen.Infra.Tools;

namespace com.quavanex.alsavel.codegen.Infra.Interfaces.Windows
{
    // The host's toolbox: the extension's toolbox items; picking one (or dragging it) hands it to the extension.
    public class VSDToolboxWindow : ListBox, VSDIEngineToolboxChange
    {
        private VSDIExtensionToolboxUser _toolboxUser;
        private bool _clearing;

        public VSDToolboxWindow()
        {
            DisplayMember = "Name";
        }

        public void SetToolboxUser(VSDIExtensionToolboxUser iToolboxUser)
        {
            _toolboxUser = iToolboxUser;
            Items.Clear();
            VSDToolboxItem[] items = iToolboxUser.GetToolboxItems();
            if (items != null)
                Items.AddRange(items);
            iToolboxUser.SetToolboxController(this);
        }

        public void ClearToolboxSelection()
        {
            _clearing = true;
            try
            {
                ClearSelected();
            }
            finally
            {
                _clearing = false;
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (_clearing || _toolboxUser == null)
                return;
            VSDToolboxItem item = SelectedItem as VSDToolboxItem;
            _toolboxUser.ToolboxSelectionChanged(item == null ? null : item.DataObject);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            VSDToolboxItem item = SelectedItem as VSDToolboxItem;
            if (e.Button == MouseButtons.Left && item != null)
                DoDragDrop(item.DataObject, DragDropEffects.Copy);
        }
    }
}
