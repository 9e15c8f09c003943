using System;
using com.quavanex.alsavel.codegen.Infra.Interfaces;
using com.quavanex.alsavel.codegen.Dialog.Model;
using com.quavanex.alsavel.codegen.Dialog.Commands;
using com.quavanex.alsavel.codegen.Dialog.Designer;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
	/// <summary>
	/// Description of DLGCallbackRenameAction.
	/// </summary>
	internal class DLGCallbackRenameAction : VSDICommand
	{
		/// <summary>
		/// Command that renames a callback function in the dialog model and then refreshes the
		/// designer.
		/// </summary>
		private DLGCallbackDesignController _callbackDesign;
		private DLGDialogModel _dialogModel;
		
		private string _callbackFunction;
		private string _newName;
		
		private Boolean _modelChanged;
		
		/// <summary>
		/// Constructor
		/// </summary>
		public DLGCallbackRenameAction(DLGCallbackDesignController iCallbackDesign,
		                                string iCallbackFunction,
		                                string iNewName)
		{
			_callbackDesign = iCallbackDesign;
			// The model is read from the controller once, here, so Do works on the model the
			// controller held when the command was built.
			_dialogModel = _callbackDesign.DialogModel;
			_callbackFunction = iCallbackFunction;
			_newName = iNewName;
			
			_modelChanged = false;
		}
		
		public void Do()
		{
			// Rename the callback
			_dialogModel.CallbackController.RenameCallbackFunction(_callbackFunction, _newName);

			// Update the designer from model
			_callbackDesign.OnCallbackChanged();
			
			// Set only after the rename and the designer refresh both returned; if either throws
			// it stays false.
			_modelChanged = true; // code change for our purpose
		}
		
		public void Undo()
		{
			// Rollback not supported anyway
		}
		
		public void Redo()
		{
			// Rollback not supported anyway
		}
		
		public Boolean Undoable
		{
			get { return true; }
		}
		
		public Boolean ModelChanged
		{
			get { return _modelChanged; }
		}
	}
}
