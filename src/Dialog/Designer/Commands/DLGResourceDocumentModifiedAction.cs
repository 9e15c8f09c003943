using System;
using com.quavanex.alsavel.codegen.Infra.Interfaces;
using com.quavanex.alsavel.codegen.Dialog.Interfaces;
using com.quavanex.alsavel.codegen.Dialog.Model;

namespace com.quavanex.alsavel.codegen.Dialog.Designer.Commands
{
	/* Resource document changed command */
	internal class DLGResourceDocumentModifiedAction: VSDICommand
	{
		private DLGDesignController _designController;
		/// <summary>
		/// Stays false until Do runs, and then holds what the reload reported.
		/// </summary>
		private bool _modelChanged;

		public DLGResourceDocumentModifiedAction(DLGDesignController iDesignController)
		{
			_designController = iDesignController;
			_modelChanged = false;
		}
		public void Do() 
		{
			// this is called when something changed in the Resource Files that we are tracking
			// we just need to trigger a reload and update of our model structure and the designer itself.
			_modelChanged = _designController.DialogModel.ResourceFilesController.ReloadModel();
			// Refresh runs even when the reload reports no model change.
			_designController.Refresh();
		}

		public void Undo() 
		{	
			throw new System.InvalidOperationException("This operation can not be undone");
		}

		public void Redo()
		{
			throw new System.InvalidOperationException("This operation can not be redone");
		}

		/// <summary>
		/// Always false, so ExecuteCommand clears the history and Undo/Redo are never expected to
		/// run.
		/// </summary>
		public bool Undoable
		{
			get
			{
				return false;
			}
		}
		public bool ModelChanged 
		{
			get { return _modelChanged; }
		}
	}
}
