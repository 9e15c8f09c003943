/*
 * Paints a check-button widget in one of three looks. When it has a normal icon, the push-button
 * renderer draws a checkable button with the icon. When UseButtonLook is set, it draws a checkable
 * button with the title inside. Otherwise it draws a 12-pixel check box followed by the title.
 * Every path ends by covering the widget's whole drawing rectangle with the translucent invisible
 * colour if the widget is hidden; the icon path does this itself before returning early.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using com.quavanex.alsavel.codegen.Dialog.Model;
using com.quavanex.alsavel.codegen.Infra.Interfaces;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
	internal class DLGCheckButtonRenderer : DLGIRenderer
	{
		public DLGCheckButtonRenderer() : base()
		{   
		}
	
		public void Draw(DLGWidget iWidget, Graphics iGraphics)
		{ 
			// The cast throws InvalidCastException if this renderer is handed any widget other
			// than a DLGCheckButton.
			DLGCheckButton checkButton = (DLGCheckButton) iWidget;
			
			if(iWidget.IconNormal != null)
			{
			
				DLGPushButtonRenderer.DrawCheckableButton(checkButton.DrawingPosition, checkButton.Checked, iGraphics); 
				DLGPushButtonRenderer.DrawIcon (iWidget,iGraphics); 
				
                if (!iWidget.Visible)
                {
                    SolidBrush brush = new SolidBrush(DLGColors.InvisibleColor);
                    iGraphics.FillRectangle(brush, iWidget.DrawingPosition);
                    brush.Dispose();
                }
				
				// Returning here keeps the icon look from also running the box or button-look
				// drawing below, which is why the hidden-widget overlay is repeated inside this
				// branch.
				return;
			}	
				
			if( ! checkButton.UseButtonLook )
			{
				Point p= checkButton.DrawingPosition.Location;				
				// We draw the widget
				
				Rectangle textRectangle = checkButton.DrawingPosition;
				Size checkBoxSize = new Size(12,12);
				// The title starts 12 pixels right of the widget's left edge. Its top is the
				// widget's vertical middle minus half the box height, and its height is fixed at
				// 20 whatever the widget's height. For example, Y=100 and Height=30 give y=115 and
				// a text top of 109.
				textRectangle.X += checkBoxSize.Width;
				textRectangle.Width -= checkBoxSize.Width;
				int y=textRectangle.Y + textRectangle.Height/2;
				textRectangle.Y=y-checkBoxSize.Height/2;
				textRectangle.Height=20;

				// The box takes the text's top so that box and label sit on the same row.
				p.Y=textRectangle.Y;
				
				Rectangle rect = new Rectangle(p,checkBoxSize);
				iGraphics.FillRectangle(Brushes.White, rect);
				
				Pen pen;
				if( checkButton.Enabled )
					pen = Pens.Black;
				else 
					pen = new Pen(Color.FromArgb(127, 157, 185));
				
				iGraphics.DrawRectangle(pen, rect);			
				// Pens.Black is a shared system pen, so only the pen created for the disabled
				// state is disposed.
				if( ! checkButton.Enabled )
					pen.Dispose();
				
				// Moving the top-left corner in by one pixel keeps the inner fill from painting
				// over the outline.
				rect.X+=1;
				rect.Y+=1;
				rect.Width-=1;
				rect.Height-=1;
        
				if( ! checkButton.Enabled )
				{
					SolidBrush b = new SolidBrush(Color.FromArgb(218, 218, 218));
					iGraphics.FillRectangle(b, rect);
					b.Dispose();
				}
				
				if( checkButton.Checked )
				{
					SolidBrush b ;
					if ( checkButton.Enabled )
						b = new SolidBrush(Color.FromArgb(242, 162, 87));
					else
						b = new SolidBrush(Color.FromArgb(210, 167, 125));
						
					// The check mark is inset one more pixel on every side. The 12x12 box gives an
					// 11x11 interior after the first inset and a 9x9 filled square here.
					rect.X+=1;
					rect.Y+=1;
					rect.Width-=2;
					rect.Height-=2;
					iGraphics.FillRectangle(b, rect);	
					b.Dispose();
				}
				
				// We draw the text
				DLGTextRenderer.DrawText(checkButton.Title, textRectangle, checkButton.Enabled,iGraphics);					
			}
			else
			{			
				Rectangle bounds =  checkButton.DrawingPosition;
				DLGPushButtonRenderer.DrawCheckableButton(bounds,  checkButton.Checked,  iGraphics);													
				// We draw the text
				bounds.Y+=2;
				bounds.Height-=2;
				DLGTextRenderer.DrawText(checkButton.Title, bounds, checkButton.Enabled,iGraphics);	
			}

            // The overlay is drawn last so the translucent layer lies over everything painted for
            // the widget.
            if (!iWidget.Visible)
            {
                SolidBrush brush = new SolidBrush(DLGColors.InvisibleColor);
                iGraphics.FillRectangle(brush, iWidget.DrawingPosition);
                brush.Dispose();
            }
			
		  }	
	}
}
