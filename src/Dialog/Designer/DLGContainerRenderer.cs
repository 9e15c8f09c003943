/*
 * Paints a container widget as the sunken editor-style border with both scroll bars inside the
 * same rectangle, then lays the translucent invisible colour over it when the widget is hidden.
 * The border call does not fill the interior.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using com.quavanex.alsavel.codegen.Dialog.Model;
using com.quavanex.alsavel.codegen.Infra.Interfaces;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{    
	internal class DLGContainerRenderer : DLGIRenderer
	{		
		// To draw the scroll bars
		private DLGScrollBarRenderer _scrollRenderer;
		
		public DLGContainerRenderer() : base()
		{
			_scrollRenderer = new DLGScrollBarRenderer();
		}	
		
        // Draw a Widget
		public void Draw(DLGWidget iWidget, Graphics iGraphics)
		{ 
			// Draw the container's border
			DLGEditorRenderer.RenderEditorBorder(iWidget.DrawingPosition, iWidget.Enabled, iGraphics);	
			
			// Draw the scroll bars
			_scrollRenderer.DrawBothScrollBars(iWidget.DrawingPosition,iGraphics);			
            

            if (!iWidget.Visible)
            {
                SolidBrush brush = new SolidBrush(DLGColors.InvisibleColor);
                iGraphics.FillRectangle(brush, iWidget.DrawingPosition);
                brush.Dispose();
            }
		}
		
				
	}
}
