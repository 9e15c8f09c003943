// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
using System;
using System.Reflection;

namespace com.quavanex.alsavel.codegen.Infra.Interfaces.ComponentModel
{
    public class VSDGenericObject
    {
        private const BindingFlags _members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
        private object _object;

        private VSDGenericObject(object iObject)
        {
            _object = iObject;
        }

        public static VSDGenericObject BuildGenericModelObject(object iModel)
        {
            return new VSDGenericObject(iModel);
        }

        // Value at a dotted path of properties; "." is the object itself.
        // False when a name is unknown; a null on the way gives null.
        public bool TryGetValue(string iPath, out object oValue)
        {
            oValue = _object;
            if (iPath == ".")
                return true;
            foreach (string name in iPath.Split('.'))
            {
                if (oValue == null)
                    return true;
                if (!TryGetMember(oValue, name, ref oValue))
                    return false;
            }
            return true;
        }

        private static bool TryGetMember(object iObject, string iName, ref object oValue)
        {
            for (Type type = iObject.GetType(); type != null; type = type.BaseType)
            {
                foreach (PropertyInfo property in type.GetProperties(_members))
                {
                    if (property.Name == iName && property.GetIndexParameters().Length == 0)
                    {
                        oValue = property.GetValue(iObject, null);
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
