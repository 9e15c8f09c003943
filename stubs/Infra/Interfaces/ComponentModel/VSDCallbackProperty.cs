// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace com.quavanex.alsavel.codegen.Infra.Interfaces.ComponentModel
{
    public class VSDCallbackProperty : PropertyDescriptor
    {
        private IDictionary<string, string> _callbacks;

        public VSDCallbackProperty(string iName, IDictionary<string, string> iCallbacks)
            : base(iName, null)
        {
            _callbacks = iCallbacks;
        }

        public override Type ComponentType
        {
            get { return typeof(VSDComponent); }
        }

        public override Type PropertyType
        {
            get { return typeof(string); }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override object GetValue(object iComponent)
        {
            string method;
            return _callbacks.TryGetValue(Name, out method) && method != null ? method : "";
        }

        public override void SetValue(object iComponent, object iValue)
        {
            _callbacks[Name] = (string)iValue;
            OnValueChanged(iComponent, EventArgs.Empty);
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
            return false;
        }
    }
}
