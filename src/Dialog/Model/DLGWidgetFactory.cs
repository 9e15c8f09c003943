using System.Collections.Generic;
using com.quavanex.alsavel.codegen.Dialog.Model.ComponentModel;
using com.quavanex.alsavel.codegen.Dialog.Model.Persistence;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// Creates the widgets from the component descriptions.
    /// </summary>
    public static class DLGWidgetFactory
    {
        /// <summary>
        /// Creates a widget of the component iWidgetType (e.g. "CATDlgPushButton"), null for an unknown component.
        /// iUniqueName: name it after its component with a number no widget of iDialogModel's design uses.
        /// </summary>
        public static DLGWidget CreateWidget(string iWidgetType, DLGDialogModel iDialogModel, bool iUniqueName)
        {
            DLGComponentDescriptor descriptor = DLGDialogModel.DialogDesignerData.DescriptiveModel.FindComponent(iWidgetType);
            if (descriptor == null)
                return null;
            DLGWidget widget = NewWidget(descriptor.Behavior.Model);
            widget.ComponentDescriptor = descriptor;
            DLGDesignModel designModel = iDialogModel == null ? null : iDialogModel.DesignModel;
            if (iUniqueName)
            {
                widget.Name = DLGWidgetNaming.GetFreeName(DLGWidgetNaming.GetBaseName(descriptor.ClassName), DLGWidgetNaming.GetUsedNames(designModel));
                // a new container is registered at once: its own new children (a tab container's first page) need free names too
                if (widget.IsContainer && designModel != null)
                    designModel.AddWidget(widget);
            }
            return widget;
        }

        /// <summary>
        /// A copy of iWidget and its subtree, with free names.
        /// </summary>
        public static DLGWidget CloneWidget(DLGWidget iWidget, DLGDialogModel iDialogModel)
        {
            DLGWidget clone = DLGModelPersistence.StringToWidget(DLGModelPersistence.WidgetToString(iWidget), iDialogModel);
            return UpdatePasteObject(clone, iDialogModel);
        }

        /// <summary>
        /// The placeholder that keeps a moved or resized widget's place in its grid.
        /// </summary>
        public static DLGWidget CreateVoidWidget()
        {
            return new DLGWidget();
        }

        /// <summary>
        /// Renames the widgets of a pasted subtree whose names the design already uses; the copies get no callbacks.
        /// </summary>
        public static DLGWidget UpdatePasteObject(DLGWidget iWidget, DLGDialogModel iDialogModel)
        {
            RenameWidgets(iWidget, DLGWidgetNaming.GetUsedNames(iDialogModel.DesignModel));
            return iWidget;
        }

        private static void RenameWidgets(DLGWidget iWidget, HashSet<string> ioUsedNames)
        {
            if (iWidget.Name == null || ioUsedNames.Contains(iWidget.Name))
                iWidget.Name = DLGWidgetNaming.GetFreeName(DLGWidgetNaming.GetBaseName(iWidget.Type), ioUsedNames);
            ioUsedNames.Add(iWidget.Name);
            iWidget.Callbacks.Clear();
            if (iWidget.IsContainer)
            {
                foreach (DLGWidget child in ((DLGContainer)iWidget).Children)
                    RenameWidgets(child, ioUsedNames);
            }
        }

        private static DLGWidget NewWidget(DLGBehaviorType iBehavior)
        {
            switch (iBehavior)
            {
                case DLGBehaviorType.Dialog: return new DLGDialog();
                case DLGBehaviorType.PushButton: return new DLGPushButton();
                case DLGBehaviorType.CheckButton: return new DLGCheckButton();
                case DLGBehaviorType.RadioButton: return new DLGRadioButton();
                case DLGBehaviorType.Editor: return new DLGEditor();
                case DLGBehaviorType.Label: return new DLGLabel();
                case DLGBehaviorType.ScrollBar: return new DLGScrollBar();
                case DLGBehaviorType.Slider: return new DLGSlider();
                case DLGBehaviorType.Spinner: return new DLGSpinner();
                case DLGBehaviorType.Separator: return new DLGSeparator();
                case DLGBehaviorType.Frame: return new DLGFrame();
                case DLGBehaviorType.Container: return new DLGLayoutContainer();
                case DLGBehaviorType.PROP_PAGE_CONTAINER: return new DLGLayoutContainer();
                case DLGBehaviorType.Splitter: return new DLGSplitter();
                case DLGBehaviorType.IconBox: return new DLGIconBox();
                case DLGBehaviorType.TabContainer: return new DLGTabContainer();
                case DLGBehaviorType.Menu: return new DLGMenuContainer();
                case DLGBehaviorType.ContextMenu: return new DLGMenuContainer();
                case DLGBehaviorType.WrappedWidget: return new DLGWrappedWidget();
                case DLGBehaviorType.CATKweParamFrame: return new DLGCkeParamFrame();
                default: return new DLGWidget();
            }
        }
    }
}
