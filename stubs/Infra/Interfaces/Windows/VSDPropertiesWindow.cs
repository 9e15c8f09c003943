// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using com.quavanex.alsavel.codegen.Infra.Tools;

namespace com.quavanex.alsavel.codegen.Infra.Interfaces.Windows
{
    // The host's properties window: shows the selected objects; a value the user edits is not written
    // into the object but handed to PropertyValueChanging (object, property name, old value, new value).
    public class VSDPropertiesWindow : PropertyGrid, VSDIEnginePropertiesController
    {
        public event Action<object, string, object, object> PropertyValueChanging;

        public void OnSelectionChanged(VSDSelectedObjects iSelection)
        {
            List<object> shown = new List<object>();
            if (iSelection != null && iSelection.SelectedObjects != null)
            {
                foreach (object selected in iSelection.SelectedObjects)
                    shown.Add(new VSDPropertiesProxy(this, selected));
            }
            SelectedObjects = shown.ToArray();
        }

        public void AddPropertiesContextMenu(ContextMenuStrip iContextMenu)
        {
            ToolStripMenuItem item = new ToolStripMenuItem("Properties");
            item.Click += delegate { Focus(); };
            iContextMenu.Items.Add(new ToolStripSeparator());
            iContextMenu.Items.Add(item);
        }

        internal void OnPropertyValueChanging(object iObject, string iPropertyName, object iOldValue, object iNewValue)
        {
            if (PropertyValueChanging != null)
                PropertyValueChanging(iObject, iPropertyName, iOldValue, iNewValue);
        }
    }
}
