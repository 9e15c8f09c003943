using System;
using com.quavanex.alsavel.codegen.Infra.Interfaces;
using com.quavanex.alsavel.codegen.Infra.Interfaces.ComponentModel;
using com.quavanex.alsavel.codegen.Infra.CodeEditorModel;
using com.quavanex.alsavel.codegen.Dialog.Model;
using com.quavanex.alsavel.codegen.Dialog.Model.ComponentModel;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
    /// <summary>
    /// Serves the dialog's header code to the code editor: the root widget's "HeaderCode" processor
    /// turns the dialog model into an editor model, and visibility follows the dialog's file info.
    /// </summary>
    internal class DLGCodeHeaderController : VSDIExtensionCodeController
    {
        private DLGDialogModel _model;
        /// <summary>
        /// Set once in the constructor and reused by every GetCodeEditorModel call; never null
        /// after construction.
        /// </summary>
        private MTLIProcessor _processor;

        internal DLGCodeHeaderController(DLGDialogModel iDialogModel)
        {
            _model = iDialogModel;

            // The processor comes from the root widget's descriptor, so a root component without a
            // "HeaderCode" processor fails here rather than when the view opens.
            DLGComponentDescriptor lComponentDesc = iDialogModel.DesignModel.RootWidget.ComponentDescriptor;
            _processor = lComponentDesc.ProductionCode.GetCodeProcessor("HeaderCode");
            if (_processor == null)
                throw new VSDErrorException("IDDDesignerMsg", "InvalidImplementDependencies");

            // Without file info there is nothing to subscribe to; Visibility then reports Hidden
            // and VisibilityChanged is never raised.
            if (_model.DialogFileInfo != null)
            {
                _model.DialogFileInfo.VisibilityChanged += new EventHandler(DialogFileInfo_VisibilityChanged);
            }
        }

        /// <summary>
        /// Re-raises the change with this controller as sender and null arguments, so listeners
        /// read the new state from Visibility.
        /// </summary>
        void DialogFileInfo_VisibilityChanged(object sender, EventArgs e)
        {
            if (VisibilityChanged != null)
                VisibilityChanged(this, null);
        }

        #region VSDIExtensionCodeController Members

        public event EventHandler VisibilityChanged;

        public string Name
        {
            get { return "Header Code View"; }
        }

        public com.quavanex.alsavel.codegen.Infra.CodeEditorModel.MTLCodeEditorModel GetCodeEditorModel()
        {
            // The model is wrapped anew on each call, so the result follows the dialog's current
            // state.
            return _processor.EvaluateCodeEditorModel(VSDGenericObject.BuildGenericModelObject(_model));
        }

        public VSDCodeFileType FileType
        {
            get { return VSDCodeFileType.Header; }
        }

        public VSDFileVisibility Visibility
        {
            get 
            {
                if (_model.DialogFileInfo == null)
                    return VSDFileVisibility.Hidden;
                return _model.DialogFileInfo.Visibility;
            }
        }

        /// <summary>
        /// Activation and focus loss need no work for this view.
        /// </summary>
        public void Activated()
        {
        }

        public void LostFocus()
        {
        }

        #endregion
    }

    /// <summary>
    /// Same shape as the header controller but for implementation code, with visibility fixed at
    /// Hidden and no change notification.
    /// </summary>
    internal class DLGCodeImplementController : VSDIExtensionCodeController
    {
        private DLGDialogModel _model;
        private MTLIProcessor _processor;

        internal DLGCodeImplementController(DLGDialogModel iDialogModel)
        {
            _model = iDialogModel;

            DLGComponentDescriptor lComponentDesc = iDialogModel.DesignModel.RootWidget.ComponentDescriptor;
            _processor = lComponentDesc.ProductionCode.GetCodeProcessor("ImplementCode");
            if (_processor == null)
                throw new VSDErrorException("IDDDesignerMsg", "InvalidImplementDependencies");
        }
        #region VSDIExtensionCodeController Members

        /// <summary>
        /// Handlers are discarded on add, so subscribers are never called, which matches a
        /// Visibility that never changes.
        /// </summary>
        event EventHandler VSDIExtensionCodeController.VisibilityChanged
        {
            add { }
            remove { }
        }

        public VSDFileVisibility Visibility
        {
            get { return VSDFileVisibility.Hidden; }
        }

        public string Name
        {
            get { return "Implement Code View"; }
        }

        public com.quavanex.alsavel.codegen.Infra.CodeEditorModel.MTLCodeEditorModel GetCodeEditorModel()
        {
            // Same evaluation as the header view, but through the "ImplementCode" processor.
            return _processor.EvaluateCodeEditorModel(VSDGenericObject.BuildGenericModelObject(_model));
        }

        public VSDCodeFileType FileType
        {
            get { return VSDCodeFileType.Implement; }
        }

        public void Activated()
        {
        }

        public void LostFocus()
        {
        }

        #endregion
    }
}
