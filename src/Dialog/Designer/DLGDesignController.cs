/*
 * Hosts an interactive dialog designer: a drawing surface inside a scrolling panel, with mouse and
 * drag-and-drop events routed to whichever design command is active, and a selection list shared
 * with a properties window. A selection command is the default. Toolbox picks, drops and pastes
 * swap in a creation command, and a Done result from a mouse step hands control back to the
 * selection command. Model edits are bracketed by BeginUpdate with EndUpdate or CancelUpdate, and
 * Refresh reruns the layout visitor before invalidating the surface so painting sees current
 * positions. The context menu is rebuilt on each right click and may open only after that rebuild,
 * while copy and paste move a widget through the system clipboard as a string under a private
 * format.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;

using com.quavanex.alsavel.codegen.Infra.Interfaces;
using com.quavanex.alsavel.codegen.Infra.Tools;

using com.quavanex.alsavel.codegen.Dialog.Model;
using com.quavanex.alsavel.codegen.Dialog.Model.Persistence;
using com.quavanex.alsavel.codegen.Dialog.Interfaces;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
	/// <summary>
	/// Implements the design, properties, toolbox and command extension interfaces itself, so
	/// GetPropertiesUser, GetToolboxUser and GetCommandUser all return this same instance.
	/// </summary>
	internal class DLGDesignController : VSDIExtensionDesignController, VSDIExtensionController, VSDIExtensionPropertiesUser, VSDIExtensionToolboxUser, VSDIExtensionCommandUser
	{
		#region Members

		/// <summary>
		/// Visible size of the container panel, updated on each panel resize; Paint never lets the
		/// drawing surface become smaller than this, so the surface always covers the visible area.
		/// </summary>
		private Size          _minimalSize;
		
		/// <summary>
		/// Taken from the service provider; its runtime type name sets EmbeddedIDDModel in the
		/// constructor, and it opens the code views from the context menu.
		/// </summary>
		private VSDIEngineEditorController _editorController = null;

		/// <summary>
		/// Receives the exceptions caught by the event handlers below, so failures are reported
		/// instead of propagating into the WinForms message loop.
		/// </summary>
		private VSDIMessaging _failureHandler = null;

		private VSDIEngineServiceProvider _serviceProvider = null;

		// delegate for context menu events
    	private DLGIContextMenuEvents _contextMenuEvents = null;
		
		/// <summary>
		/// Properties window receiver, null until SetChangeSelectionRcv stores it; most uses check
		/// for null before notifying.
		/// </summary>
		private VSDIEnginePropertiesController _selectionChangeNotifier = null;

		/// <summary>
		/// Set through SetToolboxController; its selection is cleared whenever control returns to
		/// the selection command after a creation ends.
		/// </summary>
		private VSDIEngineToolboxChange _toolboxController = null;

		/// <summary>
		/// Primary selected widget; after the setter runs it is also the only entry of
		/// _selectedWidgetsList.
		/// </summary>
		private DLGWidget _selectedWidget = null;

		/// <summary>
		/// All selected widgets; the constructor hands this same list object to
		/// _selectProperties.SelectedObjects, so every change is visible to the properties payload
		/// without copying.
		/// </summary>
		private List<DLGWidget> _selectedWidgetsList = null;

		/// <summary>
		/// Payload sent to the properties window: the selected list and the design model's list of
		/// selectable widgets.
		/// </summary>
		private VSDSelectedObjects _selectProperties = null;

		/// <summary>
		/// Receives every mouse and drag event; after construction it is either _selectionCommand
		/// or a DLGCreationCommand.
		/// </summary>
		private DLGIDesignCommand _activeCommand = null;

		/// <summary>
		/// Created once in the constructor and restored after each creation finishes, is cancelled,
		/// or fails to start.
		/// </summary>
		private DLGSelectionCommand _selectionCommand = null;

		private DLGDialogModel _dialogModel = null;

		private DLGDesignModel _designModel = null;

		/// <summary>
		/// Rebuilt for the selected widget whenever the selection or the layout changes, and null
		/// when nothing is selected.
		/// </summary>
		private DLGGridWidgetSelector _widgetController = null;

		/// <summary>
		/// Set by the Anchors menu item and cleared on every assignment to SelectedWidget.
		/// </summary>
		private DLGAnchorController _anchorController = null;

		/// <summary>
		/// Gate for the context menu Opening event: set false on each right mouse down and true
		/// only after OnBeforeContextMenu has rebuilt the items, so a right click that merely
		/// cancels a command shows no menu.
		/// </summary>
		private bool _canOpenContextMenu = false;

		/// <summary>
		/// Raises the mouse, drag, paint and Delete/Cancel/Copy/Paste events handled by this
		/// controller.
		/// </summary>
		private DLGDrawingSurface _drawingSurface = null;

		/// <summary>
		/// Control returned by GetDesignView; it fills its host and scrolls the drawing surface,
		/// which Paint may size larger than the panel.
		/// </summary>
		private Panel _containerPanel = null;

		// Commands
		private DLGDrawVisitor _drawCommand = null;
		/// <summary>
		/// Recomputes widget positions; UpdateLayout runs it before each redraw requested through
		/// Refresh.
		/// </summary>
		private DLGUpdateLayoutVisitor _layoutCommand = null;

		/// <summary>
		/// Holds the selected grid container, row and column used by the grid context menu items.
		/// </summary>
		private DLGLayoutController _layoutController = null;

		/// <summary>
		/// One shared menu whose items are cleared and re-added on each right click; the item
		/// objects themselves are created once in InitContextMenu.
		/// </summary>
		private ContextMenuStrip _contextMenu = null;
		private ToolStripMenuItem _copyItem = null;
		private ToolStripMenuItem _pasteItem = null;
		private ToolStripMenuItem _deleteItem = null;
		/// <summary>
		/// Both code items exist only when the configuration enables code generation; null
		/// otherwise, which keeps them out of the menu.
		/// </summary>
		private ToolStripMenuItem _codeImplementItem = null;
		private ToolStripMenuItem _codeHeaderItem = null;

		/// <summary>
		/// Added to the menu only for a single deletable widget that has a grid layout constraint.
		/// </summary>
		private ToolStripMenuItem _anchorsItem = null;

		/// <summary>
		/// Grid items are added only when the right click hits no widget while a grid layout
		/// manager is selected.
		/// </summary>
		private ToolStripMenuItem _columnResizableItem = null;
		private ToolStripMenuItem _columnDeleteGridItem = null;
		private ToolStripMenuItem _columnSplitGridItem = null;
		private ToolStripMenuItem _columnInsertGridItem = null;
		private ToolStripMenuItem _columnMergeGridItem = null;

		/// <summary>
		/// Null unless the configuration enables simulation; when present it appends its own items
		/// to the context menu.
		/// </summary>
		private DLGSimulationController _simulationController = null;

		/// <summary>
		/// Menu container currently shown open for the selection; it is closed before a new
		/// selection opens another one.
		/// </summary>
		private DLGMenuContainer _selectedMenu = null;

		/// <summary>
		/// Name of the registered clipboard format shared by Copy, Paste and CanPaste.
		/// </summary>
		private string _clipboardFormat = null;

		/// <summary>
		/// While true, OnModelPropertyChanged does not call Refresh.
		/// </summary>
		private bool _inCommand = false;
		// Properties
		internal bool InCommand
		{
			get { return _inCommand; }
			set { _inCommand = value; }
		}
		
		/// <summary>
		/// Assigning a widget replaces any multiple selection with that single widget, or clears it
		/// on null.
		/// </summary>
		public DLGWidget SelectedWidget
		{
			get
			{
				return _selectedWidget;
			}
			set
			{
				// The anchor editor is dropped on every assignment, even when the test below skips
				// the rest.
				_anchorController = null;

				// Work is skipped only when the same widget is assigned again while at most one
				// widget is selected and it is not a CATDlgTabContainer. Example: with A and B
				// selected and A primary, assigning A again still runs and collapses the selection
				// to A alone.
				if ((value != _selectedWidget) || (_selectedWidgetsList.Count>1)||(_selectedWidget!=null && _selectedWidget.WidgetType.Equals("CATDlgTabContainer")))
				{
					_selectedWidget = value;

					if (_selectedWidget == null)
					{
						_widgetController = null;
					}
					else
					{
						_widgetController = new DLGGridWidgetSelector (_selectedWidget);
					}

					// The list is rebuilt from scratch, so after this block it holds zero or one
					// widget.
					_selectedWidgetsList.Clear();

					if (_selectedWidget!=null)
						_selectedWidgetsList.Add(_selectedWidget);

					UpdateSelectableList ();

					// Any open menu container is closed first, then reopened if the new widget is
					// a menu container or a direct child of one.
					if (_selectedMenu != null)
					{
						_selectedMenu.IsDown = false;
						_selectedMenu = null;
					}

					if (_selectedWidget != null)
					{
						if (_selectedWidget.IsMenuContainer)
						{
							_selectedMenu = (DLGMenuContainer)_selectedWidget;
							_selectedMenu.IsDown = true;
						}
						else
						{
							DLGContainer parent = _selectedWidget.ParentContainer;

							if (parent != null && parent.IsMenuContainer)
							{
								_selectedMenu = (DLGMenuContainer)parent;
								_selectedMenu.IsDown = true;
							}
						}
					}
					// Layout controller update and redraw come last so they see the final
					// selection list.
					_layoutController.UpdateSelection();
					
					Refresh ();
				}
			}
		}

		public bool CtrlKeyDown
		{
			get
			{
				return _drawingSurface.CtrlKeyDown;
			}
		}

		/// <summary>
		/// When the model handles resources, design edits are allowed only while the resource files
		/// are not locked; without a resource controller, or when it does not handle resources,
		/// edits are always allowed.
		/// </summary>
		public bool DesignAllowed
		{
			get
			{
				if( _dialogModel.ResourceController != null && _dialogModel.ResourceController.HandleResources )
				{
					// handle resources -> checks if they are locked				
					return !_dialogModel.ResourceFilesController.ResourcesLocked;
				}
				// otherwise allowed
				return true;
			}
		}
		
		public List<DLGWidget> SelectedWidgetsList 
		{
			get { return _selectedWidgetsList; }
		}

		public bool HasMultipleSelection
		{
			get { return _selectedWidgetsList.Count>1;}
		}

		public DLGDrawingSurface DrawingSurface
		{
			get { return _drawingSurface; }
		}

		public DLGWidget RootWidget
		{
			get { return _designModel.RootWidget; }
		}

		public DLGDesignModel DesignModel
		{
			get { return _designModel; }
		}

		public DLGDialogModel DialogModel
		{
			get { return _dialogModel; }
		}

		/// <summary>
		/// Temporary edition data kept by the design model.
		/// </summary>
		public DLGWidgetEditionData DesignerData
		{
			get {return _designModel.TempWidgetData; }
		}

		public DLGGridWidgetSelector WidgetGridController
		{
			get { return _widgetController; }
		}

		public DLGAnchorController AnchorController
		{
			get { return _anchorController; }
			set { _anchorController = value; }
		}


		/// <summary>
		/// Returns null while there is no layout controller instead of throwing.
		/// </summary>
		public DLGGridLayoutManager SelectedLayoutManager 
		{
			get 
			{
				if(_layoutController == null)
				    return null;
				else
				    return _layoutController.SelectedLayoutManager;
			}
		}

		public DLGLayoutController LayoutController 
		{
			get { return _layoutController;	}
		}

		#endregion
		
		#region Construction and Destruction

		/// <summary>
		/// Order matters: the surface and panel exist before the layout controller and context menu
		/// are created, and the selection list is created last, so SelectedWidget must not be
		/// assigned earlier in construction because its setter reads that list.
		/// </summary>
		public DLGDesignController(VSDIEngineServiceProvider iServiceProvider, DLGDialogModel iDialogModel)
		{
			_selectedMenu = null;

			_serviceProvider = iServiceProvider;
			// Looks up the editor, messaging and optional context-menu services; the context-menu
			// service is read with as, so it may be null.
			if (iServiceProvider != null)
			{
				_editorController = (VSDIEngineEditorController)iServiceProvider.GetVSDService(typeof(VSDIEngineEditorController));
				_failureHandler = (VSDIMessaging)iServiceProvider.GetVSDService(typeof(VSDIMessaging));
				_contextMenuEvents = iServiceProvider.GetVSDService (typeof (DLGIContextMenuEvents)) as DLGIContextMenuEvents;
			}

			// The concrete editor type name selects the flag: the Infra editor marks the model as
			// not embedded, the DialogDesignerEditor one as embedded, and any other type leaves
			// the flag unchanged.
			if (_editorController.GetType().FullName.Equals("com.quavanex.alsavel.codegen.Infra.VSDEditorController"))
				iDialogModel.EmbeddedIDDModel = false;
			else if (_editorController.GetType().FullName.Equals("DialogDesignerEditor.DLGEditorController"))
				iDialogModel.EmbeddedIDDModel = true;

			_dialogModel = iDialogModel;
			_designModel = iDialogModel.DesignModel;
			// Registers the root widget in the design model's widget list; InitializeWidgets
			// performs the same call again on Load.
			if(_designModel.RootWidget != null)
			{
				_designModel.AddWidget(_designModel.RootWidget);
			}

			_drawingSurface = new DLGDrawingSurface();
			_drawingSurface.AllowDrop = true;
			// Mouse input comes from the surface's VSD mouse events; its Delete, Cancel, Copy and
			// Paste events call the command methods of this class directly.
			_drawingSurface.Paint += new PaintEventHandler(drawingPane_Paint);
			_drawingSurface.VSDMouseMove += new MouseEventHandler(drawingPane_MouseMove);
			_drawingSurface.VSDMouseDown += new MouseEventHandler(drawingPane_MouseDown);
			_drawingSurface.VSDMouseUp += new MouseEventHandler(drawingPane_MouseUp);
			_drawingSurface.DragEnter += new DragEventHandler(_drawingSurface_DragEnter);
			_drawingSurface.DragOver += new DragEventHandler(_drawingSurface_DragOver);
			_drawingSurface.DragLeave += new EventHandler(_drawingSurface_DragLeave);
			_drawingSurface.DragDrop += new DragEventHandler(_drawingSurface_DragDrop);
			_drawingSurface.Delete += new DLGEmptyHandler(Delete);
			_drawingSurface.Cancel += new DLGEmptyHandler(Cancel);
			_drawingSurface.Copy += new DLGEmptyHandler(Copy);
			_drawingSurface.Paste += new DLGEmptyHandler(Paste);

			// The tiled background is applied only when the resource image is found.
			Bitmap background = VSDGlobalResourceHandler.GetImage("AlsaVelIDDBackground.png");
			if (background != null)
			{
				_drawingSurface.BackgroundImage = background;
				_drawingSurface.BackgroundImageLayout = ImageLayout.Tile;
			}

			// Draw Command
			_drawCommand = new DLGDrawVisitor();
			
			// Panel = Drawing Surface + ScrollBars
			_containerPanel = new Panel();
			_containerPanel.Dock = DockStyle.Fill;
			_containerPanel.Controls.Add(_drawingSurface);
			_containerPanel.AutoScroll = true;
			_containerPanel.SizeChanged += new EventHandler(_containerPanel_SizeChanged);
          
			// Layout Update Command
			_layoutCommand = new DLGUpdateLayoutVisitor (_designModel);
			// The layout controller receives this controller and must exist before any selection
			// change, since the SelectedWidget setter calls UpdateSelection on it.
			_layoutController = new DLGLayoutController(this);
			
			// Create the context menu.
			_contextMenu = new ContextMenuStrip();
			// InitContextMenu reads _serviceProvider, which is assigned above.
			InitContextMenu(_contextMenu);
			_drawingSurface.ContextMenuStrip = _contextMenu;

			_minimalSize = new Size();

			_selectProperties = new VSDSelectedObjects();

			_selectionChangeNotifier = null;

			// Selection Command
			_selectionCommand = new DLGSelectionCommand(this);
			// The designer starts in selection mode.
			_activeCommand = _selectionCommand;
		  
			_drawingSurface.Cursor = Cursors.Default;
			_selectedWidgetsList = new List<DLGWidget>();
			
			// Both collections are handed over by reference, so later selection and model changes
			// reach the properties payload without reassignment.
			_selectProperties.SelectedObjects = _selectedWidgetsList;
			_selectProperties.SelectableObjects = _designModel.WidgetsList;

			// DataFormats.GetFormat registers the format name if it is new; only the name is kept
			// for the clipboard calls.
			_clipboardFormat = DataFormats.GetFormat ("AlsaVelCodeGen").Name;
		}
		#endregion

		#region event handlers
		private void _containerPanel_KeyDown(object sender, KeyEventArgs e)
		{
		}

		/// <summary>
		/// A drag carrying a VSDDataObject switches to creating a widget of its type. If the object
		/// cannot be read back, the type of an already active creation command is reused; otherwise
		/// the handler returns without setting an effect, so the drop is refused.
		/// </summary>
		private void _drawingSurface_DragEnter (object sender, DragEventArgs e)
		{
			try
			{
				if (e.Data.GetDataPresent(typeof(VSDDataObject)))
				{
					VSDDataObject dataObject = e.Data.GetData(typeof(VSDDataObject)) as VSDDataObject;

					string widgetType = null;

					if (dataObject != null)
						widgetType = dataObject.Data;
					else
					{
						if (_activeCommand == null)
							return;
						else if (_activeCommand is DLGCreationCommand)
						{
							DLGCreationCommand cmd = (DLGCreationCommand)_activeCommand;
							widgetType = cmd.WidgetType;
						}
						else
							return;
					}
					
					// The current command is cancelled before a new creation command replaces it.
					if (_activeCommand != null)
						_activeCommand.Cancel();

					_drawingSurface.Focus();
					
					DLGCreationCommand createCommand = null;

					try
					{
						// A NotSupportedException means the type cannot be created; its message is
						// shown and the handler returns without setting a drop effect.
						createCommand = new DLGCreationCommand (this, widgetType);
					}
					catch (NotSupportedException ex)
					{
						VSDMessaging.ShowMessage(ex.Message);
						return;
					}

					if (createCommand == null)
					{
						_activeCommand = _selectionCommand;
						return;
					}
					
					_activeCommand = createCommand;

					// The Copy effect is what lets the surface accept the drop.
					e.Effect = DragDropEffects.Copy;
				}
			}
			catch (Exception ex)
			{
				_failureHandler.ThrowFailure (ex);
			}
		}

		/// <summary>
		/// Leaving the surface mid-drag abandons the pending creation; the exact type comparison
		/// does not match subclasses of DLGCreationCommand.
		/// </summary>
		private void _drawingSurface_DragLeave (object sender, EventArgs e)
		{
			try
			{
				if (_activeCommand.GetType() == typeof(DLGCreationCommand))
				{
					_activeCommand.Cancel();
					_activeCommand = _selectionCommand;
				}
			}
			catch (Exception ex)
			{
				_failureHandler.ThrowFailure (ex);
			}
		}

		private void _drawingSurface_DragOver (object sender, DragEventArgs e)
		{
			try
			{
				if (_activeCommand.GetType() == typeof(DLGCreationCommand))
				{
					// Drag coordinates are in screen space and are converted to surface client
					// coordinates before being fed to the command as a mouse move.
					Point mousePosition = _drawingSurface.PointToClient (new Point (e.X, e.Y));
						
					_activeCommand.OnMouseMove (mousePosition);
				}
			}
			catch (Exception ex)
			{
				_failureHandler.ThrowFailure (ex);
			}
		}

		/// <summary>
		/// The drop is treated as a mouse up at the drop point, and control returns to the
		/// selection command whatever that returns.
		/// </summary>
		private void _drawingSurface_DragDrop (object sender, DragEventArgs e)
		{
			try
			{
				if (_activeCommand.GetType() == typeof(DLGCreationCommand))
				{
					Point mousePosition = _drawingSurface.PointToClient (new Point (e.X, e.Y));
						
					// A Continue result would leave the creation unfinished, so it is cancelled to
					// make the drop always end the creation.
					if (_activeCommand.OnMouseUp (mousePosition) == CommandResult.Continue)
					{
						// should not happen
						_activeCommand.Cancel();
					}

					_activeCommand = _selectionCommand;

					if (_toolboxController != null) _toolboxController.ClearToolboxSelection();

					_drawingSurface.Focus();
				}
			}
			catch (Exception ex)
			{
				_failureHandler.ThrowFailure (ex);
			}
		}

		private void _containerPanel_SizeChanged(object sender, System.EventArgs e)
		{
			try
			{
				// The visible panel size becomes the minimum surface size; the invalidate that
				// follows lets Paint resize the surface.
				_minimalSize = _containerPanel.Size;
			}
			catch (Exception ex)
			{
				_failureHandler.ThrowFailure(ex);
			}

			_drawingSurface.Invalidate();
		}
		#endregion
		#region Public Interfaces

		/// <summary>
		/// Ignored while a command is running, which avoids a redraw for each property a command
		/// changes.
		/// </summary>
		public void OnModelPropertyChanged ()
		{
			if(!_inCommand)
			{
				Refresh();	
			}
		}

		public void Load ()
		{
			InitializeWidgets();
		}

		/// <summary>
		/// Registers the root widget, pushes the selection payload to the properties window, then
		/// initializes callbacks for the tree starting at the root.
		/// </summary>
		private void InitializeWidgets()
		{
			if(_designModel.RootWidget != null)
			{
				_designModel.AddWidget(_designModel.RootWidget);
			}

			UpdateSelectableList();

			_designModel.CallbackController.InitializeCallbacks(_designModel.RootWidget);
		}

		#region Selection mode

		/// <summary>
		/// Cancels the running command and falls back to selection; the toolbox is not touched
		/// here.
		/// </summary>
		private void ToSelectionMode()
		{
			_activeCommand.Cancel();	
			_activeCommand = _selectionCommand;
		}
		#endregion

		#region Creation mode

		/// <summary>
		/// The running command is always cancelled first. When resources are locked an error is
		/// shown and the toolbox pick is undone; otherwise a creation command starts and the
		/// selection is cleared.
		/// </summary>
		private void ToCreationMode(string iSelectedType)
		{
			_activeCommand.Cancel();
			
			if (!DesignAllowed)
			{
				VSDMessaging.ShowNLSErrorMessage("IDDDesignerMsg", "DesignOperationNotAllowed");

				_activeCommand = _selectionCommand;

				_toolboxController.ClearToolboxSelection();
				
				_drawingSurface.Focus();

				return;
			}

			try
			{
				// The command is assigned only after its constructor succeeds; on
				// NotSupportedException selection mode and the toolbox state are restored.
				_activeCommand = new DLGCreationCommand (this, iSelectedType);

				SelectedWidget=null;
			}
			catch (NotSupportedException ex)
			{
				VSDMessaging.ShowMessage(ex.Message);
				_activeCommand = _selectionCommand;

				_toolboxController.ClearToolboxSelection();
			
				_drawingSurface.Focus();
				
				return;
			}
		}

		#endregion

		/// <summary>
		/// A Done result hands control back to the selection command; unlike mouse down and up, the
		/// toolbox selection is not cleared here.
		/// </summary>
		public void MouseMove (Point iPosition)
		{
			if (_activeCommand.OnMouseMove (iPosition) == CommandResult.Done)
			{
				_activeCommand = _selectionCommand;
			}
		}

		/// <summary>
		/// In selection mode with a selected grid container, the grid's resizable state is updated
		/// from the click before the selection command sees it.
		/// </summary>
		public void MouseDown (Point iPosition)
		{
			//update of the grid containers' resizable state
			if (_activeCommand == _selectionCommand)
			{
				if(_layoutController.SelectedContainer != null)
				{
					_layoutController.UpdateGridResizableState (iPosition);
				}
			}

			// SELECTION COMMAND
			if (_activeCommand.OnMouseDown (iPosition) == CommandResult.Done)
			{
				_activeCommand = _selectionCommand;

				if (_toolboxController != null) _toolboxController.ClearToolboxSelection();

				_drawingSurface.Focus();
			}
		}

		/// <summary>
		/// Same hand-back as MouseDown, triggered on button release.
		/// </summary>
		public void MouseUp (Point iPosition)
		{
			if (_activeCommand.OnMouseUp (iPosition) == CommandResult.Done)
			{
				_activeCommand = _selectionCommand;

				if (_toolboxController != null) _toolboxController.ClearToolboxSelection();

				_drawingSurface.Focus();
			}
		}

		/// <summary>
		/// Deletes a widget after all its descendants, depth first, so each child's delete action
		/// runs before its parent's. Returns false for a widget not registered in the design model
		/// or without a parent, which covers the root.
		/// </summary>
		private bool RecursiveDeleteControls (DLGWidget iCurrentRoot)
		{
			if(!_designModel.WidgetsList.Contains(iCurrentRoot))
			{
				return false;
			}

			DLGContainer parent = iCurrentRoot.ParentContainer;

			if(parent != null)
			{
				if(iCurrentRoot.IsContainer)
				{
					DLGContainer container = (DLGContainer)iCurrentRoot;
					// Children are copied into an array because the recursive calls remove them
					// from container.Children, and enumerating that collection while it changes
					// would throw.
					DLGWidget[] children = new DLGWidget[container.Children.Count];
					container.Children.CopyTo(children);
				
					foreach(DLGWidget child in children)
					{
						RecursiveDeleteControls(child);
					}
				}
				
				// The delete action, built from the widget and parent names, runs on the dialog
				// model before the widget is detached from its parent.
				DLGDeleteAction deleteAction = new DLGDeleteAction(_dialogModel, iCurrentRoot.Name, parent.Name);
				deleteAction.Do();

				parent.RemoveChild(iCurrentRoot);

				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Opens a model update that is ended only if at least one widget was deleted, and
		/// cancelled when resources are locked or nothing was deleted. Example: with only the root
		/// selected, RecursiveDeleteControls returns false, the update is cancelled and the
		/// selection stays.
		/// </summary>
		private void DeleteSelectedControls ()
		{
			bool hasBeenDone = false;
			
			_dialogModel.BeginUpdate();
			
			// The lock check applies only when something is selected; with an empty selection the
			// loop does nothing and the update is cancelled below.
			if (_selectedWidgetsList.Count>0 && !DesignAllowed)
			{
				VSDMessaging.ShowNLSErrorMessage("IDDDesignerMsg", "DesignOperationNotAllowed");
				_dialogModel.CancelUpdate();
				return;
			}

			foreach (DLGWidget deleteItem in _selectedWidgetsList)
			{
				if(RecursiveDeleteControls(deleteItem))
					hasBeenDone = true;
			}

			if(hasBeenDone)
			{
				// The selection is cleared after the loop, not inside it, because the loop
				// enumerates _selectedWidgetsList and the setter clears that list.
				SelectedWidget = null;
				Refresh();
				UpdateSelectableList();

				_dialogModel.EndUpdate();
			}
			else
			{
				_dialogModel.CancelUpdate();
			}
		}

		/// <summary>
		/// Only a widget with a parent container can be deleted, so the root never can.
		/// </summary>
		public bool CanBeDeleted (DLGWidget iWidget)
		{
			if(iWidget == null)
				return false;
				
			DLGContainer parent = iWidget.ParentContainer;
			return parent != null;
		}

		/// <summary>
		/// The root and widgets with menu or context-menu behavior cannot be moved.
		/// </summary>
		public bool CanBeMoved (DLGWidget iWidget)
		{
			if (iWidget == null)
				return false;

			if (iWidget.ParentContainer == null)
				return false;

			if (iWidget.Behavior == DLGBehaviorType.Menu || 
				iWidget.Behavior == DLGBehaviorType.ContextMenu)
				return false;

			return true;
		}

		/// <summary>
		/// Only children of layout containers can be resized.
		/// </summary>
		public bool CanBeResized (DLGWidget iWidget)
		{
			if (iWidget == null)
				return false;

			DLGContainer parent = iWidget.ParentContainer;

			if (parent == null)
				return false;

			if (!parent.IsLayoutContainer)
				return false;

			return true;
		}

		/// <summary>
		/// Notifies the properties window now, then subscribes a one-shot idle handler that repeats
		/// the notification once the message queue is empty.
		/// </summary>
		internal void RefreshPropertiesWindow()
		{
			if (_selectionChangeNotifier != null)
				_selectionChangeNotifier.OnSelectionChanged(_selectProperties);

			Application.Idle += new EventHandler(Application_Idle);
		}

		/// <summary>
		/// The handler unsubscribes itself first; removing a new delegate works because delegates
		/// for the same target and method compare equal. It then sends the payload once with
		/// SelectableObjects set to null and once with the list restored.
		/// </summary>
		private void Application_Idle (object sender, EventArgs e)
		{
			// One Shot, the completely recursive loop happen on initial notifications without
			// this instruction! Hence an event handler can not be used..
			Application.Idle -= new EventHandler (Application_Idle);
			
			// sends a notification to force the components that contain headers
			// to copy the subset of the header containing viewable elements (definitions
			//in resource files) into the setting controller.
			// Null is sent first so that the header custom controls be not displayed

			ICollection selectableObjects = _selectProperties.SelectableObjects;
			_selectProperties.SelectableObjects = null;

			if (_selectionChangeNotifier != null) // valid in reset situations
				_selectionChangeNotifier.OnSelectionChanged(_selectProperties);

			_selectProperties.SelectableObjects = selectableObjects;

			if (_selectionChangeNotifier != null) // valid in reset situations
				_selectionChangeNotifier.OnSelectionChanged(_selectProperties);
		}

		/// <summary>
		/// Sends the shared payload, which holds the live selection list, so nothing is copied
		/// here.
		/// </summary>
		public void UpdateSelectableList()
		{
			if (_selectionChangeNotifier != null)
				_selectionChangeNotifier.OnSelectionChanged (_selectProperties);
		}

		/// <summary>
		/// The cursor is assigned only when it differs from the current one.
		/// </summary>
		public void ChangeCursor (Cursor cursor)
		{
			if (cursor != _drawingSurface.Cursor)
			{
				_drawingSurface.Cursor = cursor;
			}
		}

		/// <summary>
		/// Layout is recomputed before invalidating, so the paint triggered by Invalidate draws the
		/// new positions.
		/// </summary>
		public void Refresh()
		{
			// If main Dialog frame has changed -> redefine window's scrollable size
			UpdateLayout();

			_drawingSurface.Invalidate();
		}
		#endregion

		#region ContextMenus
		/// <summary>
		/// Requires a selected layout manager, which the caller checks. On a grid line (BeforeRow
		/// false) it offers resizable, split and delete for that row or column; before a row or
		/// column it offers insert, and merge for interior lines.
		/// </summary>
		private void AppendLayoutContextMenu (Point iPosition)
		{
			DLGGridLayoutManager layoutManager = this.SelectedLayoutManager;
		
			// gets the selected grid positions
			DLGGridResizableModel gridResizableModel = layoutManager.GridResizableModel; 
			// The hit test stores the selected row, column and BeforeRow flag in the layout
			// controller, and the code below reads them back.
			_layoutController.FindGridPosition(iPosition);

			// gets the IHM Model layout properties for use in the context menu
			int[] rowLines = layoutManager.DrawingRowsPositions;
			int[] colLines = layoutManager.DrawingColsPositions;

			// Indices of the last grid lines; merge is offered only strictly between 0 and these.
			// Example: with four row lines (indices 0 to 3), merge appears for selected row 1 or 2
			// only.
			int lastRow = rowLines.Length - 1;
			int lastCol = colLines.Length - 1;

			if (_layoutController.SelectedCol>=0 || _layoutController.SelectedRow>=0)
			{
				// constructs a list of the context menu options
				List<ToolStripMenuItem> menuOptions = new List<ToolStripMenuItem>();
				if (! _layoutController.BeforeRow) //context menu at the line level
				{
					menuOptions.Add(this._columnResizableItem);
					menuOptions.Add(this._columnSplitGridItem);
					menuOptions.Add(this._columnDeleteGridItem);

					if(_layoutController.SelectedCol>=0)
					{
						_columnDeleteGridItem.Enabled = layoutManager.CanDeleteCol(_layoutController.SelectedCol);
						_columnResizableItem.Checked = gridResizableModel.IsColResizable(_layoutController.SelectedCol);
					}

					// When both a row and a column are selected, the row tests run last and set
					// the final Enabled and Checked values.
					if(_layoutController.SelectedRow>=0)
					{
						_columnDeleteGridItem.Enabled = layoutManager.CanDeleteRow(_layoutController.SelectedRow);
						_columnResizableItem.Checked = gridResizableModel.IsRowResizable(_layoutController.SelectedRow);
					}
				}
				else
				{
					menuOptions.Add(this._columnInsertGridItem);

					if(_layoutController.SelectedCol > 0 && _layoutController.SelectedCol < lastCol)
					{
						menuOptions.Add(this._columnMergeGridItem);
						_columnMergeGridItem.Enabled = layoutManager.CanMergeCols(_layoutController.SelectedCol);
					}

					// The single merge item is configured by whichever of the two tests runs last.
					if(_layoutController.SelectedRow > 0 && _layoutController.SelectedRow < lastRow)
					{
						menuOptions.Add(this._columnMergeGridItem);
						_columnMergeGridItem.Enabled = layoutManager.CanMergeRows(_layoutController.SelectedRow);
					}
				}

				if (menuOptions.Count > 0)
				{
					this._contextMenu.Items.Add (new ToolStripSeparator());
					foreach (ToolStripMenuItem item in menuOptions)
						this._contextMenu.Items.Add (item);
				}
			}
		}

		/// <summary>
		/// Rebuilds the menu in group order: code items, simulation items, anchors,
		/// copy/paste/delete or paste alone, grid items, user items, properties items. Separators
		/// are added only after a group that was added.
		/// </summary>
		private void OnBeforeContextMenu (Point iPosition)
		{
			_contextMenu.Items.Clear();

			bool isAdded = false;

			if (_codeImplementItem != null)
			{
				this._contextMenu.Items.Add (this._codeImplementItem);
				this._contextMenu.Items.Add (this._codeHeaderItem);
				
				isAdded = true;
			}

			if (_simulationController != null)
			{
				if (isAdded)
				{
					this._contextMenu.Items.Add (new ToolStripSeparator());
				}

				_simulationController.AppendContextMenuItems (this._contextMenu);

				isAdded = true;
			}

			// Hit test for the widget under the click, walking down from the root.
			DLGWidget selectedWidget = DLGExplorationVisitor.GetSelectedWidget(_designModel.RootWidget, iPosition);
			
			//if the click has selected a widget which wasn't in the selection,
			//make it the selected widget before the context menu is opened
			if (selectedWidget != null)
			{
				// Right-clicking a widget outside the selection makes it the only selection;
				// right-clicking a selected one keeps a multiple selection intact.
				if(!_selectedWidgetsList.Contains(selectedWidget))
				{
					SelectedWidget = selectedWidget;
				}
			} 

			// A click on empty space keeps any earlier selection, so this can be non-null even
			// when the hit test found nothing.
			if (SelectedWidget!=null)
			{
				// Delete is enabled if at least one selected widget has a parent.
				bool isDeletable = false;
				foreach (DLGWidget aWidget in _selectedWidgetsList)
					if (CanBeDeleted (aWidget))
					{
						isDeletable = true;
						break;
					}
				if (!HasMultipleSelection && isDeletable)
				{
					if (SelectedWidget.GridLayoutConstraint != null)
					{
						if (isAdded)
						{
						this._contextMenu.Items.Add (new ToolStripSeparator());
						}
						this._contextMenu.Items.Add (this._anchorsItem);

					isAdded = true;
					}
				}
				if (isAdded)
				{
					this._contextMenu.Items.Add (new ToolStripSeparator());
				}
				this._contextMenu.Items.Add(this._copyItem);
				this._contextMenu.Items.Add(this._pasteItem);
				this._contextMenu.Items.Add(this._deleteItem);

				isAdded = true;
				
				_deleteItem.Enabled = isDeletable;

				// Copy and paste are disabled with several widgets selected; Copy itself also
				// returns early in that case.
				if (HasMultipleSelection)
				{
					_copyItem.Enabled = false;
					_pasteItem.Enabled = false;
				}
				else
				{
					_copyItem.Enabled = true;
					_pasteItem.Enabled = CanPaste();
				}
			}
			else
			{
				if (isAdded)
				{
					this._contextMenu.Items.Add (new ToolStripSeparator());
				}
				this._contextMenu.Items.Add (this._pasteItem);
				_pasteItem.Enabled = CanPaste();
				
				isAdded = true;
			}
			
			// The grid menu is added only when the hit test found no widget and a grid layout
			// manager is selected.
			if (selectedWidget == null && SelectedLayoutManager != null)
			{
				// grid specific menu only when no widget is under the mouse
				AppendLayoutContextMenu (iPosition);
			}

			// Adds user defined menu items
			if (_contextMenuEvents != null)
			{
				// An empty type string is passed to the provider when nothing is selected.
				string widgetType = "";

				if(_selectedWidget != null)
				{
					widgetType = _selectedWidget.Type;
				}

				ToolStripItem[] menuItems;
				_contextMenuEvents.OnContextMenuOpening (widgetType, out menuItems);

				if (menuItems != null && menuItems.Length > 0)
				{
					this._contextMenu.Items.Add (new ToolStripSeparator());
					foreach (ToolStripItem item in menuItems)
					{
						this._contextMenu.Items.Add (item);

						if (item is ToolStripMenuItem)
						{
							ToolStripMenuItem menuItem = (ToolStripMenuItem)item;
							// Provider menu items are routed back to the provider through
							// UserMenuItem_Click.
							menuItem.Click += new EventHandler(UserMenuItem_Click);
						}
					}
				}	
			}

			// Lets the Opening event proceed now that the items are built.
			_canOpenContextMenu = true;

			if(_selectedWidget != null)
			{
				_selectionChangeNotifier.AddPropertiesContextMenu(_contextMenu);
			} 
		}

		private void UserMenuItem_Click (object sender, EventArgs e)
		{
			if (_contextMenuEvents != null)
			{
				_contextMenuEvents.OnContextMenuItemClicked ((ToolStripMenuItem)sender);
			}
		}

		/// <summary>
		/// Creates all menu items once and wires their clicks. The configuration service decides
		/// whether code and simulation items exist, and a new default configuration is used when
		/// the service is absent.
		/// </summary>
		public void InitContextMenu (ContextMenuStrip iContextMenu)
		{
			DLGDialogConfiguration config = 
				_serviceProvider.GetVSDService (typeof (DLGDialogConfiguration)) as DLGDialogConfiguration;

			if (config == null)
			{
				config = new DLGDialogConfiguration (); // default config for codegen on/simu on
			}

			if (config.UseCodeGeneration)
			{
				this._codeImplementItem = new ToolStripMenuItem ("View Implementation Code");
				this._codeHeaderItem = new ToolStripMenuItem ("View Header Code");
			}

			if (config.UseSimulation)
			{
				this._simulationController = new DLGSimulationController (_serviceProvider, this);
			}

			this._anchorsItem = new ToolStripMenuItem ("Anchors");

			this._copyItem = new ToolStripMenuItem ("Copy");
			this._pasteItem = new ToolStripMenuItem ("Paste");
			this._deleteItem = new ToolStripMenuItem ("Delete");

			this._columnResizableItem = new ToolStripMenuItem("Resizable");
			this._columnDeleteGridItem = new ToolStripMenuItem("Delete row/column");
			this._columnSplitGridItem = new ToolStripMenuItem("Split row/column");
			this._columnInsertGridItem = new ToolStripMenuItem("Insert row/column");
			this._columnMergeGridItem = new ToolStripMenuItem ("Merge rows/columns");

			this._anchorsItem.Click += new EventHandler (this._anchorsItem_Click);
			
			this._copyItem.Click += new EventHandler (this._copyItem_Click);
			this._pasteItem.Click += new EventHandler (this._pasteItem_Click);
			this._deleteItem.Click += new EventHandler (this._deleteItem_Click);
			if (this._codeImplementItem != null)
			{
				this._codeImplementItem.Click += new EventHandler (codeImplementButton_Click);
				this._codeHeaderItem.Click += new EventHandler (codeHeaderButton_Click);
			}

			this._columnResizableItem.Click += new EventHandler (this._columnResizableItem_Click);
			this._columnDeleteGridItem.Click += new EventHandler (this._columnDeleteItem_Click);
			this._columnSplitGridItem.Click += new EventHandler (this._columnSplitItem_Click);
			this._columnInsertGridItem.Click += new EventHandler (this._columnInsertItem_Click);
			this._columnMergeGridItem.Click += new EventHandler (this._columnMergeItem_Click);

			// The Opening hook enforces _canOpenContextMenu, so the menu only shows after a
			// rebuild.
			iContextMenu.Opening += new System.ComponentModel.CancelEventHandler (this.iContextMenu_Opening);
		}

		/// <summary>
		/// Returns without change when the selected widget has no layout constraint; otherwise
		/// installs an anchor editor for it and repaints.
		/// </summary>
		private void _anchorsItem_Click (object sender, EventArgs e)
		{
			try
			{
				if(this.SelectedWidget.LayoutConstraint == null)
					return;

				_anchorController = new DLGAnchorController (this.SelectedWidget);
				_drawingSurface.Invalidate();
			}
			catch (Exception ex)
			{
				_failureHandler.ThrowFailure (ex);
			}
		}

		private void _copyItem_Click(object sender, System.EventArgs e)
		{
			try
			{
				Copy();
			}
			catch (Exception ex)
			{
				_failureHandler.ThrowFailure (ex);
			}
		}

		private void _pasteItem_Click(object sender, System.EventArgs e)
		{
			try
			{
				Paste();
			}
			catch (Exception ex)
			{
				_failureHandler.ThrowFailure (ex);
			}
		}

		private void _deleteItem_Click(object sender, System.EventArgs e)
		{
			try
			{
				DeleteSelectedControls();
			}
			catch (Exception ex)
			{
				_failureHandler.ThrowFailure (ex);
			}
		}

		/// <summary>
		/// Cancels opening unless OnBeforeContextMenu has prepared the items since the last right
		/// mouse down.
		/// </summary>
		private void iContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (! _canOpenContextMenu)
				e.Cancel = true;
		}

		/// <summary>
		/// Like the other grid edits, it runs inside a model update and refreshes before the update
		/// ends; a selected row takes priority over a selected column.
		/// </summary>
		private void _columnMergeItem_Click(object sender, System.EventArgs e)
		{
			try
			{
				_dialogModel.BeginUpdate();
				if(_layoutController.SelectedRow>=0)
					this.SelectedLayoutManager.MergeRows(_layoutController.SelectedRow);
				else if(_layoutController.SelectedCol>=0)
					this.SelectedLayoutManager.MergeCols(_layoutController.SelectedCol);
				Refresh();
				_dialogModel.EndUpdate();
			}
			catch (Exception ex)
			{
				_failureHandler.ThrowFailure (ex);
			}
		}

		private void _columnInsertItem_Click(object sender, System.EventArgs e)
		{
			try
			{
				_dialogModel.BeginUpdate();
				if(_layoutController.SelectedRow>=0)
					this.SelectedLayoutManager.InsertRow(_layoutController.SelectedRow);
				else if(_layoutController.SelectedCol>=0)
					this.SelectedLayoutManager.InsertCol(_layoutController.SelectedCol);
				Refresh();
				_dialogModel.EndUpdate();
			}
			catch (Exception ex)
			{
				_failureHandler.ThrowFailure (ex);
			}
		}

		private void _columnSplitItem_Click(object sender, System.EventArgs e)
		{
			try
			{
				_dialogModel.BeginUpdate();
				if(_layoutController.SelectedRow>=0)
				{
					SelectedLayoutManager.SplitRow(_layoutController.SelectedRow);
				}
				else if(_layoutController.SelectedCol>=0)
				{
					SelectedLayoutManager.SplitCol(_layoutController.SelectedCol);
				}
				Refresh();
				_dialogModel.EndUpdate();
			}
			catch (Exception ex)
			{
				_failureHandler.ThrowFailure (ex);
			}
		}

		private void _columnDeleteItem_Click(object sender, System.EventArgs e)
		{
			try
			{
				_dialogModel.BeginUpdate();
				if(_layoutController.SelectedRow>=0)
				{
					this.SelectedLayoutManager.DeleteRow(_layoutController.SelectedRow);
				}
				else if(_layoutController.SelectedCol>=0)
				{
					SelectedLayoutManager.DeleteCol(_layoutController.SelectedCol);
				}
				Refresh();
				_dialogModel.EndUpdate();
			}
			catch (Exception ex)
			{
				_failureHandler.ThrowFailure (ex);
			}
		}

		/// <summary>
		/// Toggles the resizable flag of the selected row, or of the column when no row is
		/// selected.
		/// </summary>
		private void _columnResizableItem_Click(object sender, System.EventArgs e)
		{
			try
			{
				_dialogModel.BeginUpdate();
				if(_layoutController.SelectedRow>=0)
				{
					SelectedLayoutManager.GridResizableModel.ToggleResizableRow(_layoutController.SelectedRow);
				}
				else if(_layoutController.SelectedCol>=0)
				{
					SelectedLayoutManager.GridResizableModel.ToggleResizableCol(_layoutController.SelectedCol);
				}
				Refresh();
				_dialogModel.EndUpdate();
			}
			catch (Exception ex)
			{
				_failureHandler.ThrowFailure (ex);
			}
		}

		/// <summary>
		/// Asks the editor to show the Implementation code view.
		/// </summary>
		private void codeImplementButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				_editorController.ShowCodeView (null, "Implementation");
			}
			catch (Exception ex)
			{
				_failureHandler.ThrowFailure (ex);
			}
		}

		private void codeHeaderButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				_editorController.ShowCodeView (null, "Header");
			}
			catch (Exception ex)
			{
				_failureHandler.ThrowFailure (ex);
			}
		}
		#endregion

		#region drawing Surface events
		/// <summary>
		/// Each surface handler forwards to the matching public method and passes exceptions to the
		/// failure handler.
		/// </summary>
		private void drawingPane_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				MouseMove (e.Location);
			}
			catch (Exception ex)
			{
				_failureHandler.ThrowFailure (ex);
			}
		}

		private void drawingPane_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				_drawingSurface.Focus();

				// A left press goes to the active command. A right press cancels a command in
				// progress and leaves the menu gated closed; otherwise it rebuilds the menu and
				// opens the gate.
				if (e.Button == MouseButtons.Left)
					MouseDown (e.Location);
				else if (e.Button == MouseButtons.Right)
				{
					_canOpenContextMenu = false;

					if (_activeCommand.IsActive())
					{
						Cancel();
					}
					else
					{
						OnBeforeContextMenu (e.Location);
					}
				}
			}
			catch (Exception ex)
			{
				_failureHandler.ThrowFailure (ex);
			}
		}

		private void drawingPane_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				// Only a left button release is forwarded; right releases are handled by the
				// context menu.
				if (e.Button ==	MouseButtons.Left)
					MouseUp (e.Location);
			}
			catch (Exception ex)
			{
				_failureHandler.ThrowFailure (ex);
			}
		}

		/// <summary>
		/// Sizes the surface to the root widget's drawing size plus a 200 pixel margin each way,
		/// but never below the visible panel size. Example: a 400x300 root in an 800x700 panel
		/// gives 600x500, raised to 800x700.
		/// </summary>
		private void drawingPane_Paint(object sender, PaintEventArgs e)
		{
			Size dialogSize;

			// While the surface reports it cannot redraw, painting is skipped entirely.
			if (!_drawingSurface.CanRedraw)
			{
				// cannot be painted at this moment !
				return;
			}
            
			try
			{
				//If one has loaded / add some controls so that the parent
				//decides to increase its with or height, then the size in use
				//must be updated, same with _drawingSurface : use _drawingSurface.Size
				//instead of containerPanel.Size (which represents the visible area)
			
				dialogSize = this.RootWidget.DrawingPosition.Size;
				// margin around the fixed size drawing surface
				dialogSize.Height += 200;
				dialogSize.Width += 200;
				
				if (dialogSize.Width < _minimalSize.Width)
				{
					dialogSize.Width = _minimalSize.Width;
				}

				if (dialogSize.Height < _minimalSize.Height)
				{
					dialogSize.Height = _minimalSize.Height;
				}

				// The size is assigned only when it differs, avoiding a resize on every paint.
				if ((_drawingSurface.Size.Width != dialogSize.Width) || (_drawingSurface.Size.Height != dialogSize.Height))
				{
					_drawingSurface.Size = dialogSize;
				}
				
				// Draw Command
				_drawCommand.Draw (this, e.Graphics);
			}
			catch (Exception ex)
			{
				_failureHandler.ThrowFailure (ex);
			}
		}
		#endregion
		#region Commands

		/// <summary>
		/// Adds the widget to the selection or removes it. Removing the primary widget promotes the
		/// first remaining one through the setter, which collapses the selection to it. Example:
		/// with A, B, C selected and A primary, toggling A leaves B alone.
		/// </summary>
		internal void ToggleWidgetSelection(DLGWidget iWidget)
		{
			if (_selectedWidgetsList.Contains(iWidget))//test selection --> invert	
			{
				_selectedWidgetsList.Remove (iWidget); 
				
				if (_selectedWidgetsList.Count==0)//si aucun = null
				{
					SelectedWidget = null ;
				}
				else if (SelectedWidget == iWidget)//si l'objet retiré est l'objet courant on prend le premier de la liste
				{
						SelectedWidget = _selectedWidgetsList[0];
				}
				else
				{
					// Removing a non-primary widget keeps the others and only refreshes layout,
					// properties and surface.
					_layoutController.UpdateSelection();
					UpdateSelectableList();
					_drawingSurface.Invalidate();
				}
			}
			else
			{
			 // The first widget goes through the setter; later ones are appended without changing
			 // the primary widget.
			 if (_selectedWidgetsList.Count==0)
			 {
				SelectedWidget = iWidget;
			 }
			 else 
			 {
				if (!_selectedWidgetsList.Contains(iWidget))
				{
					_selectedWidgetsList.Add(iWidget);
					_layoutController.UpdateSelection();
					UpdateSelectableList();
					_drawingSurface.Invalidate();
				}
			 }
			}
		}

		#endregion

		/// <summary>
		/// Recomputes positions, updates the layout controller's selection, then rebuilds the grid
		/// selector so it reflects the new layout.
		/// </summary>
		internal void UpdateLayout()
		{
			_layoutCommand.UpdateLayout();
			_layoutController.UpdateSelection();
			if(_selectedWidget!=null)
			{
				_widgetController = new DLGGridWidgetSelector(_selectedWidget); 
			}

		}

		#region VSDIExtensionDesignController Members

		public string Name
		{
			get	{return "Design View";}
		}

		/// <summary>
		/// Returns the scrolling panel, not the drawing surface.
		/// </summary>
		public System.Windows.Forms.Control GetDesignView ()
		{
			return _containerPanel;
		}

		public VSDIExtensionPropertiesUser GetPropertiesUser ()
		{
			return this;
		}

		public VSDIExtensionToolboxUser GetToolboxUser ()
		{
			return this;
		}

		public VSDIExtensionCommandUser GetCommandUser ()
		{
			return this;
		}
		#endregion

		#region VSDIExtensionController Members

		/// <summary>
		/// Notifies the resource controller first, then refreshes the properties window, clears the
		/// toolbox, focuses the surface and redraws.
		/// </summary>
		public void Activated ()
		{
			_dialogModel.ResourceFilesController.Activated();

			// fixes the delay in Dictionary/Properties windows update
			if (_selectionChangeNotifier != null)
				_selectionChangeNotifier.OnSelectionChanged (_selectProperties);

			// toolbox reset
			_toolboxController.ClearToolboxSelection();

			_drawingSurface.Focus();

			Refresh();
		}

		/// <summary>
		/// Cancels any command and clears the selection before notifying the resource controller.
		/// </summary>
		public void LostFocus()
		{
			Cancel();
			SelectedWidget = null;

			_dialogModel.ResourceFilesController.LostFocus();
		}

		#endregion

		#region VSDIExtensionPropertiesUser Members

		/// <summary>
		/// The object must be a DLGWidget or null; null clears the selection.
		/// </summary>
		public void SelectionChanged(object selectedObject)
		{
			this.SelectedWidget = (DLGWidget)selectedObject;
		}

		/// <summary>
		/// Stores the receiver and immediately sends it the current selection payload.
		/// </summary>
		public void SetChangeSelectionRcv(VSDIEnginePropertiesController iController)
		{
			_selectionChangeNotifier = iController;
			_selectionChangeNotifier.OnSelectionChanged (_selectProperties);
		}
		#endregion

		#region VSDIExtensionToolboxUser Members

		public VSDToolboxItem[] GetToolboxItems()
		{
			return _dialogModel.DescriptiveModel.ComponentsData.ToolboxItems;
		}

		/// <summary>
		/// A null item selects selection mode, any other item starts creation of its type, and any
		/// exception falls back to selection mode.
		/// </summary>
		public void ToolboxSelectionChanged (VSDDataObject item)
		{
			try
			{
				if (item == null)
				{
					this.ToSelectionMode();
				}
				else
				{
					this.ToCreationMode (item.Data);
				}
			}
			catch
			{
				ToSelectionMode();
			}
		}

		public void SetToolboxController (VSDIEngineToolboxChange iController)
		{
			_toolboxController = iController;
		}
		#endregion

		#region VSDIExtensionCommandUser Members

		public void Delete()
		{
			DeleteSelectedControls();
		}

		/// <summary>
		/// Cancels the active command, returns to selection, clears the toolbox, redraws and
		/// refocuses the surface.
		/// </summary>
		public void Cancel()
		{
			// Used in context menus to initialize current command
			_activeCommand.Cancel();

			_activeCommand = _selectionCommand;
			if (_toolboxController != null) _toolboxController.ClearToolboxSelection();

			Refresh();

			_drawingSurface.Focus();
		}

		public void Undo()
		{
		}

		public void Redo()
		{
		}

		/// <summary>
		/// Copies only a single selected widget, serialized to a string under the private clipboard
		/// format; with no widget or several selected it does nothing.
		/// </summary>
		public void Copy()
		{
			if (HasMultipleSelection || this.SelectedWidget == null)
				return;

			object dataObject = DLGModelPersistence.WidgetToString (SelectedWidget);

			DataObject data = new DataObject();

			data.SetData (_clipboardFormat, dataObject); 
			Clipboard.SetDataObject (data);
		}

		/// <summary>
		/// Parses the clipboard string into a widget and corrects tab mismatch and name conflicts
		/// inside a model update that is cancelled, not ended, once the widget exists. The widget
		/// goes to a new creation command, which then receives the mouse events, and the selection
		/// is cleared.
		/// </summary>
		public void Paste()
		{
			bool updating = false;
			try
			{
				IDataObject data = Clipboard.GetDataObject();

				if (data != null)
				{
					object dataObject = data.GetData (_clipboardFormat);
					if (dataObject != null && dataObject is string)
					{
						_activeCommand.Cancel();

						_dialogModel.BeginUpdate();
						updating = true;

						// Converts string to widget data
						DLGWidget pastedWidget = DLGModelPersistence.StringToWidget ((string)dataObject, _dialogModel);

						// Rectifies the widget: tree tabControl mismatch / name conflicts
						pastedWidget = DLGWidgetFactory.UpdatePasteObject (pastedWidget, _dialogModel);

						_dialogModel.CancelUpdate();
						updating = false;

                        // Re-actiavte the current command
						_activeCommand = new DLGCreationCommand (this, pastedWidget);

                        // Removes selected widget... the paste will create a new one!
						SelectedWidget = null;
					}
				}
			} 
			catch (Exception ex)
			{
				// The updating flag ensures the update is cancelled only if it was opened and not
				// yet cancelled.
				if (updating)
					_dialogModel.CancelUpdate();
				_failureHandler.ThrowFailure (ex);
			}
		}

		/// <summary>
		/// True only when the clipboard holds a string under the private format; any clipboard
		/// exception yields false.
		/// </summary>
		public bool CanPaste()
		{
			try
			{
				IDataObject data = Clipboard.GetDataObject ();

				if (data != null)
				{
					object dataObject = data.GetData (_clipboardFormat);
					if (dataObject != null && dataObject is string)
					{
						return true;
					}
				}
			} 
			catch
			{
			}

			return false;
		}
		#endregion
	}
}
