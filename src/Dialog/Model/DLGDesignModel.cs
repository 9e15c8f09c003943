/*
 * Keeps the root of a dialog's widget tree and a flat registry of its widgets for lookups by name.
 * Registering or unregistering walks a container's children recursively and sets or clears each
 * widget's back-reference to this model; DLGContainer calls these when children are added or
 * removed, which keeps the registry in step with the tree.
 */
using System.Collections.Generic;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// The widget tree of a designed dialog and the widgets registered in it.
    /// </summary>
    public class DLGDesignModel
    {
        private DLGDialogModel _dialogModel;
        private DLGWidget _rootWidget = null;
        private List<DLGWidget> _widgetsList = new List<DLGWidget>();
        private DLGWidgetEditionData _tempWidgetData = new DLGWidgetEditionData();

        internal DLGDesignModel(DLGDialogModel iDialogModel)
        {
            _dialogModel = iDialogModel;
        }

        #region Properties

        public DLGWidget RootWidget
        {
            get { return _rootWidget; }
            set
            {
                // Clear unregisters the old tree and empties the edition data first, so assigning
                // null leaves an empty model.
                Clear();
                _rootWidget = value;
                if (_rootWidget != null)
                    AddWidget(_rootWidget);
            }
        }

        /// <summary>
        /// Every widget of the tree; the same list for the model's whole life.
        /// </summary>
        public List<DLGWidget> WidgetsList
        {
            get { return _widgetsList; }
        }

        public DLGWidgetEditionData TempWidgetData
        {
            get { return _tempWidgetData; }
        }

        public DLGCallbackController CallbackController
        {
            get { return _dialogModel.CallbackController; }
        }

        internal DLGDialogModel DialogModel
        {
            get { return _dialogModel; }
        }

        #endregion

        #region Widgets

        /// <summary>
        /// Registers a widget and its subtree.
        /// </summary>
        public void AddWidget(DLGWidget iWidget)
        {
            // The Contains check stops a widget being listed twice when a subtree is registered
            // again.
            if (!_widgetsList.Contains(iWidget))
                _widgetsList.Add(iWidget);
            iWidget.DesignModel = this;
            if (iWidget.IsContainer)
            {
                foreach (DLGWidget child in ((DLGContainer)iWidget).Children)
                    AddWidget(child);
            }
        }

        /// <summary>
        /// Unregisters a widget and its subtree.
        /// </summary>
        public void RemoveWidget(DLGWidget iWidget)
        {
            // Remove does nothing for an unlisted widget, yet its DesignModel is still cleared.
            _widgetsList.Remove(iWidget);
            iWidget.DesignModel = null;
            if (iWidget.IsContainer)
            {
                foreach (DLGWidget child in ((DLGContainer)iWidget).Children)
                    RemoveWidget(child);
            }
        }

        /// <summary>
        /// Linear search by exact name; with duplicate names the earliest registered widget wins,
        /// and no match gives null.
        /// </summary>
        public DLGWidget FindWidget(string iName)
        {
            foreach (DLGWidget widget in _widgetsList)
            {
                if (widget.Name == iName)
                    return widget;
            }
            return null;
        }

        internal void Clear()
        {
            // Back-references are cleared before the list is emptied, so no widget keeps pointing
            // at this model.
            foreach (DLGWidget widget in _widgetsList)
                widget.DesignModel = null;
            _widgetsList.Clear();
            _rootWidget = null;
            _tempWidgetData.Clear();
        }

        #endregion
    }
}
