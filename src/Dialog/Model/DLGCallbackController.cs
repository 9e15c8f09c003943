using System;
using System.Collections.Generic;
using System.ComponentModel;
using com.quavanex.alsavel.codegen.Dialog.Commands;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// The callback methods of a dialog: the methods its widgets' notifications call.
    /// </summary>
    public class DLGCallbackController
    {
        private DLGDialogModel _dialogModel;
        private DLGWidget _rootWidget = null;

        public DLGCallbackController(DLGDialogModel iDialogModel)
        {
            _dialogModel = iDialogModel;
        }

        #region Callbacks

        /// <summary>
        /// The callbacks are those of the widgets under this root (called once the design is loaded).
        /// </summary>
        public void InitializeCallbacks(DLGWidget iRootWidget)
        {
            _rootWidget = iRootWidget;
        }

        /// <summary>
        /// Makes the widget's notification call that method ("" or null: no method).
        /// </summary>
        public void UpdateCallbackName(DLGWidget iWidget, string iCallback, string iName)
        {
            PropertyDescriptor callback = iWidget.GetEventProperties()[iCallback];
            if (callback == null)
                throw new ArgumentException();
            if (!string.IsNullOrEmpty(iName))
                CheckMethodName(iName);
            SetMethod(iWidget, callback, iName);
        }

        /// <summary>
        /// The method is removed: no widget calls it any more.
        /// </summary>
        public void DeleteCallbackFunction(string iName)
        {
            ReplaceMethod(iName, "");
        }

        /// <summary>
        /// The method is renamed: every widget calling it calls the new name.
        /// </summary>
        public void RenameCallbackFunction(string iOldName, string iNewName)
        {
            CheckMethodName(iNewName);
            ReplaceMethod(iOldName, iNewName);
        }

        /// <summary>
        /// The widget is deleted: its notifications call no method any more.
        /// </summary>
        public void ReleaseWidgetCallbacks(DLGWidget iWidget)
        {
            foreach (PropertyDescriptor callback in iWidget.GetEventProperties())
                SetMethod(iWidget, callback, "");
        }

        /// <summary>
        /// The methods called by the dialog's widgets, sorted, each once.
        /// </summary>
        public string[] CallbackNamesUsed
        {
            get
            {
                List<string> names = new List<string>();
                foreach (DLGWidget widget in DLGExplorationVisitor.GetWidgets(_rootWidget))
                {
                    foreach (PropertyDescriptor callback in widget.GetEventProperties())
                    {
                        string name = (string)callback.GetValue(widget);
                        if (name != "" && !names.Contains(name))
                            names.Add(name);
                    }
                }
                names.Sort(StringComparer.Ordinal);
                return names.ToArray();
            }
        }

        /// <summary>
        /// The C++ definition of a callback method of the dialog's class.
        /// </summary>
        public string GetCallbackCode(string iName)
        {
            return DLGCallbackMethod.GetCode(_dialogModel.ClassName, iName);
        }

        #endregion

        #region Helpers

        private void CheckMethodName(string iName)
        {
            if (!DLGWidgetNaming.IsValidInstanceName(iName))
                throw new NotSupportedException("\"" + iName + "\" is not a valid callback method name.");
        }

        private void ReplaceMethod(string iOldName, string iNewName)
        {
            foreach (DLGWidget widget in DLGExplorationVisitor.GetWidgets(_rootWidget))
            {
                foreach (PropertyDescriptor callback in widget.GetEventProperties())
                {
                    if ((string)callback.GetValue(widget) == iOldName)
                        SetMethod(widget, callback, iNewName);
                }
            }
        }

        // no method: the notification leaves the widget's callbacks (neither saved nor generated)
        private void SetMethod(DLGWidget iWidget, PropertyDescriptor iCallback, string iName)
        {
            if (string.IsNullOrEmpty(iName))
                iWidget.Callbacks.Remove(iCallback.Name);
            else
                iCallback.SetValue(iWidget, iName);
        }

        #endregion
    }
}
