/*
 * Builds a tabbed editor over a dialog model and forwards host calls to whichever sub-editor is
 * current. Initiate adds pages for the parts the model holds: design, callbacks, export view,
 * widget definition, types and file info. The tab selection handler keeps _activeController in
 * step with the visible page and tells the design and callbacks editors when they lose focus. The
 * class returns itself as its properties, toolbox and command user, then passes activation,
 * selection, toolbox and cancel calls on to the active controller. Initiate must run before the
 * toolbox and selection setters are called.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using com.quavanex.alsavel.codegen.Infra.Interfaces;
using com.quavanex.alsavel.codegen.Infra.Tools;
using com.quavanex.alsavel.codegen.Dialog.PropertiesEditor;
using com.quavanex.alsavel.codegen.Dialog.Model;
using com.quavanex.alsavel.codegen.Dialog.Designer;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
  class DLGGeneralDesignController : VSDIExtensionDesignController, VSDIExtensionController, VSDIExtensionPropertiesUser, VSDIExtensionToolboxUser, VSDIExtensionCommandUser
  {
    VSDIMessaging                         _failureHandler;
    VSDIEngineServiceProvider             _serviceProvider;

    /// <summary>
    /// Target of every forwarded host call; stays null when the model has no design, widget
    /// definition or types definition.
    /// </summary>
    VSDIExtensionDesignController _activeController = null;
    DLGDesignController           _designController = null;
    DLGCallbackDesignController   _callbacksController = null;
    DLGWidgetPanel                _widgetDefinitionController = null;
    DLGTypeEditor                 _typesDefinitionController = null;
    DLGDialogFileInfoController   _dialogFileInfoController = null;
    VSDIEngineToolboxChange       _toolboxController = null;

    DLGDialogModel                _dialogModel = null;

    public DLGDesignController DesignController
    {
      get { return _designController; }
    }
    public DLGWidgetPanel WidgetDefController
    {
      get { return _widgetDefinitionController; }
    }
    public DLGTypeEditor TypesDefController
    {
      get { return _typesDefinitionController; }
    }
    public DLGCallbackDesignController CallbacksController
    {
      get { return _callbacksController; }
    }

    /// <summary>
    /// Pages are kept as fields so the selection handler can compare SelectedTab against them by
    /// reference.
    /// </summary>
    TabControl  _designPages;
    TabPage     _designTabPage;
    TabPage     _callbacksTabPage;
    TabPage     _widgetDefTabPage;
    TabPage     _typeDefTabPage;
    TabPage     _dialogFileTabPage;
    Control     _designView;
    Control     _callbacksView;


    #region Constructors
    /// <summary>
    /// With a null provider, both _serviceProvider and _failureHandler stay null. The TabControl is
    /// created here, so GetDesignView returns the same control before and after Initiate.
    /// </summary>
    public DLGGeneralDesignController(VSDIEngineServiceProvider iServiceProvider)
    {
      if (iServiceProvider != null)
      {
        _serviceProvider = iServiceProvider;
        _failureHandler = (VSDIMessaging)iServiceProvider.GetVSDService(typeof(VSDIMessaging));
      }
      _designPages = new TabControl();
      _designPages.Dock = DockStyle.Fill;
    }
    #endregion

    #region Initiate editor
    
    /// <summary>
    /// Tabs are added in this order: design, callbacks, export placeholder, widget definition,
    /// types, file info. The first active controller found wins, preferring design, then widget
    /// panel, then types; a model with only widget and types definitions gets two tabs with the
    /// widget panel active.
    /// </summary>
    public void Initiate( DLGDialogModel iDialogModel )
    {
      _dialogModel = iDialogModel;

      // The file info controller is created for every model, but its page is only added when the
      // model has a design.
      _dialogFileInfoController = new DLGDialogFileInfoController(_serviceProvider, _dialogModel);

      //If a design is defined
      if (_dialogModel.HasDesign)
      {
        _designController    = new DLGDesignController(_serviceProvider, iDialogModel);
        _callbacksController = new DLGCallbackDesignController(_serviceProvider, _dialogModel);

        _activeController = _designController;

        _designView   = _designController.GetDesignView();
        _callbacksView= _callbacksController.GetDesignView();

        _designTabPage = new TabPage(_designController.Name);
        _designTabPage.Controls.Add(_designView);
        _designPages.TabPages.Add(_designTabPage);
        
        _callbacksTabPage = new TabPage(_callbacksController.Name);
        _callbacksTabPage.Controls.Add(_callbacksView);
        _designPages.TabPages.Add(_callbacksTabPage);

        // The placeholder only appears when there is no widget definition and the root widget
        // behaves as an external view. It reuses _widgetDefTabPage so the click handler can later
        // fill the same tab.
        if (_dialogModel.HasWidgetDefinition == false)
        {
          if (_dialogModel.DesignModel.RootWidget.Behavior == DLGBehaviorType.ExternalView)
          {
            _widgetDefTabPage = new TabPage("Export View");
            _widgetDefTabPage.Controls.Add(GetGenerateExportDataPanel());
            _designPages.TabPages.Add(_widgetDefTabPage);
          }
        }

      }

      // The placeholder is only built when HasWidgetDefinition is false, so this block and the
      // placeholder never both assign _widgetDefTabPage.
      if (_dialogModel.HasWidgetDefinition)
      {
        _widgetDefinitionController = new DLGWidgetPanel(_serviceProvider, iDialogModel);
        if (_activeController == null) _activeController = _widgetDefinitionController;

        _widgetDefTabPage = new TabPage(_widgetDefinitionController.Name);
        _widgetDefTabPage.Controls.Add(_widgetDefinitionController.GetDesignView());
        _designPages.TabPages.Add(_widgetDefTabPage);

      }
      if (_dialogModel.HasTypesDefinition)
      {
        _typesDefinitionController = new DLGTypeEditor(_serviceProvider, iDialogModel);
        if (_activeController == null) _activeController = _typesDefinitionController;

        _typeDefTabPage = new TabPage(_typesDefinitionController.Name);
        _typeDefTabPage.Controls.Add(_typesDefinitionController.GetDesignView());
        _designPages.TabPages.Add(_typeDefTabPage);

      }
      if (_dialogModel.HasDesign)
      {
        _dialogFileTabPage = new TabPage(_dialogFileInfoController.Name);
        _dialogFileTabPage.Controls.Add(_dialogFileInfoController.GetDesignView());
        _designPages.TabPages.Add(_dialogFileTabPage);
      }

      // The handler is attached only after every page has been added.
      _designPages.SelectedIndexChanged += new EventHandler(_designPages_SelectedIndexChanged);
    }

    /// <summary>
    /// Only the design and callbacks editors receive Activated and LostFocus here; the widget and
    /// types pages just become the forwarding target. Selecting the file info page matches no
    /// branch, so _activeController keeps its previous value. Any exception goes to the failure
    /// handler.
    /// </summary>
    void _designPages_SelectedIndexChanged(object sender, EventArgs e)
    {
      try
      {
        if (_designPages.SelectedTab == _designTabPage)
        {
          if (_callbacksController != null) _callbacksController.LostFocus();
          _designController.Activated();
          _activeController = _designController;
        }
        else if (_designPages.SelectedTab == _callbacksTabPage)
        {
          if (_designController != null) _designController.LostFocus();
          _callbacksController.Activated();
          _activeController = _callbacksController;
        }
        else if (_designPages.SelectedTab == _widgetDefTabPage)
        {
          if (_designController != null) _designController.LostFocus();
          if (_callbacksController != null) _callbacksController.LostFocus();
          _activeController = _widgetDefinitionController;
        }
        else if (_designPages.SelectedTab == _typeDefTabPage)
        {
          if (_designController != null) _designController.LostFocus();
          if (_callbacksController != null) _callbacksController.LostFocus();
          _activeController = _typesDefinitionController;
        }
      }
      catch (Exception exc)
      {
        _failureHandler.ThrowFailure(exc);
      }
    }

    /// <summary>
    /// Placeholder shown in the export tab: a bold 9-point link label at a fixed position inside a
    /// panel that fills the tab.
    /// </summary>
    private Panel GetGenerateExportDataPanel()
    {
      Panel messagePanel = new Panel();
      messagePanel.Dock = DockStyle.Fill;

      LinkLabel messageLabel = new LinkLabel();
      
      messageLabel.Text = "Click here to generate export data";
      messageLabel.Font = new Font(messageLabel.Font.FontFamily, 9f, FontStyle.Bold);
      messageLabel.Location = new Point(120, 180);
      messageLabel.AutoSize = true;
      messagePanel.Controls.Add(messageLabel);

      messageLabel.Click +=new EventHandler(messageLabel_Click);

      return messagePanel;
    }

    /// <summary>
    /// Inside BeginUpdate and EndUpdate, this turns the model into one with a widget definition and
    /// creates an export named after ClassName. It then replaces the placeholder's contents with a
    /// new widget panel in the same tab and makes that panel active.
    /// </summary>
    void messageLabel_Click(object sender, EventArgs e)
    {
      _dialogModel.BeginUpdate();
      _dialogModel.HasWidgetDefinition = true;
      _dialogModel.CreateFullyDesignedExport(_dialogModel.ClassName);

      _widgetDefinitionController = new DLGWidgetPanel(_serviceProvider, _dialogModel);
      _activeController = _widgetDefinitionController;
      _widgetDefTabPage.Text = _widgetDefinitionController.Name;
      _widgetDefTabPage.Controls.Clear();
      _widgetDefTabPage.Controls.Add(_widgetDefinitionController.GetDesignView());
      _dialogModel.EndUpdate();
    }

    /// <summary>
    /// The name of the component in the editor
    /// </summary>
    public string Name
    {
      get
      {
        return "Design View";
      }
    }

    /// <summary>
    /// Get the design view
    /// </summary>
    public Control GetDesignView()
    {
      // Before Initiate runs, this is an empty TabControl.
      return _designPages;
    }

    /// <summary>
    /// Get the properties user implementation
    /// </summary>
    public VSDIExtensionPropertiesUser GetPropertiesUser()
    {
      return this;
    }
    /// <summary>
    /// Get the toolbox user implementation
    /// </summary>
    public VSDIExtensionToolboxUser GetToolboxUser()
    {
      return this;
    }
    /// <summary>
    /// Get the command user implementation
    /// </summary>
    public VSDIExtensionCommandUser GetCommandUser()
    {
      return this;
    }

    #endregion

    #region VSDIExtensionController member
    
    //The view is made visible
    public void Activated()
    {
      // Only the current sub-editor is notified, so the other tabs' editors see nothing.
      if (_activeController != null)
        _activeController.Activated();
    }

    //The view is hidden
    public void LostFocus()
    {
      if (_activeController != null)
        _activeController.LostFocus();
    }
    #endregion

    #region VSDIExtensionPropertiesUser member
    /// <summary>
    /// Selection goes to the active controller's properties user, if it has one.
    /// </summary>
    public void SelectionChanged(object selectedObject)
    {
      if (_activeController == null) return;
      VSDIExtensionPropertiesUser propertiesUser = _activeController.GetPropertiesUser();
      if (propertiesUser != null) propertiesUser.SelectionChanged(selectedObject);
    }

    /// <summary>
    /// Only the design and callbacks editors get the receiver. Initiate creates them together, so
    /// checking the design controller covers both.
    /// </summary>
    public void SetChangeSelectionRcv(VSDIEnginePropertiesController iController)
    {
      if (_designController != null)
      {
        _designController.SetChangeSelectionRcv(iController);
        _callbacksController.SetChangeSelectionRcv(iController);
      }
    }
  
    #endregion

    #region VSDIExtensionToolboxUser member
    /// <summary>
    /// Toolbox items come from the design editor whatever tab is selected; without a design there
    /// are no items and null is returned.
    /// </summary>
    public VSDToolboxItem[] GetToolboxItems()
    {
      if (_designController != null)
        return _designController.GetToolboxItems();
      return null;
    }

    /// <summary>
    /// When the active controller has no toolbox user, the pending toolbox selection is cleared so
    /// the host stops trying to insert the chosen item. Nothing happens when there is no active
    /// controller.
    /// </summary>
    public void ToolboxSelectionChanged(VSDDataObject item)
    {
      if (_activeController != null)
      {
        VSDIExtensionToolboxUser toolboxUser = _activeController.GetToolboxUser();
        if (toolboxUser != null)
          toolboxUser.ToolboxSelectionChanged(item);
        else
        {
          //Request it to stop trying to insert items !
          if (_toolboxController != null)
          {
            _toolboxController.ClearToolboxSelection();
          }
        }
      }
    }

    /// <summary>
    /// This reads _dialogModel, so Initiate must have run. The controller is also stored for
    /// ToolboxSelectionChanged to clear selections with.
    /// </summary>
    public void SetToolboxController(VSDIEngineToolboxChange iController)
    {
      if (_dialogModel.HasDesign)
      {
        _designController.SetToolboxController(iController);
      }
      _toolboxController = iController;
    }
    #endregion

    #region VSDIExtensionCommandUser member

    /// <summary>
    /// Cancel reaches only the active controller's command user, if it has one.
    /// </summary>
    public void Cancel()
    {
      if (_activeController != null)
      {
        VSDIExtensionCommandUser   commandUser = _activeController.GetCommandUser();
        if (commandUser != null) 
          commandUser.Cancel();
      }
    }

    public void Undo()
    {
    }

    public void Redo()
    {
    }

    #endregion
  }
}
