using System.Collections.Generic;

namespace com.quavanex.alsavel.codegen.Dialog.Commands
{
    /// <summary>
    /// A callback method of the designed CATCommand class: its generated name and its C++ code.
    /// </summary>
    public static class DLGCallbackMethod
    {
        public const string Parameters = "(CATCommand* cmd, CATNotification* evt, CATCommandClientData data)";

        /// <summary>
        /// A method name for that widget's notification that none of the used names has.
        /// </summary>
        public static string NewName(string iWidgetName, string iCallback, string[] iUsedNames)
        {
            List<string> usedNames = new List<string>(iUsedNames);
            string baseName = "On" + iWidgetName + iCallback;
            string name = baseName;
            for (int index = 1; usedNames.Contains(name); index++)
                name = baseName + index;
            return name;
        }

        /// <summary>
        /// The definition of the method in the class's implementation file.
        /// </summary>
        public static string GetCode(string iClassName, string iName)
        {
            return "void " + iClassName + "::" + iName + Parameters + "\n{\n}";
        }
    }
}
