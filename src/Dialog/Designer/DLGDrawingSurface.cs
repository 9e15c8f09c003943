/*
 * Turns keyboard input on a drawing surface into parameterless events: Ctrl press and release,
 * Ctrl+C, Ctrl+V, Delete and Escape.
 */
using System.ComponentModel;
using System.Windows.Forms;

using com.quavanex.alsavel.codegen.Dialog.Model;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
	internal class DLGDrawingSurface : com.quavanex.alsavel.codegen.Infra.Interfaces.VSDPictureBox
	{
		public event DLGEmptyHandler Delete;
		public event DLGEmptyHandler Copy;
		public event DLGEmptyHandler Paste;
		public event DLGEmptyHandler Cancel;
		public event DLGEmptyHandler CtrlDown;
		public event DLGEmptyHandler CtrlUp;

		private bool _ctrlDown;

		public DLGDrawingSurface()
		{
			// Lets the control take focus, so it receives key events.
			SetStyle( ControlStyles.Selectable, true );
			// Records whether Ctrl is already held when the surface is created.
			_ctrlDown = 0 != ( Control.ModifierKeys & Keys.Control );
		}
		
		protected override void OnKeyDown( KeyEventArgs e )
		{
			if( Keys.ControlKey == e.KeyCode )
			{
				if( null != CtrlDown )
					CtrlDown();
			}
			// The key tests are separate ifs, not else-ifs, so one key press can raise more than
			// one event; Ctrl+Delete raises Delete, for example.
			if( e.Control )
			{
                if (Keys.C == e.KeyCode)
                {
                    if (null != Copy)
                        Copy();
                }
                else if (Keys.V == e.KeyCode)
                {
                    if (null != Paste)
                        Paste();
                }
			}
			if( Keys.Delete == e.KeyCode )
			{
				if( null != Delete ) Delete();
			}
			if( Keys.Escape == e.KeyCode )
			{
				if( null != Cancel ) Cancel();
			}
			
			// The base call comes after the custom events, so subscribers to the standard KeyDown
			// event are notified last.
			base.OnKeyDown( e );
		}

        protected override void OnKeyUp( KeyEventArgs e )
		{
			if( Keys.ControlKey == e.KeyCode )
			{
				if( null != CtrlUp )
					CtrlUp();
			}
			base.OnKeyUp( e );
		}
	}
}
