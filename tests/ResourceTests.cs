/*
 * Tests how widget texts and icon names travel between a design session and the CATNls and CATRsc
 * resource files beside a new dialog document, and back again. The session tests act the way a
 * user would: commands through Execute, mouse calls on the design view, the undo editor and the
 * controls of the File infos tab. They then read the files from disk to check the keys and values.
 * A second group calls the resource tools, the persistence rules and the text format directly on
 * in-memory files. Helpers build the file paths from the resource controller's current location
 * and send a property change as the same command the property grid uses, with the old value read
 * by reflection.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using com.quavanex.alsavel.codegen.Infra;
using com.quavanex.alsavel.codegen.Infra.Interfaces;
using com.quavanex.alsavel.codegen.Infra.Tools;
using com.quavanex.alsavel.codegen.Dialog.Interfaces;
using com.quavanex.alsavel.codegen.Dialog.Model;
using com.quavanex.alsavel.codegen.Dialog.Resources;
using Xunit;

namespace DialogDesigner.Tests
{
    /// <summary>
    /// Widget properties, the CATNls/CATRsc resource files and the File infos tab,
    /// driven through the command execution service and the controllers as the host joins them.
    /// </summary>
    public class ResourceTests : DesignerSession
    {
        public ResourceTests()
        {
            // Every test starts from a new "MyDialog.dlg"; NlsPath hard-codes that name, so the
            // path helpers depend on it.
            New("MyDialog.dlg", true);
        }

        #region Jobs

        [Fact]
        public void TitleChangedInThePropertyGridGoesToTheNlsFile()
        {
            VSDSelectedObjects shown = null;
            _document.GetDesignView().GetPropertiesUser().SetChangeSelectionRcv(new PropertiesWindow(s => shown = s));
            DLGWidget button = Create("CATDlgPushButton", new Point(150, 150));
            Assert.Contains(button, shown.SelectedObjects.Cast<object>());
            // The width before the new title is set; a longer title is expected to widen the drawn
            // button.
            int width = button.DrawingPosition.Width;

            ChangeProperty(button, "Title", "A much longer text for this push button");
            Assert.Equal("A much longer text for this push button", button.Title);
            Assert.True(button.DrawingPosition.Width > width);
            Assert.Contains("PushButton001.Title = \"A much longer text for this push button\";", Nls());

            // An empty title removes the key from the file instead of writing an empty value.
            ChangeProperty(button, "Title", "");
            Assert.DoesNotContain("PushButton001.Title", Nls());

            // Undo brings back both the key in the file and the title in the model, and redo
            // removes the key again, so the file follows the undo stack.
            _editor.Undo();
            Assert.Contains("PushButton001.Title = \"A much longer text for this push button\";", Nls());
            Assert.Equal("A much longer text for this push button", _design.DesignModel.FindWidget("PushButton001").Title);
            _editor.Redo();
            Assert.DoesNotContain("PushButton001.Title", Nls());
        }

        [Fact]
        public void KeysFollowARenamedMovedOrDeletedWidget()
        {
            DLGWidget frame = Create("CATDlgFrame", new Point(150, 150));
            DLGWidget check = Create("CATDlgCheckButton", Center(frame));
            // The button sits 15 px to the right of the frame, outside it, so it stays at root
            // level and its key keeps no container prefix.
            DLGWidget button = Create("CATDlgPushButton", new Point(frame.DrawingPosition.Right + 15, frame.DrawingPosition.Top + 5));
            ChangeProperty(check, "Title", "Check");
            ChangeProperty(frame, "Title", "Group");
            ChangeProperty(button, "Title", "Push");

            // Renaming a container rewrites the keys of everything inside it, so the check
            // button's key gains the new prefix "Options.".
            ChangeProperty(frame, "Name", "Options");
            Assert.Equal("Options", frame.Name);
            // The lines are sorted because only their content is checked, not their order in the
            // file.
            Assert.Equal(new[] { "Options.CheckButton001.Title = \"Check\";", "Options.Title = \"Group\";", "PushButton001.Title = \"Push\";" },
                         NlsLines().OrderBy(l => l));

            // Selects the check button, then drags it to 15 px below the frame, out of the frame
            // into the root; its key loses the "Options." prefix.
            Click(Center(check));
            _design.MouseDown(Center(check));
            Point below = new Point(frame.DrawingPosition.Left + 5, frame.DrawingPosition.Bottom + 15);
            _design.MouseMove(below);
            _design.MouseUp(below);
            Assert.Same(Root, check.ParentContainer);
            Assert.Contains("CheckButton001.Title = \"Check\";", NlsLines());

            // Clicks a point on the frame 3 px above its bottom edge; deleting the frame removes
            // its own Title key, and the keys of the two root-level widgets stay.
            Click(Center(frame) + new Size(0, frame.DrawingPosition.Height / 2 - 3));
            Assert.Same(frame, _design.SelectedWidget);
            _design.Delete();
            Assert.Equal(new[] { "CheckButton001.Title = \"Check\";", "PushButton001.Title = \"Push\";" }, NlsLines().OrderBy(l => l));

            // the root names the class, and so the files
            ChangeProperty(Root, "Name", "Renamed");
            // The file takes its name from the root, so after the rename the keys are found in the
            // file named "Renamed".
            Assert.Contains("PushButton001.Title = \"Push\";", File.ReadAllText(NlsPath.Replace("MyDialog", "Renamed")));
        }

        [Fact]
        public void NewDocumentGetsItsResourceFilesAndAStandAloneOneNone()
        {
            // A document that handles resources gets both files under CNext/resources/msgcatalog
            // in the document folder.
            string msgcatalog = Path.Combine(_folder, "CNext", "resources", "msgcatalog");
            Assert.True(File.Exists(Path.Combine(msgcatalog, "MyDialog.CATNls")));
            Assert.True(File.Exists(Path.Combine(msgcatalog, "MyDialog.CATRsc")));
            Assert.Equal("true", _document.Save().GetProperty("FileInfo").GetAttribute("HandleResources"));

            // A stand-alone instance built for a path under "alone" reports HandleResources
            // "false", and the folder "alone" is not created.
            string other = Path.Combine(_folder, "alone");
            VSDServiceProvider provider = new VSDServiceProvider(Path.Combine(other, "Alone.dlg"));
            VSDModelObject node = _factory.CreateNewInstanceForStandAloneApp((VSDIEngineDocumentInfo)provider.GetVSDService(typeof(VSDIEngineDocumentInfo)));
            Assert.Equal("false", node.GetProperty("FileInfo").GetAttribute("HandleResources"));
            Assert.False(Directory.Exists(other));
        }

        [Fact]
        public void FileInfosTabSetsVisibilityAndResourceHandling()
        {
            // The tab's panel is its first control; the inner controls are then found by name,
            // searching nested children as well.
            Control panel = ((TabControl)_document.GetDesignView().GetDesignView()).TabPages.Cast<TabPage>().Single(p => p.Text == "File infos").Controls[0];
            ComboBox visibility = Find<ComboBox>(panel, "_visibilityCombo");
            CheckBox useResources = Find<CheckBox>(panel, "_useResourcesCb");
            RichTextBox location = Find<RichTextBox>(panel, "_resourcesLocationTb");
            // Counts VisibilityChanged events so the test can check that one selection in the
            // combo raises exactly one.
            int told = 0;
            _document.GetCodeHeaderView().VisibilityChanged += (s, e) => told++;
            Assert.True(useResources.Checked);
            Assert.Equal("CNext", location.Text);

            visibility.SelectedItem = VSDFileVisibility.Private;
            Assert.Equal(VSDFileVisibility.Private, _document.GetCodeHeaderView().Visibility);
            Assert.Equal(1, told);

            // Unchecking turns off resource handling and clears the location, so a title set in
            // the meantime is not written; checking the box again writes the current title "Off"
            // into the file.
            useResources.Checked = false;
            Assert.False(_design.DialogModel.DialogFileInfo.HandleResources);
            Assert.Equal("", location.Text);
            DLGWidget button = Create("CATDlgPushButton", new Point(150, 150));
            ChangeProperty(button, "Title", "Off");
            Assert.DoesNotContain("Off", Nls());

            useResources.Checked = true;
            Assert.Equal("CNext", location.Text);
            Assert.Contains("PushButton001.Title = \"Off\";", Nls());

            // what the "..." button does with a directory picked inside the framework
            _design.DialogModel.ResourceFilesController.ActivateResourceHandling("Other");
            Assert.Contains("PushButton001.Title = \"Off\";", File.ReadAllText(Path.Combine(_folder, "Other", "resources", "msgcatalog", "MyDialog.CATNls")));
            Reopen();
            Assert.Equal("Other", _design.DialogModel.ResourceFilesController.ResourcePathUsed);
            Assert.Equal(VSDFileVisibility.Private, _design.DialogModel.DialogFileInfo.Visibility);
        }

        [Fact]
        public void NlsFileEditedOnDiskUpdatesTheDialogAndAnUnreadableOneLocksTheDesign()
        {
            DLGWidget button = Create("CATDlgPushButton", new Point(150, 150));
            // A bare "Title" key belongs to the root, and "PushButton001.Title" to the button; a
            // reload from disk leaves nothing to undo.
            File.WriteAllText(NlsPath, "// edited\nTitle = \"My dialog\";\nPushButton001.Title = \"From disk\";\n");
            Execute(DLGCommandType.NlsFileChanged);
            Assert.Equal("From disk", button.Title);
            Assert.Equal("My dialog", Root.Title);
            Assert.False(_editor.CanUndo);

            // An unterminated string makes the file unreadable, which locks the resources with a
            // reason that names the file and blocks design operations.
            File.WriteAllText(NlsPath, "PushButton001.Title = \"unterminated;\n");
            Execute(DLGCommandType.NlsFileChanged);
            DLGResourceFilesController files = _design.DialogModel.ResourceFilesController;
            Assert.True(files.ResourcesLocked);
            Assert.Contains("MyDialog.CATNls", files.LockReason);
            Assert.False(_design.DesignAllowed);

            // While the design is locked, creation and deletion are both refused; each refusal
            // adds the same message, so there are two after two tries, and the root still holds
            // only the button.
            Create("CATDlgLabel", new Point(button.DrawingPosition.Right + 15, button.DrawingPosition.Top + 5));
            Assert.Single(Root.Children);
            string refused = VSDGlobalResourceHandler.GetMessage("IDDDesignerMsg", "DesignOperationNotAllowed");
            Assert.Equal(refused, _messages.Last());
            Click(Center(button));
            _design.Delete();
            Assert.Single(Root.Children);
            Assert.Equal(2, _messages.Count(m => m == refused));

            // Once the file can be read again, the lock is lifted and the value from disk is
            // applied.
            File.WriteAllText(NlsPath, "PushButton001.Title = \"Fixed\";\n");
            Execute(DLGCommandType.NlsFileChanged);
            Assert.False(files.ResourcesLocked);
            Assert.Equal("Fixed", button.Title);
        }

        [Fact]
        public void IconNameGoesToTheRscFileAndItsImageIsDrawn()
        {
            DLGWidget button = Create("CATDlgPushButton", new Point(150, 150));
            Assert.Contains("PushButton001.Title = \"PushButton001\";", Nls());
            string icons = Path.Combine(_folder, "CNext", "resources", "graphic", "icons", "normal");
            // The image is looked up under CNext/resources/graphic/icons/normal, using the icon
            // name with a .bmp extension.
            Directory.CreateDirectory(icons);
            using (Bitmap icon = new Bitmap(40, 30))
                icon.Save(Path.Combine(icons, "I_Apply.bmp"), ImageFormat.Bmp);

            ChangeProperty(button, "IconName", "I_Apply");
            Assert.Contains("PushButton001.Icon.Normal = \"I_Apply\";", File.ReadAllText(RscPath));
            // 46x36 is the size of the 40x30 bitmap with 6 px added on each axis.
            Assert.Equal(new Size(46, 36), button.DrawingPosition.Size);
            ChangeProperty(button, "Name", "Apply");
            // Renaming the widget rewrites its key in the rsc file, which then holds only that one
            // line.
            Assert.Equal("Apply.Icon.Normal = \"I_Apply\";\n", File.ReadAllText(RscPath));

            // The name "I_Other" is read from disk, but no image exists for it, so IconNormal
            // stays null.
            File.WriteAllText(RscPath, "Apply.Icon.Normal = \"I_Other\";\n");
            Execute(DLGCommandType.RscFileChanged);
            Assert.Equal("I_Other", button.IconName);
            Assert.Null(button.IconNormal);
            Control panel = ((TabControl)_document.GetDesignView().GetDesignView()).TabPages.Cast<TabPage>().Single(p => p.Text == "File infos").Controls[0];
            // With resources turned off, the icon name moves into the generated implementation
            // code as a SetIconName call on "_Apply".
            Find<CheckBox>(panel, "_useResourcesCb").Checked = false;
            Assert.Contains("_Apply->SetIconName(\"I_Other\");", _document.GetCodeImplementView().GetCodeEditorModel().Text);

            Find<CheckBox>(panel, "_useResourcesCb").Checked = true;
            // An empty icon name removes the Icon.Normal key from the rsc file.
            ChangeProperty(button, "IconName", "");
            Assert.DoesNotContain("Icon.Normal", File.ReadAllText(RscPath));
        }

        #endregion

        #region Rules

        [Fact]
        public void KeyRenamingTakesTheWholeSubtreeOnly()
        {
            // "AB.Title" begins with the same letter but not with the same key segment, so only
            // "A" and the keys that begin with "A." are renamed; the root's "Title" is left alone.
            DLGResourceFile nls = ReadText("A.Title = \"a\";\nA.B.Title = \"b\";\nAB.Title = \"x\";\nTitle = \"root\";\n");
            DLGResourceFile rsc = ReadText("A.Icon.Normal = \"i\";\n");

            // Both files are renamed in one call, so a widget's texts and its icon keep matching
            // keys.
            DLGResourceTools.UpdateDialogKeyNames(nls, rsc, null, "A", "F.C");
            Assert.Equal("F.C.Title = \"a\";\nF.C.B.Title = \"b\";\nAB.Title = \"x\";\nTitle = \"root\";\n", DLGResourceFileFormat.ToText(nls));
            Assert.Equal("F.C.Icon.Normal = \"i\";\n", DLGResourceFileFormat.ToText(rsc));
        }

        [Fact]
        public void TextsGoToTheNlsFileAndIconsToTheRscFile()
        {
            // Each text property keeps its own name as its key part; only IconName goes to the rsc
            // file, as "Icon.Normal", and Name goes to neither file.
            foreach (string text in new[] { "Title", "Help", "ShortHelp", "LongHelp" })
            {
                Assert.True(DLGResourcePersistence.IsNlsProperties(text) && !DLGResourcePersistence.IsRscProperties(text));
                Assert.Equal(text, DLGResourcePersistence.NlsPropertyToResource(text));
            }
            Assert.True(DLGResourcePersistence.IsRscProperties("IconName"));
            Assert.Equal("Icon.Normal", DLGResourcePersistence.RscPropertyToResource("IconName"));
            Assert.False(DLGResourcePersistence.IsNlsProperties("Name") || DLGResourcePersistence.IsRscProperties("Name"));
        }

        [Fact]
        public void FileFormatReadsAndWritesKeyValueLines()
        {
            // The reader skips comments and blank lines, accepts CRLF, extra spaces and a space
            // before the semicolon, and decodes \", \n and \\. Writing gives one line per key in
            // the form key = "value"; and encodes the escapes again.
            DLGResourceFile file = ReadText("// comment\r\n\r\n  A.Title   =  \"say \\\"hi\\\"\\nback\\\\slash\" ;  \r\nB.Help=\"\";\r\n");
            Assert.Equal("say \"hi\"\nback\\slash", file.GetResourceItemWithKey("A.Title").Value);
            Assert.Equal("", file.GetResourceItemWithKey("B.Help").Value);
            Assert.Equal("A.Title = \"say \\\"hi\\\"\\nback\\\\slash\";\nB.Help = \"\";\n", DLGResourceFileFormat.ToText(file));

            // The second line has no '=', so reading throws and the message names the bad line;
            // items already in the file stay there.
            FormatException error = Assert.Throws<FormatException>(() => DLGResourceFileFormat.FromText("A.Title = \"a\";\nB.Title \"b\";\n", file));
            Assert.Contains("line 2", error.Message);
            Assert.NotNull(file.GetResourceItemWithKey("A.Title"));
        }

        #endregion

        #region Helpers

        private string NlsPath
        {
            // The path is built from ResourceFullPath, so it follows a change of resource
            // location.
            get { return Path.Combine(_design.DialogModel.ResourceFilesController.ResourceFullPath, "MyDialog.CATNls"); }
        }

        private string RscPath
        {
            // The rsc file has the same folder and name as the nls file, with the .CATRsc
            // extension.
            get { return Path.ChangeExtension(NlsPath, ".CATRsc"); }
        }

        private string Nls()
        {
            return File.ReadAllText(NlsPath);
        }

        private string[] NlsLines()
        {
            // Empty entries are dropped, so the final newline does not add an empty line.
            return Nls().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static DLGResourceFile ReadText(string iText)
        {
            DLGResourceFile file = new DLGResourceFile();
            // Parses into a new, empty file; bad text throws FormatException, as the format test
            // shows.
            DLGResourceFileFormat.FromText(iText, file);
            return file;
        }

        private void ChangeProperty(DLGWidget iWidget, string iProperty, object iValue)
        {
            // The current value is read by reflection so that the command carries both the old and
            // the new value, the way the property grid sends it.
            object old = iWidget.GetType().GetProperty(iProperty).GetValue(iWidget, null);
            Execute(DLGCommandType.UserChangedPropertyValueCmd, new DLGUserChangedPropertyArgs(iWidget.Name, iProperty, old, iValue));
        }

        private static T Find<T>(Control iParent, string iName) where T : Control
        {
            // Single throws unless exactly one control in the whole subtree has that name.
            return (T)iParent.Controls.Find(iName, true).Single();
        }

        private class PropertiesWindow : VSDIEnginePropertiesController
        {
            private readonly Action<VSDSelectedObjects> _shown;

            public PropertiesWindow(Action<VSDSelectedObjects> iShown)
            {
                _shown = iShown;
            }

            public void OnSelectionChanged(VSDSelectedObjects iSelection)
            {
                _shown(iSelection);
            }

            public void AddPropertiesContextMenu(ContextMenuStrip iContextMenu)
            {
            }
        }

        #endregion
    }
}
