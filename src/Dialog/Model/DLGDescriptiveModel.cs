/*
 * Turns the component description XML into descriptors in document order, derives toolbox items
 * from those with toolbox text, and keeps the workspace concatenation it is given. Class-name
 * lookups scan the descriptors linearly.
 */
using System.Collections.Generic;
using System.Xml;
using com.quavanex.alsavel.codegen.Dialog.Model.ComponentModel;
using com.quavanex.alsavel.codegen.Infra.Tools;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// The component descriptions (DLGComponents.xml) the designer works with.
    /// </summary>
    public class DLGDescriptiveModel
    {
        private DLGComponentDescriptor[] _supportedComponents;
        private DLGComponentsData _componentsData;
        private string[] _concatenation;

        internal DLGDescriptiveModel(XmlDocument iDescription, string[] iConcatenation)
        {
            List<DLGComponentDescriptor> components = new List<DLGComponentDescriptor>();
            List<VSDToolboxItem> toolboxItems = new List<VSDToolboxItem>();
            // Component elements at any depth under the root are read; a malformed one throws from
            // the descriptor constructor and no model is built.
            foreach (XmlElement node in iDescription.DocumentElement.GetElementsByTagName("Component"))
            {
                DLGComponentDescriptor descriptor = new DLGComponentDescriptor(node);
                components.Add(descriptor);
                // Components without toolbox text are still supported but get no toolbox item; an
                // item carries its component's class name as data.
                if (descriptor.ToolboxName != null)
                    toolboxItems.Add(new VSDToolboxItem(descriptor.ToolboxName, new VSDDataObject(descriptor.ClassName)));
            }
            _supportedComponents = components.ToArray();
            _componentsData = new DLGComponentsData(toolboxItems.ToArray());
            _concatenation = iConcatenation;
        }

        public DLGComponentDescriptor[] SupportedComponents
        {
            get { return _supportedComponents; }
        }

        public DLGComponentsData ComponentsData
        {
            get { return _componentsData; }
        }

        public string[] Concatenation
        {
            get { return _concatenation; }
        }

        internal DLGComponentDescriptor FindComponent(string iClassName)
        {
            foreach (DLGComponentDescriptor descriptor in _supportedComponents)
            {
                // Ordinal, case-sensitive match; with duplicate class names the first in the
                // document wins, and an unknown name gives null.
                if (descriptor.ClassName == iClassName)
                    return descriptor;
            }
            return null;
        }
    }
}
