// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace com.quavanex.alsavel.codegen.Infra.Interfaces.Windows
{
    // An object as the properties window shows it: its browsable properties, edits going to the window.
    internal class VSDPropertiesProxy : CustomTypeDescriptor
    {
        private VSDPropertiesWindow _window;
        private object _object;

        public VSDPropertiesProxy(VSDPropertiesWindow iWindow, object iObject)
            : base(TypeDescriptor.GetProvider(iObject).GetTypeDescriptor(iObject))
        {
            _window = iWindow;
            _object = iObject;
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] iAttributes)
        {
            List<PropertyDescriptor> properties = new List<PropertyDescriptor>();
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(_object, iAttributes))
                properties.Add(new VSDProxyProperty(_window, _object, property));
            return new PropertyDescriptorCollection(properties.ToArray());
        }

        public override PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(null);
        }

        public override object GetPropertyOwner(PropertyDescriptor iProperty)
        {
            return this;
        }
    }
}
