/*
 * Tests the Callbacks tab of a new dialog by driving it as the host does: push buttons are created
 * through the toolbox and a click, the tab page is selected, and widgets are clicked on its
 * drawing surface through mouse events raised by reflection. Each test then reads the rows the
 * callbacks editor builds for the clicked widget, the widget's event property values, the code
 * view the editor controller was asked to show, and the saved XML. Method renames and deletes go
 * through the command execution service. Model changes are counted through the session's _changes.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using com.quavanex.alsavel.codegen.Infra.Interfaces;
using com.quavanex.alsavel.codegen.Dialog.Designer;
using com.quavanex.alsavel.codegen.Dialog.Designer.Commands;
using com.quavanex.alsavel.codegen.Dialog.Interfaces;
using com.quavanex.alsavel.codegen.Dialog.Model;
using Xunit;

namespace DialogDesigner.Tests
{
    /// <summary>
    /// The Callbacks tab driven as the host drives it: the tab's surface and editor, the command execution service.
    /// </summary>
    public class CallbackTests : DesignerSession
    {
        /// <summary>
        /// The push button notification these tests use; Method and SetMethod default to it, and
        /// its row caption is this name followed by " :".
        /// </summary>
        private const string Activate = "PushBActivateNotification";
        /// <summary>
        /// Counts CodeViewShown raises, which come only when the document returned a code view to
        /// show.
        /// </summary>
        private int _codeShown;

        public CallbackTests()
        {
            // xUnit builds a new instance for each test, so every test starts from its own new
            // document with code generation on.
            New("MyDialog.dlg", true);
            _editor.CodeViewShown += (iSender, iArgs) => _codeShown++;
        }

        #region Jobs

        [Fact]
        public void ClickedButtonListsItsNotificationsCreatesAndShowsItsMethod()
        {
            DLGWidget button = CreateButton();
            ShowCallbacksTab();
            ClickOn(button);

            Assert.Same(button, _callbacks.SelectedWidget);
            Assert.Equal(new[] { Activate + " :" }, Rows.Select(r => r.Controls[0].Text));

            // Kept so the test can check it afterwards, because Rows reads the controls again on
            // each access; from here on, Rows[0] is whatever row the editor holds at that moment.
            GroupBox row = Rows[0];
            Raise(Rows[0].Controls.OfType<VSDButton>().Single(), "OnClick", EventArgs.Empty);
            Assert.True(row.IsDisposed);
            // The generated name is "On", then the widget name, then the notification name.
            string method = "On" + button.Name + Activate;
            Assert.Equal(method, Method(button));
            Assert.Equal(1, _codeShown);
            Assert.Equal(method, _editor.ShownMemberName);
            Assert.Contains("void " + _callbacks.DialogModel.ClassName + "::" + method + "(CATCommand* cmd", _editor.ShownCode);
            Assert.Equal(method, ValueLabel(0).Text);

            // A second click on a row that already has a method shows the code again without
            // generating another name, so exactly one name is in use.
            Raise(Rows[0].Controls.OfType<VSDButton>().Single(), "OnClick", EventArgs.Empty);
            Assert.Equal(2, _codeShown);
            Assert.Equal(new[] { method }, _callbacks.CallbackController.CallbackNamesUsed);
        }

        [Fact]
        public void PickedOrTypedMethodBecomesTheCallbackAndBadNamesAreRefused()
        {
            DLGWidget first = CreateButton();
            DLGWidget second = CreateButton();
            ShowCallbacksTab();
            ClickOn(first);
            Raise(Rows[0].Controls.OfType<VSDButton>().Single(), "OnClick", EventArgs.Empty);

            ClickOn(second);
            // The list offers the methods already in use, here the one generated for the first
            // button.
            ComboBox combo = EditValue(0);
            Assert.Equal(new object[] { Method(first) }, combo.Items.Cast<object>().ToArray());
            combo.SelectedIndex = 0;
            // Setting SelectedIndex in code does not raise SelectionChangeCommitted in WinForms,
            // so the commit a user's pick would cause is raised by hand.
            Raise(combo, "OnSelectionChangeCommitted", EventArgs.Empty);
            Assert.Equal(Method(first), Method(second));

            combo = EditValue(0);
            combo.Text = "OnSecondPressed";
            // The Return key commits a typed name.
            Raise(combo, "OnKeyDown", new KeyEventArgs(Keys.Return));
            Assert.Equal("OnSecondPressed", Method(second));
            Assert.Equal("OnSecondPressed", ValueLabel(0).Text);

            combo = EditValue(0);
            combo.Text = "2 bad";
            // A name such as "2 bad" is refused: the method is unchanged, the refusal message
            // names it, and the same combo box stays open in the row.
            Raise(combo, "OnKeyDown", new KeyEventArgs(Keys.Return));
            Assert.Equal("OnSecondPressed", Method(second));
            Assert.Contains(_messages, m => m.Contains("2 bad"));
            Assert.Same(combo, Rows[0].Controls.OfType<ComboBox>().Single());
        }

        [Fact]
        public void HostRenamesAndDeletesMethodsOnEveryWidget()
        {
            DLGWidget first = CreateButton();
            DLGWidget second = CreateButton();
            ShowCallbacksTab();
            SetMethod(first, "OnPressed");
            SetMethod(second, "OnPressed");
            // The window's own close notification gets a method too, so deleting OnPushed later
            // leaves exactly OnClose in use.
            SetMethod(_design.RootWidget, "WindCloseNotification", "OnClose");
            ClickOn(second);

            // A rename reaches every widget that uses the old name, and also the value label of
            // the widget shown in the tab.
            Execute(DLGCommandType.CallbackFunctionRenamedCmd, new DLGCallbackFunctionOpArgs("OnPressed", "OnPushed"));
            Assert.Equal("OnPushed", Method(first));
            Assert.Equal("OnPushed", Method(second));
            Assert.Equal("OnPushed", ValueLabel(0).Text);

            Execute(DLGCommandType.CallbackFunctionDeletedCmd, new DLGCallbackFunctionOpArgs("OnPushed"));
            Assert.Equal(new[] { "OnClose" }, _callbacks.CallbackController.CallbackNamesUsed);
            Assert.Equal("", ValueLabel(0).Text);
            Assert.DoesNotContain("OnPushed", _document.Save().ToXml());
            // Once deleted, the method is gone from the saved XML, and the implementation code no
            // longer holds the button's activate handler.
            Assert.DoesNotContain("PushBActivate", _document.GetCodeImplementView().GetCodeEditorModel().Text);
        }

        [Fact]
        public void DeletedWidgetReleasesItsCallbacks()
        {
            DLGWidget first = CreateButton();
            DLGWidget second = CreateButton();
            SetMethod(first, "OnFirst");
            SetMethod(second, "OnSecond");

            _design.SelectedWidget = first;
            _design.Delete();

            // Deleting a widget leaves its notification set to an empty string, and only the
            // remaining widget's method stays in use.
            Assert.Empty(first.GetEventProperties()[Activate].GetValue(first) as string);
            Assert.Equal(new[] { "OnSecond" }, _callbacks.CallbackController.CallbackNamesUsed);
            Assert.DoesNotContain("OnFirst", _document.Save().ToXml());

            // without resources too
            _design.DialogModel.ResourceFilesController.DeactivateResourceHandling();
            _design.SelectedWidget = second;
            _design.Delete();
            Assert.Empty(second.GetEventProperties()[Activate].GetValue(second) as string);
        }

        #endregion

        #region Rules

        [Fact]
        public void ClickOnATabSwitchesPagesButNeverAddsOne()
        {
            // The container is placed in a new column of the first row; first is a point inside
            // its first tab.
            DLGTabContainer tabs = (DLGTabContainer)Create("CATDlgTabContainer");
            Point first = new Point(tabs.DrawingPosition.Left + 10, tabs.DrawingPosition.Top + 10);
            // The offset is 50 pixels per page; if the container starts with one page, newPage
            // lies 50 pixels right of the first tab. In the design tab, clicking there adds a page
            // and makes it active.
            Point newPage = first + new Size(50 * tabs.Children.Count, 0);
            Click(newPage);
            Assert.Equal(2, tabs.Children.Count);
            Assert.Same(tabs.Children[1], tabs.ActivePage);

            ShowCallbacksTab();
            // On the Callbacks tab, a click on a tab selects the container and switches to that
            // page.
            ClickAt(first);
            Assert.Same(tabs, _callbacks.SelectedWidget);
            Assert.Equal(new[] { "TabSelectNotification :" }, Rows.Select(r => r.Controls[0].Text));
            Assert.Same(tabs.Children[0], tabs.ActivePage);
            // A click past the last tab adds no page and leaves the active page as it was.
            ClickAt(newPage + new Size(50, 0));
            Assert.Equal(2, tabs.Children.Count);
            Assert.Same(tabs.Children[0], tabs.ActivePage);
        }

        [Fact]
        public void GeneratedNameIsNeverOneAlreadyUsed()
        {
            DLGWidget first = CreateButton();
            DLGWidget second = CreateButton();
            // The name generation would give second exactly this name, so first takes it in
            // advance.
            string taken = "On" + second.Name + Activate;
            SetMethod(first, taken);

            _callbacks.GenerateCallback(second, Activate);
            // When the generated name is taken, "1" is appended.
            Assert.Equal(taken + "1", Method(second));
        }

        [Fact]
        public void RenamingToAnInvalidMethodNameIsRefusedAndChangesNothing()
        {
            DLGWidget button = CreateButton();
            SetMethod(button, "OnPressed");
            // Counter value before the attempt; a refused rename must not raise ModelChanged, so
            // no undo step is recorded.
            int changes = _changes;

            // A name with a space is refused with NotSupportedException.
            Assert.Throws<NotSupportedException>(() => Execute(DLGCommandType.CallbackFunctionRenamedCmd, new DLGCallbackFunctionOpArgs("OnPressed", "On Pressed")));
            Assert.Equal("OnPressed", Method(button));
            Assert.Equal(changes, _changes);
        }

        #endregion

        #region Helpers

        private DLGWidget CreateButton()
        {
            return Create("CATDlgPushButton");
        }

        // a widget in a new column of the dialog's first row
        private DLGWidget Create(string iType)
        {
            return Create(iType, NewCol());
        }

        private void ShowCallbacksTab()
        {
            // The general design view is a TabControl; the Callbacks page is the one whose text
            // equals the callbacks controller's Name.
            TabControl pages = (TabControl)_general.GetDesignView();
            pages.SelectedTab = pages.TabPages.Cast<TabPage>().First(p => p.Text == _callbacks.Name);
        }

        private void ClickOn(DLGWidget iWidget)
        {
            ClickAt(Center(iWidget));
        }

        /// <summary>
        /// Raises the protected handlers of the Callbacks tab's only drawing surface in the order
        /// move, down, up, with the left button and one click, as a real click would.
        /// </summary>
        private void ClickAt(Point iPosition)
        {
            MouseEventArgs args = new MouseEventArgs(MouseButtons.Left, 1, iPosition.X, iPosition.Y, 0);
            Control surface = Find<DLGDrawingSurface>(_callbacks.GetDesignView()).Single();
            Raise(surface, "OnMouseMove", args);
            Raise(surface, "OnMouseDown", args);
            Raise(surface, "OnMouseUp", args);
        }

        private GroupBox[] Rows
        {
            // The editor builds one GroupBox per notification of the selected widget.
            get { return Find<DLGWidgetCallbacksEditor>(_callbacks.GetDesignView()).Single().Controls.OfType<GroupBox>().ToArray(); }
        }

        private Label ValueLabel(int iRow)
        {
            // The value label is the row's only label with a Tag set.
            return Rows[iRow].Controls.OfType<Label>().Single(l => l.Tag != null);
        }

        private ComboBox EditValue(int iRow)
        {
            // A click on the value label opens the row's combo box for editing; Rows is read again
            // after the click to find it.
            Raise(ValueLabel(iRow), "OnClick", EventArgs.Empty);
            return Rows[iRow].Controls.OfType<ComboBox>().Single();
        }

        private void SetMethod(DLGWidget iWidget, string iMethod)
        {
            SetMethod(iWidget, Activate, iMethod);
        }

        private void SetMethod(DLGWidget iWidget, string iCallback, string iMethod)
        {
            // Goes through UserChangedCallbackValue, as a user edit would, so the Callbacks tab
            // need not be shown.
            _callbacks.UserChangedCallbackValue(iWidget, iCallback, iMethod);
        }

        private static string Method(DLGWidget iWidget, string iCallback = Activate)
        {
            // Reads the value through the widget's event property descriptor, keyed by
            // notification name.
            return (string)iWidget.GetEventProperties()[iCallback].GetValue(iWidget);
        }

        #endregion
    }
}
