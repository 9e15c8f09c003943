using System;
using System.IO;
using com.quavanex.alsavel.codegen.Infra.Interfaces;
using com.quavanex.alsavel.codegen.Dialog.Interfaces;
using com.quavanex.alsavel.codegen.Dialog.Model;

namespace com.quavanex.alsavel.codegen.Dialog.Designer.Commands
{
	/* Property changed command */
	internal class DLGPropertyChangedAction: VSDICommand
	{
		/// <summary>
		/// Command that writes one property value into the model, then refreshes the designer views
		/// and, when resources are handled, the Nls and Rsc keys.
		/// </summary>
		private DLGDesignController _designController;
		private DLGDialogModel _dialogModel;
		private string _widgetName;
		private string _propertyName;
		private object _oldValue;
		private object _newValue;

		private bool _modelChanged;

		/// <summary>
		/// The dialog model is taken from the controller once, here, so the command keeps acting on
		/// that model instance.
		/// </summary>
		public DLGPropertyChangedAction(DLGDesignController iDesignController, string iWidgetName, string iPropertyName, object iOldValue, object iNewValue)
		{
			_designController = iDesignController;
			_dialogModel = iDesignController.DialogModel;

			_widgetName = iWidgetName;
			_propertyName = iPropertyName;
			_oldValue = iOldValue;
			_newValue = iNewValue;
			_modelChanged = false;
		}
		public void Do() 
		{
			// we need to apply the change to the model, refresh the designer, refresh the properties and refresh the explorer
			DLGWidget widget = _dialogModel.DesignModel.FindWidget(_widgetName);
			// The widget is looked up by name. If it is missing, nothing is changed and
			// ModelChanged stays false.
			if (widget == null)
				throw new ArgumentException();

			// modify model
			widget.UpdateModelValue(_propertyName, _newValue);

			// Only a rename refreshes the properties window here.
			if (_propertyName == "Name")
			{
				_designController.RefreshPropertiesWindow();
			}

			_designController.OnModelPropertyChanged();
			DLGResourceController resourceController = _dialogModel.ResourceController;
			if (resourceController != null && resourceController.HandleResources)
			{
				// we are using resources and the property changed may have side effects in Nls and Rsc files, so update them too
				UpdateResources(widget);
			}
			// This is set only after every step above has completed. An exception on the way
			// leaves ModelChanged false.
			_modelChanged = true;
		}

		/* update the resources logic after the property changed */
		private void UpdateResources(DLGWidget widget)
		{
			DLGResourceController controller = _dialogModel.ResourceController;
			string path = DLGResourceController.GetWidgetPath(widget);
			DLGResourceFile nlsModel = controller.NlsFileModel;
			DLGResourceFile rscModel = controller.RscFileModel;

			if (_propertyName == "Name")
			{
				// we may need to change the names of the Label and Tooltip values in the Nls File
				// however we expect the change in name to be only one change, in the widget that is being renamed
				// the rest of the widgets below will change automatically in the UI and we don't have to explicitly change keys
				// because the rest of the widgets will not be changing their own Name property, and we are always updating
				// resources keys based on the Name property of a Widget.
				
				string oldPath, newPath;
				// The outermost widget gives two equal empty paths, so renaming it never renames
				// any keys.
				if (widget.ParentContainer == null)
				{
					// outtermost widget
					oldPath = "";
					newPath = "";
				}
				else
				{
					string parentPath = DLGResourceController.GetWidgetPath(widget.ParentContainer);
					if (parentPath != "")
					{
						parentPath += ".";
					}

					// For example, with parent path "Frame1", renaming "A" to "B" moves the keys
					// from "Frame1.A" to "Frame1.B". With an empty parent path it moves them from
					// "A" to "B".
					oldPath = parentPath + _oldValue;
					newPath = parentPath + _newValue;
				}
				if (oldPath != newPath)
				{
					// it will actually change, update
					DLGResourceTools.UpdateDialogKeyNames(nlsModel, rscModel, widget, oldPath, newPath);
				}
			}
			else if (DLGResourcePersistence.IsNlsProperties(_propertyName))
			{
				string itemname = DLGResourcePersistence.NlsPropertyToResource(_propertyName);
				// The key is the widget path, a dot, then the item name. For example, "Frame1.OK"
				// and item N give "Frame1.OK.N". An empty path gives just N.
				string key = path;
				if (path != "")
					key += ".";
				key += itemname;
				DLGResourceKey item = nlsModel.GetResourceItemWithKey(key);
				// _newValue must be a string here, or the cast throws. An empty string means the
				// key should not exist.
				String value = (string)_newValue;

				// Only a non-empty value creates a key. Clearing a value that has no key does
				// nothing.
				if (item == null)
				{
					// item is missing
					if (value != "")
					{
						// create it
						item = new DLGResourceDialogValue(key);
						item.Value = value;
						nlsModel.AddItem((DLGResourceItem)item);
					}
				}
				else
				{
					// item is present
					if (value != "")
					{
						// update it
						item.Value = value;						
					}
					else
					{
						// remove it
						nlsModel.RemoveItem((DLGResourceItem)item);
					}
				}
			}
			else if (DLGResourcePersistence.IsRscProperties(_propertyName))
			{
				// handle key in Rsc
				string itemname = DLGResourcePersistence.RscPropertyToResource(_propertyName);
				// Same key scheme and create/update/remove rules as the Nls branch, applied to the
				// Rsc model.
				string key = path;
				if (path != "")
					key += ".";
				key += itemname;
				DLGResourceKey item = rscModel.GetResourceItemWithKey(key);
				String value = (string)_newValue;

				if (item == null)
				{
					// item is missing
					if (value != "")
					{
						// create it
						item = new DLGResourceDialogValue(key);
						item.Value = value;
						rscModel.AddItem((DLGResourceItem)item);
					}
				}
				else
				{
					// item is present
					if (value != "")
					{
						// update it
						item.Value = value;						
					}
					else
					{
						// remove it
						rscModel.RemoveItem((DLGResourceItem)item);
					}
				}
			}
		}

		public void Undo() 
		{
		}

		public void Redo()
		{
		}

		public bool Undoable
		{
			get
			{
				// we want to allow undoing this change not only in the designer, but also in the Text Editor
				return true;
			}
		}
		/// <summary>
		/// True only once Do has run to the end.
		/// </summary>
		public bool ModelChanged 
		{
			get { return _modelChanged; }
		}
	}
}
