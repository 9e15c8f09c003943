/*
 * Builds the Callbacks design tab: a drawing surface in a scrolling panel shows the dialog's
 * widget tree, and an editor docked on the right lists the selected widget's notification
 * callbacks. Mouse moves on the surface update a hover highlight and, like left-button presses,
 * are forwarded to a selection command. The selected widget fills the editor rows and, while the
 * tab is active, is reported to the host's properties window through a one-element list. A
 * callback choice is not written to the widget directly but sent as a UserChangedCallbackValueCmd
 * to the host's command execution service, and UpdateCallbacksList reselects the widget after the
 * model changes.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using com.quavanex.alsavel.codegen.Infra.Interfaces;
using com.quavanex.alsavel.codegen.Infra.Tools;
using com.quavanex.alsavel.codegen.Dialog.Commands;
using com.quavanex.alsavel.codegen.Dialog.Interfaces;
using com.quavanex.alsavel.codegen.Dialog.Model;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
    /// <summary>
    /// The Callbacks tab: the dialog drawn on the left, the callbacks of the selected widget on the right.
    /// </summary>
    internal class DLGCallbackDesignController : VSDIExtensionDesignController, VSDIExtensionController, VSDIExtensionPropertiesUser
    {
        #region Members

        /// <summary>
        /// Kept because UserChangedCallbackValue looks up the execution service on each call; when
        /// it is null, _editorController and _failureHandler also stay null.
        /// </summary>
        private VSDIEngineServiceProvider _serviceProvider;
        private VSDIEngineEditorController _editorController = null;
        private VSDIMessaging _failureHandler = null;
        /// <summary>
        /// Given by the host through SetChangeSelectionRcv; until then, selection changes are not
        /// reported.
        /// </summary>
        private VSDIEnginePropertiesController _selectionChangeNotifier = null;
        private VSDSelectedObjects _selectProperties;
        /// <summary>
        /// One list object for the controller's whole life: _selectProperties holds this reference,
        /// so the SelectedWidget setter clears and refills it rather than replacing it.
        /// </summary>
        private List<DLGWidget> _selectedWidgetsList;

        private DLGDialogModel _dialogModel;
        private DLGWidget _selectedWidget = null;
        private DLGWidget _highlightedWidget = null;
        /// <summary>
        /// True between Activated and LostFocus; selection is reported to the host only while it is
        /// set.
        /// </summary>
        private bool _active = false;

        private DLGCallbackDrawVisitor _drawCommand;
        private DLGUpdateLayoutVisitor _layoutCommand;
        private DLGIDesignCommand _selectionCommand;

        private Panel _mainPanel;
        private Panel _containerPanel;
        private Panel _editorPanel;
        private DLGDrawingSurface _drawingSurface;
        private DLGWidgetCallbacksEditor _callbacksEditor;
        /// <summary>
        /// Last size of the scrolling panel; Paint never makes the surface smaller than this, so it
        /// always fills the visible area.
        /// </summary>
        private Size _minimalSize;

        #endregion

        #region Construction

        public DLGCallbackDesignController(VSDIEngineServiceProvider iServiceProvider, DLGDialogModel iDialogModel)
        {
            _serviceProvider = iServiceProvider;
            // Both services are fetched only when a provider is given.
            if (iServiceProvider != null)
            {
                _editorController = (VSDIEngineEditorController)iServiceProvider.GetVSDService(typeof(VSDIEngineEditorController));
                _failureHandler = (VSDIMessaging)iServiceProvider.GetVSDService(typeof(VSDIMessaging));
            }
            _dialogModel = iDialogModel;

            _drawCommand = new DLGCallbackDrawVisitor();
            // Reads DesignModel at once, so the dialog model must already have a design (HasDesign
            // set before InitiateData).
            _layoutCommand = new DLGUpdateLayoutVisitor(_dialogModel.DesignModel);
            _selectionCommand = new DLGCallbackSelectionCommand(this);

            _selectedWidgetsList = new List<DLGWidget>();
            _selectProperties = new VSDSelectedObjects();
            _selectProperties.SelectedObjects = _selectedWidgetsList;
            // The host may select any widget of the design model, but at most one is put in the
            // selected list.
            _selectProperties.SelectableObjects = _dialogModel.DesignModel.WidgetsList;

            _drawingSurface = new DLGDrawingSurface();
            // The mouse handlers hook the surface's VSDMouse events, not the standard Control
            // mouse events.
            _drawingSurface.Paint += new PaintEventHandler(drawingSurface_Paint);
            _drawingSurface.VSDMouseMove += new MouseEventHandler(drawingSurface_MouseMove);
            _drawingSurface.VSDMouseDown += new MouseEventHandler(drawingSurface_MouseDown);
            _drawingSurface.VSDMouseUp += new MouseEventHandler(drawingSurface_MouseUp);
            Bitmap background = VSDGlobalResourceHandler.GetImage("AlsaVelIDDBackground.png");
            if (background != null)
            {
                _drawingSurface.BackgroundImage = background;
                _drawingSurface.BackgroundImageLayout = ImageLayout.Tile;
            }

            _containerPanel = new Panel();
            _containerPanel.Dock = DockStyle.Fill;
            _containerPanel.AutoScroll = true;
            // The surface sits in an auto-scroll panel, so enlarging it in Paint is what brings up
            // the scrollbars.
            _containerPanel.Controls.Add(_drawingSurface);
            _containerPanel.SizeChanged += new System.EventHandler(containerPanel_SizeChanged);

            _callbacksEditor = new DLGWidgetCallbacksEditor(iServiceProvider, this);
            _editorPanel = new Panel();
            _editorPanel.Dock = DockStyle.Right;
            _editorPanel.Width = 400;
            _editorPanel.AutoScroll = true;
            _editorPanel.Controls.Add(_callbacksEditor);

            _mainPanel = new Panel();
            _mainPanel.Dock = DockStyle.Fill;
            _mainPanel.Controls.Add(_editorPanel);
            _mainPanel.Controls.Add(_containerPanel);
            // WinForms docks controls from the back of the z-order; bringing the Fill panel to the
            // front docks it last, so it takes only the space left by the 400-pixel editor panel
            // instead of lying under it.
            _containerPanel.BringToFront();
        }

        #endregion

        #region Properties

        public DLGDialogModel DialogModel
        {
            get { return _dialogModel; }
        }

        public DLGCallbackController CallbackController
        {
            get { return _dialogModel.CallbackController; }
        }

        public DLGWidget RootWidget
        {
            get { return _dialogModel.DesignModel.RootWidget; }
        }

        /// <summary>
        /// The widget whose callbacks are shown; the host's properties window follows it while the tab is shown.
        /// </summary>
        public DLGWidget SelectedWidget
        {
            get { return _selectedWidget; }
            set
            {
                _selectedWidget = value;
                _selectedWidgetsList.Clear();
                if (_selectedWidget != null)
                {
                    _selectedWidgetsList.Add(_selectedWidget);
                    _callbacksEditor.BuildFromWidget(_selectedWidget);
                }
                else
                {
                    // With no selection, the editor shows no rows.
                    _callbacksEditor.ClearRows();
                }
                if (_active && _selectionChangeNotifier != null)
                    _selectionChangeNotifier.OnSelectionChanged(_selectProperties);
                // Repaints so that the selection frame follows the new widget.
                _drawingSurface.Invalidate();
            }
        }

        #endregion

        #region Callbacks

        /// <summary>
        /// Gives the widget's notification a new callback method and shows its code.
        /// </summary>
        public void GenerateCallback(DLGWidget iWidget, string iCallback)
        {
            // Example: widget "Apply" and notification "Activate" give "OnApplyActivate", or
            // "OnApplyActivate1", "OnApplyActivate2"... if that name is already used anywhere in
            // the dialog.
            string name = DLGCallbackMethod.NewName(iWidget.Name, iCallback, CallbackController.CallbackNamesUsed);
            UserChangedCallbackValue(iWidget, iCallback, name);
            // ShowCode reads the method name back from the widget's property, not from name, so it
            // shows whatever the command left there.
            ShowCode(iWidget, iCallback);
        }

        /// <summary>
        /// Shows the implementation code at the method the widget's notification calls.
        /// </summary>
        public void ShowCode(DLGWidget iWidget, string iCallback)
        {
            string name = (string)iWidget.GetEventProperties()[iCallback].GetValue(iWidget);
            _editorController.ShowCodeView(name, "Implementation");
        }

        /// <summary>
        /// The user chose the method of a widget's notification: run it as a command of the document.
        /// </summary>
        public void UserChangedCallbackValue(DLGWidget iWidget, string iCallback, string iNewValue)
        {
            // The arguments carry the widget's name rather than the widget object, together with
            // the old and new method names.
            string oldValue = (string)iWidget.GetEventProperties()[iCallback].GetValue(iWidget);
            DLGICommandExecutionService executionService =
                (DLGICommandExecutionService)_serviceProvider.GetVSDService(typeof(DLGICommandExecutionService));
            executionService.ExecuteCommand(DLGCommandType.UserChangedCallbackValueCmd,
                                            new DLGUserChangedPropertyArgs(iWidget.Name, iCallback, oldValue, iNewValue));
        }

        /// <summary>
        /// The model changed (callback set, reload): shows the selected widget again, found by name in a reloaded model.
        /// </summary>
        public void UpdateCallbacksList()
        {
            // The hovered widget may no longer exist after a reload, so the highlight is dropped.
            _highlightedWidget = null;
            DLGWidget selected = _selectedWidget;
            if (selected != null && !_dialogModel.DesignModel.WidgetsList.Contains(selected))
                selected = _dialogModel.DesignModel.FindWidget(selected.Name);
            // Goes through the setter even when the widget is unchanged, so the editor rows are
            // rebuilt and the host is notified again.
            SelectedWidget = selected;
        }

        /// <summary>
        /// A callback method was renamed or deleted: shows the selected widget's callbacks again.
        /// </summary>
        public void OnCallbackChanged()
        {
            if (_selectedWidget != null)
                _callbacksEditor.OnCallbackChanged();
        }

        public void Redraw()
        {
            // The layout is recomputed before the repaint so that Paint draws the new positions.
            _layoutCommand.UpdateLayout();
            _drawingSurface.Invalidate();
        }

        #endregion

        #region Drawing surface events

        private void drawingSurface_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                DLGWidget widget = DLGExplorationVisitor.GetSelectedWidget(RootWidget, e.Location);
                // Repaints only when the widget under the mouse changes, not on every move.
                if (widget != _highlightedWidget)
                {
                    _highlightedWidget = widget;
                    _drawingSurface.Invalidate();
                }
                _selectionCommand.OnMouseMove(e.Location);
            }
            catch (System.Exception ex)
            {
                // Exceptions from the handlers go to the host's failure handler and do not escape
                // the event.
                _failureHandler.ThrowFailure(ex);
            }
        }

        private void drawingSurface_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // Any mouse button moves focus to the surface, but only the left button reaches
                // the selection command.
                _drawingSurface.Focus();
                if (e.Button == MouseButtons.Left)
                    _selectionCommand.OnMouseDown(e.Location);
            }
            catch (System.Exception ex)
            {
                _failureHandler.ThrowFailure(ex);
            }
        }

        private void drawingSurface_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                    _selectionCommand.OnMouseUp(e.Location);
            }
            catch (System.Exception ex)
            {
                _failureHandler.ThrowFailure(ex);
            }
        }

        private void containerPanel_SizeChanged(object sender, System.EventArgs e)
        {
            _minimalSize = _containerPanel.Size;
            _drawingSurface.Invalidate();
        }

        private void drawingSurface_Paint(object sender, PaintEventArgs e)
        {
            if (!_drawingSurface.CanRedraw || RootWidget == null)
                return;
            try
            {
                // Example: a 300x200 dialog in a 600x350 panel gives max(500, 600) = 600 by
                // max(400, 350) = 400, a 200-pixel margin beyond the dialog unless the panel is
                // larger.
                Size dialogSize = RootWidget.DrawingPosition.Size;
                dialogSize.Width = System.Math.Max(dialogSize.Width + 200, _minimalSize.Width);
                dialogSize.Height = System.Math.Max(dialogSize.Height + 200, _minimalSize.Height);
                // Set only when it differs, so that Paint does not resize the surface each time it
                // runs.
                if (_drawingSurface.Size != dialogSize)
                    _drawingSurface.Size = dialogSize;

                // Drawing order matters: the dialog first, then the hover highlight, then the
                // selection drawn on top.
                _drawCommand.Draw(RootWidget, e.Graphics);
                if (_highlightedWidget != null)
                    _drawCommand.HighlightWidget(_highlightedWidget, e.Graphics);
                if (_selectedWidget != null)
                    _drawCommand.DrawSelectedWidget(_selectedWidget, e.Graphics);
            }
            catch (System.Exception ex)
            {
                _failureHandler.ThrowFailure(ex);
            }
        }

        #endregion

        #region VSDIExtensionDesignController Members

        public string Name
        {
            get { return "Callbacks"; }
        }

        public Control GetDesignView()
        {
            return _mainPanel;
        }

        public VSDIExtensionPropertiesUser GetPropertiesUser()
        {
            return this;
        }

        /// <summary>
        /// This tab has no toolbox and no commands of its own.
        /// </summary>
        public VSDIExtensionToolboxUser GetToolboxUser()
        {
            return null;
        }

        public VSDIExtensionCommandUser GetCommandUser()
        {
            return null;
        }

        #endregion

        #region VSDIExtensionController Members

        public void Activated()
        {
            // _active is set first, so the selection that UpdateCallbacksList reassigns is
            // reported to the host.
            _active = true;
            UpdateCallbacksList();
            Redraw();
        }

        public void LostFocus()
        {
            _active = false;
            // Pending edits in the editor are cancelled; the selected widget is kept for the next
            // activation.
            _callbacksEditor.Cancel();
            _highlightedWidget = null;
        }

        #endregion

        #region VSDIExtensionPropertiesUser Members

        public void SelectionChanged(object iSelectedObject)
        {
            // Anything but a DLGWidget or null throws InvalidCastException; null clears the
            // selection.
            SelectedWidget = (DLGWidget)iSelectedObject;
        }

        public void SetChangeSelectionRcv(VSDIEnginePropertiesController iController)
        {
            _selectionChangeNotifier = iController;
        }

        #endregion
    }
}
