using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using com.quavanex.alsavel.codegen.Infra.Interfaces;
using com.quavanex.alsavel.codegen.Dialog.Model;
using com.quavanex.alsavel.codegen.Dialog.Interfaces;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{	
    #region DELETE action
    /// <summary>
    /// Releases the callbacks of the named widget and, when the resource controller handles
    /// resources, removes its dialog keys from the NLS and RSC files.
    /// </summary>
    internal class DLGDeleteAction : VSDICommand
    {
        private DLGDialogModel _dialogModel;
        private string _widgetName;
        private string _container;
        private bool _modelChanged;

        /// <summary>
        /// Constructor of the DLGDeleteAction class.
        /// </summary>
        /// <param name="iDialogModel">The dialog model</param>
        /// <param name="iWidgetName">The widget name</param>
        /// <param name="iContainer">The container</param>
        public DLGDeleteAction(DLGDialogModel iDialogModel, string iWidgetName, string iContainer)
        {
            _dialogModel = iDialogModel;
            _widgetName = iWidgetName;
            _container = iContainer;
            _modelChanged = false;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        public void Do()
        {
            DLGResourceController controller = _dialogModel.ResourceController;
            // An unknown widget name throws ArgumentException before any callback is released, so
            // ModelChanged stays false.
            DLGWidget deletedWidget = _dialogModel.DesignModel.FindWidget(_widgetName);
            if (null == deletedWidget)
                throw new ArgumentException();

            _dialogModel.CallbackController.ReleaseWidgetCallbacks(deletedWidget);
            // The model counts as changed once callbacks are released, even if the resource
            // cleanup below is skipped.
            _modelChanged = true;
            // With no controller or with resource handling off, only the callbacks are released.
            if (null == controller || !controller.HandleResources)
                return;

            DLGResourceFile nlsFileModel = controller.NlsFileModel;
            DLGResourceFile rscFileModel = controller.RscFileModel;

            // clean dialog keys
            DLGResourceTools.DeleteDialogKeyNames(nlsFileModel, rscFileModel, deletedWidget);
        }

        /// <summary>
        /// Cancel the command.
        /// </summary>
        public void Undo()
        {
        }

        /// <summary>
        /// Redo the command.
        /// </summary>
        public void Redo()
        {
        }

        /// <summary>
        /// Indicates whether the operation can be undone
        /// </summary>
        public bool Undoable
        {
            get { return true; }
        }

        /// <summary>
        /// Indicates wether the dialog model has been modified
        /// by the command execution or not.
        /// </summary>
        public bool ModelChanged
        {
            get{ return _modelChanged; }
        }
    }
    #endregion

    #region MOVE action
    /// <summary>
    /// Renames the dialog keys of a widget whose container changed, from its old full path to its
    /// new one. The widget itself is not touched here.
    /// </summary>
    internal class DLGMoveAction : VSDICommand
    {
        private DLGDialogModel _dialogModel;
        private string _widgetName;
        private string _oldContainer;
        private string _newContainer;
        private bool _modelChanged;

        /// <summary>
        /// Constructor of the DLGMoveAction class.
        /// </summary>
        /// <param name="iDialogModel">The dialog model</param>
        /// <param name="iWidgetName">The widget name</param>
        /// <param name="iOldContainer">The old container</param>
        /// <param name="iNewContainer">The new container</param>
        public DLGMoveAction(DLGDialogModel iDialogModel, string iWidgetName, string iOldContainer, string iNewContainer)
        {
            _dialogModel = iDialogModel;
            _widgetName = iWidgetName;
            _oldContainer = iOldContainer;
            _newContainer = iNewContainer;
            _modelChanged = false;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        public void Do()
        {
            DLGResourceController controller = _dialogModel.ResourceController;
            // The resource check comes first, so without resource handling no name is looked up,
            // nothing throws and ModelChanged stays false.
            if (null == controller || !controller.HandleResources)
                return;

            // Within one container the key paths do not change, so ModelChanged stays false.
            if (_oldContainer == _newContainer)
            {
                // Do Nothing
                //
                return;
            }

            DLGResourceFile nlsFileModel = controller.NlsFileModel;
            DLGResourceFile rscFileModel = controller.RscFileModel;
            // All three names must resolve. Any miss throws ArgumentException before a key is
            // renamed.
            DLGWidget oldContainerWidget = _dialogModel.DesignModel.FindWidget(_oldContainer);
            if (null == oldContainerWidget)
                throw new ArgumentException();
            DLGWidget newContainerWidget = _dialogModel.DesignModel.FindWidget(_newContainer);
            if (null == newContainerWidget)
                throw new ArgumentException();
            DLGWidget movedWidget = _dialogModel.DesignModel.FindWidget(_widgetName);
            if (null == movedWidget)
                throw new ArgumentException();

            // Full path is the container path, then a dot, then the widget name. For example
            // "Frame1" and "Button2" give "Frame1.Button2", and an empty container path gives just
            // "Button2".
            string oldFullPath = DLGResourceController.GetWidgetPath(oldContainerWidget);
            if (oldFullPath != "") { oldFullPath += "."; }
            oldFullPath += _widgetName;

            string newFullPath = DLGResourceController.GetWidgetPath(newContainerWidget);
            if (newFullPath != "") { newFullPath += "."; }
            newFullPath += _widgetName;
            DLGResourceTools.UpdateDialogKeyNames(nlsFileModel, rscFileModel, movedWidget, oldFullPath, newFullPath);
            // Set only after the keys are updated, so an exception from UpdateDialogKeyNames
            // leaves it false.
            _modelChanged = true;
        }

        /// <summary>
        /// Cancel the command.
        /// </summary>
        public void Undo()
        {
        }

        /// <summary>
        /// Redo the command.
        /// </summary>
        public void Redo()
        {
        }

        /// <summary>
        /// Indicates whether the operation can be undone
        /// </summary>
        public bool Undoable
        {
            get { return true; }
        }

        /// <summary>
        /// Indicates wether the dialog model has been modified
        /// by the command execution or not.
        /// </summary>
        public bool ModelChanged
        {
            get{ return _modelChanged; }
        }
    }
    #endregion
}
