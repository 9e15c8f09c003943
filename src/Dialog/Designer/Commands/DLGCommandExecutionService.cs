/*
 * Turns a designer event, given as a DLGCommandType with its argument object, into a VSDICommand
 * action and runs it through the model updater service. ExecuteCommand picks the action in a
 * switch. The helper for each command type downcasts the arguments to the subclass that type
 * carries. The controllers and the dialog model are read through the general controller on every
 * use instead of being cached. After the action runs, a command that is not undoable clears the
 * editor's undo and redo history.
 */
using System;
using com.quavanex.alsavel.codegen.Dialog.Model;
using com.quavanex.alsavel.codegen.Dialog.Interfaces;
using com.quavanex.alsavel.codegen.Infra.Interfaces;

namespace com.quavanex.alsavel.codegen.Dialog.Designer.Commands
{
	internal class DLGCommandExecutionService : DLGICommandExecutionService
	{
		private VSDIEngineServiceProvider _serviceProvider;
		private DLGIModelUpdater _modelUpdater;
		private DLGGeneralDesignController _generalController;

		// this maintains direct access to references we need
		private DLGDialogModel DialogModel
		{
			get { return _generalController.DesignController.DialogModel; }
		}

		private DLGDesignController DesignController
		{
			get { return _generalController.DesignController; }
		}

		private DLGCallbackDesignController CallbacksController
		{
			get { return _generalController.CallbacksController; }
		}

		public DLGCommandExecutionService(VSDIEngineServiceProvider iServiceProvider, DLGGeneralDesignController iGeneralController)
		{
			_serviceProvider = iServiceProvider;
			// The model updater is resolved once here, while the editor controller used for
			// clearing history is looked up again for each command that needs it.
			_modelUpdater = (DLGIModelUpdater)_serviceProvider.GetVSDService(typeof(DLGIModelUpdater));
			_generalController = iGeneralController;
		}

		private VSDICommand CallbackFunctionDeletedCmd(DLGCommandExecutionArgs iArguments)
		{
			// The arguments must be a DLGCallbackFunctionOpArgs, and any other subclass makes this
			// cast throw InvalidCastException.
			DLGCallbackFunctionOpArgs args = (DLGCallbackFunctionOpArgs)iArguments;
			return new DLGCallbackDeleteAction(CallbacksController, args.CallbackFunction);
		}

		private VSDICommand CallbackFunctionRenamedCmd(DLGCommandExecutionArgs iArguments)
		{
			DLGCallbackFunctionOpArgs args = (DLGCallbackFunctionOpArgs)iArguments;
			return new DLGCallbackRenameAction(CallbacksController, args.CallbackFunction, args.NewName);
		}

		private VSDICommand UserChangedCallbackValueCmd(DLGCommandExecutionArgs iArguments)
		{
			DLGUserChangedPropertyArgs args = (DLGUserChangedPropertyArgs)iArguments;
			// Unlike the property case below, callback values are cast to string, so a non-string
			// old or new value throws here.
			return new DLGCallbackChangedAction(CallbacksController, DialogModel, args.WidgetName, args.PropertyName, (string)args.OldValue, (string)args.NewValue);
		}

		private VSDICommand UserChangedPropertyValueCmd(DLGCommandExecutionArgs iArguments)
		{
			DLGUserChangedPropertyArgs args = (DLGUserChangedPropertyArgs)iArguments;
			return new DLGPropertyChangedAction(DesignController, args.WidgetName, args.PropertyName, args.OldValue, args.NewValue);
		}

		public void ExecuteCommand(DLGCommandType iCommandType, DLGCommandExecutionArgs iArguments)
		{
			VSDICommand cmd = null;
			switch (iCommandType)
			{
				case DLGCommandType.CallbackFunctionDeletedCmd:
					cmd = CallbackFunctionDeletedCmd(iArguments);
					break;

				case DLGCommandType.CallbackFunctionRenamedCmd:
					cmd = CallbackFunctionRenamedCmd(iArguments);
					break;

				case DLGCommandType.NlsFileChanged:
					cmd = new DLGResourceFileModifiedAction(DesignController, DLGResourceFileType.Nls);
					break;

				case DLGCommandType.RscFileChanged:
					cmd = new DLGResourceFileModifiedAction(DesignController, DLGResourceFileType.Rsc);
					break;

				case DLGCommandType.ResourceDocumentChanged:
					cmd = new DLGResourceDocumentModifiedAction(DesignController);
					break;

				case DLGCommandType.UserChangedCallbackValueCmd:
					cmd = UserChangedCallbackValueCmd(iArguments);
					break;

				case DLGCommandType.UserChangedPropertyValueCmd:
					cmd = UserChangedPropertyValueCmd(iArguments);
					break;

				default:
					// Any command type without a case is rejected before any action is created or
					// performed.
					throw new ArgumentException();
			}

			_modelUpdater.PerformAction(cmd);
			// The resource file and resource document actions report Undoable as false, so after
			// such a reload the undo and redo stacks are discarded; property changes keep them.
			if (!cmd.Undoable)
			{
				VSDIEngineEditorController engineEditorController = (VSDIEngineEditorController)_serviceProvider.GetVSDService(typeof(VSDIEngineEditorController));
				engineEditorController.DiscardUndoRedo();
			}
		}

	} // end of class DLGCommandExecutionService
} // end of namespace com.quavanex.alsavel.codegen.Dialog.Designer.Commands
