// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
using System;
using System.ComponentModel;

namespace com.quavanex.alsavel.codegen.Infra.Interfaces.Windows
{
    internal class VSDProxyProperty : PropertyDescriptor
    {
        private VSDPropertiesWindow _window;
        private object _object;
        private PropertyDescriptor _property;

        public VSDProxyProperty(VSDPropertiesWindow iWindow, object iObject, PropertyDescriptor iProperty)
            : base(iProperty)
        {
            _window = iWindow;
            _object = iObject;
            _property = iProperty;
        }

        public override Type ComponentType
        {
            get { return _property.ComponentType; }
        }

        public override Type PropertyType
        {
            get { return _property.PropertyType; }
        }

        public override bool IsReadOnly
        {
            get { return _property.IsReadOnly; }
        }

        public override object GetValue(object iComponent)
        {
            return _property.GetValue(_object);
        }

        public override void SetValue(object iComponent, object iValue)
        {
            _window.OnPropertyValueChanging(_object, Name, GetValue(iComponent), iValue);
        }

        public override bool CanResetValue(object iComponent)
        {
            return false;
        }

        public override void ResetValue(object iComponent)
        {
        }

        public override bool ShouldSerializeValue(object iComponent)
        {
            return _property.ShouldSerializeValue(_object);
        }
    }
}
