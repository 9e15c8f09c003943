/*
 * Drives whole documents through the factory and document objects: create, save and reopen, undo
 * and redo, licence refusals, the generated header and implementation views, and simulation. Each
 * test calls New itself, because the constructor only sets the view size. The local New overload
 * passes its one flag twice, so code generation and simulation are turned on only for tests that
 * ask for them. AddWidget drops each widget on a new column after the last one, so successive
 * calls fill row 0 from left to right. Persistence is checked by comparing saved XML before and
 * after reopening, and code views by searching for exact generated lines.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using com.quavanex.alsavel.codegen.Infra;
using com.quavanex.alsavel.codegen.Infra.Interfaces;
using com.quavanex.alsavel.codegen.Dialog.Designer;
using com.quavanex.alsavel.codegen.Dialog.Interfaces;
using com.quavanex.alsavel.codegen.Dialog.Model;
using Xunit;

namespace DialogDesigner.Tests
{
    /// <summary>
    /// Create, open, save, undo/redo and licence refusals, code views and simulation,
    /// driven through DLGDialogFactory and DLGDialogDocument as the host stand-in joins them.
    /// </summary>
    public class HostTests : DesignerSession
    {
        public HostTests()
        {
            // Draw uses this size for the host window that shows the design view.
            _viewSize = new Size(900, 700);
        }

        #region Create, open, licence

        /// <summary>
        /// The root takes its name from the file name without its extension. The pixel 10 and 8
        /// pixels inside the dialog's corner lies in the drawn title bar and must be mostly blue. A
        /// file name that is no valid identifier, here with a leading digit and spaces, falls back
        /// to the name Dialog1.
        /// </summary>
        [Fact]
        public void NewDocumentIsADialogNamedAfterTheFileDrawnAndSaved()
        {
            New("MyDialog.dlg");

            Assert.Equal("CATDlgDialog", Root.Type);
            Assert.Equal("MyDialog", Root.Name);
            using (Bitmap shot = Draw())
            {
                Rectangle dialog = Root.DrawingPosition;
                Color caption = shot.GetPixel(dialog.Left + 10, dialog.Top + 8);
                Assert.True(caption.B > 150 && caption.R < 100, "title bar " + caption);
            }
            _handler.Save();
            // The file written by the handler must match the XML of a fresh save of the same
            // document.
            Assert.Equal(_document.Save().ToXml(), File.ReadAllText(FileName));

            New("1 not a name.dlg");
            Assert.Equal("Dialog1", Root.Name);
        }

        /// <summary>
        /// Reopening uses the XML read back from the saved file. Each undo or redo reloads a whole
        /// snapshot: two undos empty the root, and a redo brings back only the first button.
        /// </summary>
        [Fact]
        public void SavedDocumentReopensWithItsTabsAndUndoRedoReloadSnapshots()
        {
            New("MyDialog.dlg");
            _handler.Save();
            Open(VSDModelObject.FromXml(File.ReadAllText(FileName)));
            Assert.Equal("MyDialog", Root.Name);
            Assert.Equal(new[] { "Design View", "Callbacks", "File infos" },
                         ((TabControl)_general.GetDesignView()).TabPages.Cast<TabPage>().Select(p => p.Text));

            AddWidget("CATDlgPushButton");
            AddWidget("CATDlgEditor");
            Assert.Equal(2, Root.Children.Count);
            _editor.Undo();
            Assert.Equal(new[] { "PushButton001" }, Root.Children.Select(w => w.Name));
            _editor.Undo();
            Assert.Empty(Root.Children);
            _editor.Redo();
            Assert.Equal(new[] { "PushButton001" }, Root.Children.Select(w => w.Name));
        }

        /// <summary>
        /// Under the restricted licence no wizard is offered. Creating a wrapped widget or a type
        /// definition document is refused with the licence message, and so is opening a saved
        /// dialog whose root Widget node has had its Type changed to a frame.
        /// </summary>
        [Fact]
        public void RestrictedLicenceRefusesWizardAndFullLicenceDocuments()
        {
            New("MyDialog.dlg");
            Assert.Null(_factory.GetWizard(_provider));

            foreach (DLGDocumentType type in new[] { DLGDocumentType.WrappedWidget, DLGDocumentType.TypeDefinition })
            {
                DLGDocumentCreationData creation = new DLGDocumentCreationData(type) { HandleResources = false };
                AssertRefused(_factory.CreateNewInstance((VSDIEngineDocumentInfo)_provider.GetVSDService(typeof(VSDIEngineDocumentInfo)), creation));
            }
            VSDModelObject frame = _document.Save();
            frame.GetProperty("Design").GetProperty("Widget").SetAttribute("Type", "CATDlgFrame");
            AssertRefused(frame);
        }

        /// <summary>
        /// The button takes 0,0 and the frame 0,1, with the check button inside the frame. A
        /// callback, an anchor flag, a property value, a resizable column and the file visibility
        /// are all set before saving. Saving the reopened document must give the same XML, and each
        /// value is then read back through the loaded tree.
        /// </summary>
        [Fact]
        public void PersistenceRoundTripKeepsTreeConstraintsGridPropertiesAndCallbacks()
        {
            New("MyDialog.dlg");
            DLGWidget button = AddWidget("CATDlgPushButton");
            DLGFrame frame = (DLGFrame)AddWidget("CATDlgFrame");
            DLGWidget check = Create("CATDlgCheckButton", Center(frame));
            _general.CallbacksController.UserChangedCallbackValue(button, "PushBActivateNotification", "OnPush");
            check.LayoutConstraint.Anchor.ConstantWidth = true;
            ((DLGCheckButton)check).Checked = true;
            Root.GridModel.SetResizableCol(1, true);
            _design.DialogModel.DialogFileInfo.Visibility = VSDFileVisibility.Private;
            string saved = _document.Save().ToXml();

            Open(VSDModelObject.FromXml(saved));

            Assert.Equal(saved, _document.Save().ToXml());
            // Root.Children[1] is the frame, and its first child is the check button.
            DLGCheckButton loaded = (DLGCheckButton)((DLGContainer)Root.Children[1]).Children[0];
            Assert.Equal("OnPush", Root.Children[0].Callbacks["PushBActivateNotification"]);
            Assert.True(loaded.Checked && loaded.LayoutConstraint.Anchor.ConstantWidth);
            Assert.Equal("0,1", loaded.ParentContainer.LayoutConstraint.Row + "," + loaded.ParentContainer.LayoutConstraint.Col);
            Assert.True(Root.GridModel.IsColResizable(1));
            Assert.Equal(VSDFileVisibility.Private, _design.DialogModel.DialogFileInfo.Visibility);
        }

        /// <summary>
        /// Both directions are applied through the property command, so each one goes through the
        /// same path as a user edit.
        /// </summary>
        [Fact]
        public void SlidersAndSeparatorsAreDrawnAlongTheirDirection()
        {
            New("MyDialog.dlg");
            DLGDirectedWidget[] widgets = { (DLGDirectedWidget)AddWidget("CATDlgSlider"), (DLGDirectedWidget)AddWidget("CATDlgSeparator") };
            foreach (DLGDirectionHV direction in new[] { DLGDirectionHV.DLGHorizontalDirection, DLGDirectionHV.DLGVerticalDirection })
            {
                foreach (DLGDirectedWidget widget in widgets)
                    Execute(DLGCommandType.UserChangedPropertyValueCmd, new DLGUserChangedPropertyArgs(widget.Name, "Direction", widget.Direction, direction));
                using (Bitmap shot = Draw())
                {
                    foreach (DLGDirectedWidget widget in widgets)
                    {
                        // a line across the widget near its start crosses the drawing
                        Rectangle p = widget.DrawingPosition;
                        // The sampled line crosses the widget one sixth of the way along its
                        // length. More than one colour on that line means something was drawn
                        // across the background.
                        IEnumerable<Color> across = direction == DLGDirectionHV.DLGHorizontalDirection
                            ? Enumerable.Range(p.Top, p.Height).Select(y => shot.GetPixel(p.Left + p.Width / 6, y))
                            : Enumerable.Range(p.Left, p.Width).Select(x => shot.GetPixel(x, p.Top + p.Height / 6));
                        Assert.True(across.Distinct().Count() > 1, widget.Name + " " + direction);
                    }
                }
            }
        }

        #endregion

        #region Code views and simulation

        /// <summary>
        /// Generated constraint calls list row, column, width and height, then the attachments: the
        /// button at 0,0 gives "0, 0, 1, 1, LEFT|TOP", and the editor at 0,1 is attached to the
        /// right as well. Renaming the button through the Name property and adding a label must
        /// change both shown views when they are opened again.
        /// </summary>
        [Fact]
        public void CodeViewsShowMembersCallbacksAndBuildAndFollowChanges()
        {
            New("MyDialog.dlg", true);
            AddWidget("CATDlgPushButton");
            DLGWidget editor = AddWidget("CATDlgEditor");
            _general.CallbacksController.UserChangedCallbackValue(editor, "EditModifyNotification", "OnEditModify");

            string header = ShowCode("View Header Code");
            Assert.Contains("class MyDialog : public CATDlgDialog", header);
            Assert.Contains("CATDlgPushButton* _PushButton001;", header);
            Assert.Contains("CATDlgEditor* _Editor001;", header);
            Assert.Contains("void OnEditModify(CATCommand* cmd, CATNotification* evt, CATCommandClientData data);", header);

            string implement = ShowCode("View Implementation Code");
            Assert.Contains("_PushButton001 = new CATDlgPushButton(this, \"PushButton001\");\n  _PushButton001->SetGridConstraints(0, 0, 1, 1, CATGRID_LEFT|CATGRID_TOP);", implement);
            Assert.Contains("_Editor001 = new CATDlgEditor(this, \"Editor001\");\n  _Editor001->SetGridConstraints(0, 1, 1, 1, CATGRID_LEFT|CATGRID_RIGHT|CATGRID_TOP);", implement);
            Assert.Contains("AddAnalyseNotificationCB(_Editor001, _Editor001->GetEditModifyNotification(), (CATCommandMethod)&MyDialog::OnEditModify, NULL);", implement);
            Assert.Contains("void MyDialog::OnEditModify(", implement);

            Execute(DLGCommandType.UserChangedPropertyValueCmd, new DLGUserChangedPropertyArgs("PushButton001", "Name", "PushButton001", "OkButton"));
            AddWidget("CATDlgLabel");
            header = ShowCode("View Header Code");
            Assert.Contains("CATDlgPushButton* _OkButton;", header);
            Assert.Contains("CATDlgLabel* _Label001;", header);
            Assert.DoesNotContain("_PushButton001", header);
            Assert.Contains("_OkButton = new CATDlgPushButton(this, \"OkButton\");", ShowCode("View Implementation Code"));
        }

        /// <summary>
        /// The row menu at inFrame's height applies to the frame's grid, since the new button
        /// inside it is selected at that moment. It becomes the frame's SetGridRowResizable line.
        /// After the root button is selected, its row is set through the menu and its column
        /// through the spring, and right attachment plus constant width are added. Clicking the
        /// right attachment and the spring again removes RIGHT and the column line from the code.
        /// </summary>
        [Fact]
        public void BuildCodeFollowsAnchorsResizableRowsAndColumnsAndGridContainers()
        {
            New("MyDialog.dlg", true);
            DLGWidget button = AddWidget("CATDlgPushButton");
            DLGFrame frame = (DLGFrame)AddWidget("CATDlgFrame");
            DLGWidget inFrame = Create("CATDlgPushButton", Center(frame));
            MenuItem(new Point(Root.DrawingPosition.Left - 20, Center(inFrame).Y), "Resizable").PerformClick();
            Click(Center(button));
            MenuItem(new Point(Root.DrawingPosition.Left - 20, Center(button).Y), "Resizable").PerformClick();
            _design.MouseDown(new Point(Center(button).X, Root.DrawingPosition.Top - 5)); // the column's spring
            MenuItem(Center(button), "Anchors").PerformClick();
            Rectangle p = button.FullDrawingPosition;
            Click(new Point(p.Right + 10, p.Top + p.Height / 2));
            p = button.FullDrawingPosition;
            Click(new Point(p.Left + p.Width / 2, p.Top - 28));

            string implement = ShowCode("View Implementation Code");
            Assert.Contains("_PushButton001->SetGridConstraints(0, 0, 1, 1, CATGRID_LEFT|CATGRID_RIGHT|CATGRID_TOP|CATGRID_CST_WIDTH);", implement);
            Assert.Contains("_Frame001 = new CATDlgFrame(this, \"Frame001\", CATDlgGridLayout);", implement);
            Assert.Contains("_PushButton002 = new CATDlgPushButton(_Frame001, \"PushButton002\");", implement);
            Assert.Contains("_Frame001->SetGridRowResizable(0, 1);", implement);
            Assert.Contains("\n  SetGridRowResizable(0, 1);\n  SetGridColumnResizable(0, 1);\n", implement);

            Click(new Point(p.Right + 10, p.Top + p.Height / 2));
            _design.MouseDown(new Point(Center(button).X, Root.DrawingPosition.Top - 5));
            implement = ShowCode("View Implementation Code");
            Assert.Contains("_PushButton001->SetGridConstraints(0, 0, 1, 1, CATGRID_LEFT|CATGRID_TOP|CATGRID_CST_WIDTH);", implement);
            Assert.DoesNotContain("SetGridColumnResizable", implement);
        }

        /// <summary>
        /// The first six menu entries are compared, with separators shown as empty text. While the
        /// file is unsaved, answering Cancel shows one message and writes no file. Answering Yes
        /// saves the file and then shows a second message with the simulation settings. Once the
        /// file is saved, a plain Simulate shows only the settings message.
        /// </summary>
        [Fact]
        public void SimulateAsksToSaveAnUnsavedDocumentThenHandsTheConfigToTheHost()
        {
            New("MyDialog.dlg", true);
            Assert.Equal(new[] { "View Implementation Code", "View Header Code", "", "Simulate", "Simulate light", "Use Virtual NLS" },
                         ContextMenu().Take(6).Select(i => i is ToolStripSeparator ? "" : i.Text));

            _answer = DialogResult.Cancel;
            Click("Simulate");
            Assert.Single(_messages);
            Assert.False(File.Exists(FileName));

            _messages.Clear();
            _answer = DialogResult.Yes;
            Click("Simulate light");
            Assert.True(File.Exists(FileName));
            Assert.Equal(2, _messages.Count);
            Assert.Contains("Simulation of " + FileName, _messages[1]);
            Assert.Contains("Light mode: True", _messages[1]);
            // The catalogue list is the resource path, then the folder's resources\msgcatalog,
            // joined by a semicolon.
            Assert.Contains("Message catalogues: " + _design.DialogModel.ResourceFilesController.ResourceFullPath + ";" + _folder + "\\resources\\msgcatalog", _messages[1]);

            _messages.Clear();
            Click("Simulate");
            Assert.Single(_messages);
            Assert.Contains("Light mode: False", _messages[0]);
        }

        /// <summary>
        /// Two buttons, a frame and an editor give four "* _" member lines, and none for the dialog
        /// itself. The shared OnPush handler is declared and defined once but registered twice. The
        /// dialog's own callback registers on this.
        /// </summary>
        [Fact]
        public void TemplatesDeclareAMemberPerWidgetAndOneMethodPerDistinctCallback()
        {
            New("MyDialog.dlg", true);
            DLGWidget first = AddWidget("CATDlgPushButton");
            DLGWidget second = AddWidget("CATDlgPushButton");
            DLGFrame frame = (DLGFrame)AddWidget("CATDlgFrame");
            DLGWidget inFrame = Create("CATDlgEditor", Center(frame));
            foreach (DLGWidget button in new[] { first, second })
                _general.CallbacksController.UserChangedCallbackValue(button, "PushBActivateNotification", "OnPush");
            _general.CallbacksController.UserChangedCallbackValue(Root, "DiaOKNotification", "OnOK");

            string header = _document.GetCodeHeaderView().GetCodeEditorModel().Text;
            string implement = _document.GetCodeImplementView().GetCodeEditorModel().Text;

            Assert.Equal(4, Count(header, "* _"));
            Assert.Equal(1, Count(header, "void OnPush("));
            Assert.Equal(1, Count(implement, "void MyDialog::OnPush("));
            Assert.Equal(2, Count(implement, "&MyDialog::OnPush, NULL);"));
            Assert.Contains("_Editor001 = new CATDlgEditor(_Frame001, \"Editor001\");", implement);
            Assert.Contains("AddAnalyseNotificationCB(this, GetDiaOKNotification(), (CATCommandMethod)&MyDialog::OnOK, NULL);", implement);
            Assert.DoesNotContain("_MyDialog", header);
        }

        #endregion

        #region Helpers

        private string FileName
        {
            get { return DocumentInfo.FileName; }
        }

        // without code generation nor simulation unless iFull
        private void New(string iFile, bool iFull = false)
        {
            New(iFile, iFull, iFull);
        }

        private void AssertRefused(VSDModelObject iNode)
        {
            // Opening must throw, and the error text must equal the restricted-licence message
            // taken from the resources.
            VSDErrorException error = Assert.Throws<VSDErrorException>(() => _factory.OpenInstance(iNode, _provider));
            Assert.Equal(VSDGlobalResourceHandler.GetMessage("IDDDesignerMsg", "OpenWithRestrictedLicense"), error.Message);
        }

        // a widget dropped on the line after the root's last column
        private DLGWidget AddWidget(string iType)
        {
            return Create(iType, NewCol());
        }

        // the design view shown in a window, as the host shows it, then drawn
        private Bitmap Draw()
        {
            // Hosting the view in a shown window gives the surface a real size and handle, and
            // DoEvents runs the pending layout and paint before the capture.
            Control surface = _design.DrawingSurface;
            Form window = new Form { Size = _viewSize };
            window.Controls.Add(_general.GetDesignView());
            window.Show();
            Application.DoEvents();
            Bitmap shot = new Bitmap(surface.Width, surface.Height);
            surface.DrawToBitmap(shot, new Rectangle(Point.Empty, shot.Size));
            // The controls are removed before Dispose, because disposing a form also disposes its
            // child controls, and the design view is used again after the capture. The caller
            // disposes the returned bitmap.
            window.Controls.Clear();
            window.Dispose();
            return shot;
        }

        // the design view's context menu as a right click on an empty place opens it
        private List<ToolStripItem> ContextMenu()
        {
            return ContextMenu(new Point(5, 5));
        }

        private void Click(string iItem)
        {
            // Picks the item with this text from the same context menu that the empty place at
            // (5,5) opens.
            MenuItem(new Point(5, 5), iItem).PerformClick();
        }

        private string ShowCode(string iItem)
        {
            Click(iItem);
            // Also checks that the editor now shows the view matching the item: header for header
            // items, implementation otherwise.
            Assert.Same(iItem.Contains("Header") ? _document.GetCodeHeaderView() : _document.GetCodeImplementView(), _editor.ShownView);
            return _editor.ShownCode;
        }

        private static int Count(string iText, string iPart)
        {
            // Counts non-overlapping occurrences from the length removed: for "aXbX" and "X", (4 -
            // 2) / 1 gives 2.
            return (iText.Length - iText.Replace(iPart, "").Length) / iPart.Length;
        }

        #endregion
    }
}
