/*
 * Base class for the dialog designer tests. The constructor sends every message the designer shows
 * into _messages, answers it with _answer, and makes a unique temp folder, which Dispose deletes.
 * New builds the host services for a file in that folder, counts editor ModelChanged raises in
 * _changes, creates a dialog and passes it to Open. Open ties the document to the handler before
 * the editor takes its first undo snapshot, then takes the design, callbacks and general
 * controllers from the document's design view. Reopen round-trips the document through XML. Click
 * drives the design controller directly, while Raise calls a control's protected handlers by
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using com.quavanex.alsavel.codegen.Infra;
using com.quavanex.alsavel.codegen.Infra.Interfaces;
using com.quavanex.alsavel.codegen.Infra.Tools;
using com.quavanex.alsavel.codegen.Dialog.Designer;
using com.quavanex.alsavel.codegen.Dialog.Interfaces;
using com.quavanex.alsavel.codegen.Dialog.Model;

namespace DialogDesigner.Tests
{
    /// <summary>
    /// A dialog document opened as the host opens it, in a temp folder, with the messages it shows collected,
    /// and the mouse, keyboard and menu actions the tests drive its design view with.
    /// </summary>
    public abstract class DesignerSession : IDisposable
    {
        protected readonly List<string> _messages = new List<string>();
        protected readonly string _folder;
        protected readonly DLGDialogFactory _factory = new DLGDialogFactory();
        /// <summary>
        /// Returned for every message box; a test sets it before an action that asks a question,
        /// since the lambda reads it at each call.
        /// </summary>
        protected DialogResult _answer = DialogResult.OK;
        /// <summary>
        /// While empty, the design view keeps its own size; otherwise Open applies this size to it.
        /// </summary>
        protected Size _viewSize = Size.Empty;
        protected VSDServiceProvider _provider;
        protected VSDEditorController _editor;
        protected VSDDocumentHandler _handler;
        protected DLGDialogDocument _document;
        private protected DLGGeneralDesignController _general;
        private protected DLGDesignController _design;
        private protected DLGCallbackDesignController _callbacks;
        /// <summary>
        /// Number of editor ModelChanged raises: one for each recorded model change, undo and redo.
        /// </summary>
        protected int _changes;

        protected DesignerSession()
        {
            VSDMessaging.Display = (iText, iButtons, iIcon, iDefault) => { _messages.Add(iText); return _answer; };
            // The class name plus a GUID without dashes gives each session its own folder.
            _folder = Path.Combine(Path.GetTempPath(), GetType().Name + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            // A recursive delete, so files saved during the test go too.
            Directory.Delete(_folder, true);
        }

        protected DLGLayoutContainer Root
        {
            get { return (DLGLayoutContainer)_design.RootWidget; }
        }

        protected VSDIEngineDocumentInfo DocumentInfo
        {
            get { return (VSDIEngineDocumentInfo)_provider.GetVSDService(typeof(VSDIEngineDocumentInfo)); }
        }

        // a new document as Host.exe makes it for a missing file
        protected void New(string iFile, bool iCodeGeneration, bool iSimulation = false)
        {
            // The file does not exist yet, so the document handler starts out unsaved.
            _provider = new VSDServiceProvider(Path.Combine(_folder, iFile));
            // Added after the provider's own services; AddService replaces any earlier entry for
            // the same type.
            _provider.AddService(typeof(DLGDialogConfiguration), new DLGDialogConfiguration { UseCodeGeneration = iCodeGeneration, UseSimulation = iSimulation });
            _editor = (VSDEditorController)_provider.GetVSDService(typeof(VSDIEngineEditorController));
            // Hooked before the document opens, so every later change is counted, including those
            // after Reopen.
            _editor.ModelChanged += (iSender, iArgs) => _changes++;
            _factory.InitExtension(_provider);
            Open(_factory.CreateNewInstance(DocumentInfo));
        }

        protected void Open(VSDModelObject iNode)
        {
            _document = (DLGDialogDocument)_factory.OpenInstance(iNode, _provider);
            _handler = (VSDDocumentHandler)_provider.GetVSDService(typeof(VSDIEngineDocumentHandler));
            // Must come before Start, which saves the handler's Document for the first snapshot
            // and would fail on null.
            _handler.Document = _document;
            // Resets the undo history to the opened state, so after Reopen undo cannot go back
            // past it.
            _editor.Start();
            _general = (DLGGeneralDesignController)_document.GetDesignView();
            _design = _general.DesignController;
            _callbacks = _general.CallbacksController;
            if (!_viewSize.IsEmpty)
                _general.GetDesignView().Size = _viewSize;
            _design.Refresh();
        }

        protected void Reopen()
        {
            // Opens a new document from the saved XML and replaces the document and controller
            // fields; the provider, editor, handler and _changes carry over.
            Open(VSDModelObject.FromXml(_document.Save().ToXml()));
        }

        protected void Execute(DLGCommandType iCommand, DLGCommandExecutionArgs iArgs = null)
        {
            ((DLGICommandExecutionService)_document.GetVSDService(typeof(DLGICommandExecutionService))).ExecuteCommand(iCommand, iArgs);
        }

        // a point on the line after the last column, in the first row
        protected Point NewCol()
        {
            int[] cols = Root.LayoutManager.DrawingColsPositions;
            // Example: with the root at (20, 30), the last column line at 200 and the first row
            // line at 0, the point is (223, 40).
            return new Point(Root.DrawingPosition.Left + cols[cols.Length - 1] + 3, Root.DrawingPosition.Top + Root.LayoutManager.DrawingRowsPositions[0] + 10);
        }

        protected DLGWidget Create(string iType, Point iPosition)
        {
            // Picks the widget type as the toolbox would hand it over, then places it with a
            // click; the result is whatever the controller has selected afterwards.
            _design.ToolboxSelectionChanged(new VSDDataObject(iType));
            Click(iPosition);
            return _design.SelectedWidget;
        }

        protected void Click(Point iPosition)
        {
            // Calls the controller's handlers directly in the order move, down, up, bypassing the
            // surface control.
            _design.MouseMove(iPosition);
            _design.MouseDown(iPosition);
            _design.MouseUp(iPosition);
        }

        // the design view's context menu as a right click at iPosition opens it
        protected List<ToolStripItem> ContextMenu(Point iPosition)
        {
            // A right-button press raised on the drawing surface builds its context menu, and the
            // items are read from the surface's ContextMenuStrip.
            Raise(_design.DrawingSurface, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, iPosition.X, iPosition.Y, 0));
            return _design.DrawingSurface.ContextMenuStrip.Items.Cast<ToolStripItem>().ToList();
        }

        protected ToolStripItem MenuItem(Point iPosition, string iText)
        {
            // First throws if the menu has no item with this text.
            return ContextMenu(iPosition).First(i => i.Text == iText);
        }

        protected static Point Center(DLGWidget iWidget)
        {
            Rectangle p = iWidget.DrawingPosition;
            // Integer division: a widget at Left 10 with Width 75 gives x = 10 + 37 = 47.
            return new Point(p.Left + p.Width / 2, p.Top + p.Height / 2);
        }

        /// <summary>
        /// Lazy and depth-first: each child is yielded before its own descendants.
        /// </summary>
        protected static IEnumerable<T> Find<T>(Control iParent) where T : Control
        {
            foreach (Control child in iParent.Controls)
            {
                if (child is T)
                    yield return (T)child;
                foreach (T found in Find<T>(child))
                    yield return found;
            }
        }

        protected static void Raise(Control iControl, string iMethod, EventArgs iArgs)
        {
            // Looks up a non-public instance method taking exactly the argument's runtime type;
            // inherited protected ones are found too. Overrides run through virtual dispatch, so
            // the handlers run without a message loop.
            iControl.GetType().GetMethod(iMethod, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { iArgs.GetType() }, null)
                .Invoke(iControl, new object[] { iArgs });
        }
    }
}
