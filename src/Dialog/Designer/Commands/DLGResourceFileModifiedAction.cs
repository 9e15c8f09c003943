using System;
using com.quavanex.alsavel.codegen.Infra.Interfaces;
using com.quavanex.alsavel.codegen.Dialog.Interfaces;
using com.quavanex.alsavel.codegen.Dialog.Model;

namespace com.quavanex.alsavel.codegen.Dialog.Designer.Commands
{
	/* Resource file changed command */
	internal class DLGResourceFileModifiedAction: VSDICommand
	{
		private DLGDesignController _designController;
		private DLGResourceFileType _resourceFileType;
		private bool _modelChanged;

		public DLGResourceFileModifiedAction(DLGDesignController iDesignController, DLGResourceFileType iResourceFileType)
		{
			_designController = iDesignController;
			_resourceFileType = iResourceFileType;
			_modelChanged = false;
		}
		public void Do() 
		{
			// this is called when something changed in the resource file that we are tracking
			// we just need to trigger a reload and update of our model structure and the designer itself.
			if (_resourceFileType == DLGResourceFileType.Nls)
				_modelChanged = _designController.DialogModel.ResourceFilesController.ReloadNlsFileFromDisk();
			else
				_modelChanged = _designController.DialogModel.ResourceFilesController.ReloadRscFileFromDisk();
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
		/// Always false, so ExecuteCommand clears the history after Do instead of keeping this
		/// command for undo.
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
