using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// Widget names: the generated C++ code uses them as identifiers.
    /// </summary>
    public static class DLGWidgetNaming
    {
        private static readonly Regex _identifier = new Regex("^[A-Za-z_][A-Za-z0-9_]*$");

        /// <summary>
        /// True when iName can name a widget: a C++ identifier.
        /// </summary>
        public static bool IsValidInstanceName(string iName)
        {
            return iName != null && _identifier.IsMatch(iName);
        }

        /// <summary>
        /// The base of the names generated for a component: its class name without the "CATDlg" (or "CAT") prefix.
        /// </summary>
        internal static string GetBaseName(string iClassName)
        {
            if (iClassName.StartsWith("CATDlg"))
                return iClassName.Substring(6);
            if (iClassName.StartsWith("CAT"))
                return iClassName.Substring(3);
            return iClassName;
        }

        /// <summary>
        /// The first name iBaseName + "001", "002"... that is not in iUsedNames.
        /// </summary>
        internal static string GetFreeName(string iBaseName, ICollection<string> iUsedNames)
        {
            int index = 1;
            string name;
            do
            {
                name = iBaseName + index.ToString("000");
                index++;
            }
            while (iUsedNames.Contains(name));
            return name;
        }

        /// <summary>
        /// The names of the widgets of a design: its registered widgets and its widget tree.
        /// </summary>
        internal static HashSet<string> GetUsedNames(DLGDesignModel iDesignModel)
        {
            HashSet<string> names = new HashSet<string>();
            if (iDesignModel == null)
                return names;
            foreach (DLGWidget widget in iDesignModel.WidgetsList)
                names.Add(widget.Name);
            foreach (DLGWidget widget in DLGExplorationVisitor.GetWidgets(iDesignModel.RootWidget))
                names.Add(widget.Name);
            return names;
        }
    }
}
