/*
 * Paints the dialog-box widget as a whole window: frame and title bar, title text, content
 * background, caption buttons, and a right-aligned row of bottom buttons chosen from the dialog's
 * flags. The public Draw first tries themed drawing when visual styles are supported. If that
 * throws, it repaints everything with hand-drawn gradients, lines and small glyphs. Both paths use
 * a 30-pixel title bar and the same content inset and bottom-button row. Bottom buttons are laid
 * out right to left through one x coordinate passed by reference.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using com.quavanex.alsavel.codegen.Dialog.Model;
using com.quavanex.alsavel.codegen.Infra.Interfaces;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{    
	// Renderer for the DialogBox widget.

	internal class DLGDialogRenderer : DLGIRenderer
	{	
		// Font used to draw the dialog's title
		private Font  _dialogFont;
		
		// Brush used to fill the dialog's background
		private Brush _backgroundBrush;
		
		// Constructor
		public DLGDialogRenderer() : base()
		{
			// The title font is bold 10-point in the default control font family. It and the
			// background brush are built once and reused on every draw.
			_dialogFont = new Font	(Control.DefaultFont.FontFamily, 10f, FontStyle.Bold);
			_backgroundBrush = new SolidBrush (DLGColors.DialogBackgroundColor);
		}	
			
		// Draw a DLGDialog with the visual style "Microsoft Windows XP" (if visual styles are enabled)
		public void Draw(DLGWidget iWidget, Graphics iGraphics)
		{
			// this method either dissplay with visual style if they are enab or without.
			// it works even if SO VC not installed.
			try 
			{
				// Any exception from the themed pass falls through to a complete repaint without
				// styles. VisualStyleRenderer throws, for example, when the current theme does not
				// define a requested element. Since the themed pass may already have drawn part of
				// the frame, the fallback paints over it.
				Draw(iWidget, iGraphics, VisualStyleRenderer.IsSupported);
			}
			catch 
			{
				// We find this Exception, but have no idea of how we can solve it to find what's wrong with VisualStyle.
				Draw(iWidget, iGraphics, false);
			}

		}	
		
		private void Draw(DLGWidget iWidget, Graphics iGraphics, bool iUseVisualStyles)
		{
			// We draw the dialog border and title bar
			DLGDialog dialog = (DLGDialog)iWidget;

            // Rectangle is a struct, so this copy and the copies taken from it can be shifted
            // freely without moving the widget.
            Rectangle bounds = dialog.DrawingPosition;
			if (iUseVisualStyles)
			{
				// Rendering of the title bar
				Rectangle r=bounds;
				// The title bar is a fixed 30 pixels high. The side borders start below it, and
				// the content area is offset by the same amount.
				r.Height = 30;
				VisualStyleRenderer renderer = new VisualStyleRenderer(VisualStyleElement.Window.Caption.Active);
				renderer.DrawBackground(iGraphics,r);
				
				// Rendering of the left border
				r=bounds;
				r.Width=4;
				r.Y += 30;
				r.Height -= 30;
				renderer = new VisualStyleRenderer(VisualStyleElement.Window.FrameLeft.Active);
				renderer.DrawBackground(iGraphics,r);
				
				// Rendering of the rigth border
				r=bounds;
				// The right border starts 4 pixels before Right, so it covers the last 4 columns
				// inside the rectangle.
				r.X = r.Right-4;	
				r.Width =4;
				r.Y += 30;
				r.Height -= 30;
				renderer = new VisualStyleRenderer(VisualStyleElement.Window.FrameRight.Active);
				renderer.DrawBackground(iGraphics,r);
				
				// Rendering of the lower border
				r=bounds;
				// The bottom border is 5 pixels high and is drawn over the lower ends of both side
				// borders.
				r.Y=r.Bottom-5;
				r.Height=5;
				renderer = new VisualStyleRenderer(VisualStyleElement.Window.FrameBottom.Active);
				renderer.DrawBackground(iGraphics,r);					
			}
			else
			{		
				// Rendering of the title bar
				Rectangle r=bounds;
				r.Height = 30;
				// The caption fades horizontally from CaptionDarkBlue on the left to
				// CaptionLightBlue on the right.
				LinearGradientBrush brush = new LinearGradientBrush(r,DLGColors.CaptionDarkBlue,DLGColors.CaptionLightBlue,LinearGradientMode.Horizontal);
				iGraphics.FillRectangle(brush, r);
				brush.Dispose();
						
				// Rendering of the borders
				Pen pen1 = new Pen(DLGColors.LightLightGray);
				Pen pen2 = new Pen(DLGColors.White);
				Pen pen3 = new Pen(DLGColors.WindowBorderGray);
				Pen pen4 = new Pen(DLGColors.ComponentColor);
				Pen pen5 = new Pen(DLGColors.DarkGray);
				Pen pen6 = new Pen(DLGColors.LightGray);
			
				// Left light border
				Point p0 = bounds.Location;
				Point p1 = new Point(bounds.X,bounds.Bottom-1);				
				iGraphics.DrawLine(pen1, p0, p1);
				p1 = new Point(bounds.Right,bounds.Y);					
				iGraphics.DrawLine(pen1, p0, p1);
				
				// Left white border
				p0.X +=1;p0.Y +=1;
				p1.X = p0.X; p1.Y = bounds.Bottom-2;
				iGraphics.DrawLine(pen2, p0, p1);
				p1.X = bounds.Right-1;  p1.Y = p0.Y;
				iGraphics.DrawLine(pen2, p0, p1);
				
				// Left grey border
				p0.X +=1;p0.Y +=1;
				p1.X = p0.X; p1.Y = bounds.Bottom-3;
				iGraphics.DrawLine(pen3, p0,p1);
				p1.X = bounds.Right-2;  p1.Y = p0.Y;
				iGraphics.DrawLine(pen3, p0, p1);
				
				// Left component-colored border
				p0.X +=1;p0.Y +=1;
				p1.X = p0.X; p1.Y = bounds.Bottom-4;
				iGraphics.DrawLine(pen4, p0, p1);
				p1.X = bounds.Right-3;  p1.Y = p0.Y;
				iGraphics.DrawLine(pen4, p0, p1);
				
				// Right dark border
				p0.X=bounds.Right;p0.Y=bounds.Bottom;
				p1.X=bounds.X;p1.Y=bounds.Bottom;
				iGraphics.DrawLine(pen5, p0 ,p1);
				p1.X=bounds.Right;p1.Y=bounds.Y+1;
				iGraphics.DrawLine(pen5,p0,p1);
				
				// Right light border
				p0.X -=1;p0.Y -=1;
				p1.X = p0.X; p1.Y = bounds.Top+2;
				iGraphics.DrawLine(pen6, p0 ,p1);
				p1.X = bounds.Left+1;p1.Y=p0.Y;
				iGraphics.DrawLine(pen6, p0, p1);
				
				// Right grey border
				p0.X -=1;p0.Y -=1;
				p1.X = p0.X; p1.Y = bounds.Top+3;
				iGraphics.DrawLine(pen3, p0, p1);
				p1.X = bounds.Left+2;p1.Y=p0.Y;
				iGraphics.DrawLine(pen3, p0, p1);
				
				// Right component-colored border
				p0.X -=1;p0.Y -=1;
				p1.X = p0.X; p1.Y = bounds.Top+4;
				iGraphics.DrawLine(pen4, p0, p1);
				p1.X = bounds.Left+3;p1.Y=p0.Y;
				iGraphics.DrawLine(pen4, p0, p1);

                pen1.Dispose();
                pen2.Dispose();
                pen3.Dispose();
                pen4.Dispose();
                pen5.Dispose();
                pen6.Dispose(); 
			}
								
			// We draw the dialog title
			Rectangle captionPos = new Rectangle();
			// The title starts 10 pixels in and 8 pixels down. Its width is the dialog width minus
			// 100 so it stops short of the caption buttons; a 400-pixel dialog leaves 300.
			// EndEllipsis shortens longer titles with an ellipsis.
			captionPos.X = bounds.X +10;
			captionPos.Y = bounds.Y + 8;
			captionPos.Width = dialog.DrawingPosition.Width - 100;
			captionPos.Height = 20;
			TextRenderer.DrawText(iGraphics, dialog.Title, _dialogFont, captionPos, Color.White, TextFormatFlags.EndEllipsis);

			// We fill the content background, then draw Min, Max and Close Button
			Rectangle contentPos = new Rectangle(bounds.Location, bounds.Size);
			// Content is inset 5 pixels on the left, right and bottom and starts below the title
			// bar. For example, a 400x300 dialog gets a 390x265 area at offset (5,30).
			contentPos.X += 5;
			contentPos.Y += 30;
			contentPos.Width -= 2 * 5;
			contentPos.Height -= 30+ 5;
			iGraphics.FillRectangle(_backgroundBrush, contentPos);
			
			if (iUseVisualStyles)
			{
				// The themed close button is 21x21 with its right edge 6 pixels inside the frame.
				// Each further caption button steps 23 pixels left, leaving a 2-pixel gap.
				Rectangle r = new Rectangle(bounds.Right-27 , bounds.Top+6 , 21 , 21);
                VisualStyleRenderer renderer = new VisualStyleRenderer(VisualStyleElement.Window.CloseButton.Normal);
				renderer.DrawBackground(iGraphics, r);
                // A title-bar help button replaces the maximise and minimise buttons. Those two
                // appear only when there is no help button and NotResizable is false.
                if (dialog.TitleBarHelpButton) 
                {
                    r.X -= 23;
                    renderer = new VisualStyleRenderer(VisualStyleElement.Window.HelpButton.Normal);
                    renderer.DrawBackground(iGraphics, r);                    
                }
                else
                {
                    if (!dialog.NotResizable)
                    {
                        r.X -= 23;
                        renderer = new VisualStyleRenderer(VisualStyleElement.Window.MaxButton.Normal);
                        renderer.DrawBackground(iGraphics, r);                        
                        
                        r.X -= 23;
                        renderer = new VisualStyleRenderer(VisualStyleElement.Window.MinButton.Normal);
                        renderer.DrawBackground(iGraphics, r);
                    }
                }
			}
			else
			{
				// The unthemed caption glyphs use their own bold 11-point font, which is created
				// and disposed within this branch.
				Font smallerFont = new Font (Control.DefaultFont.FontFamily, 11f, FontStyle.Bold);
				
				// We Draw the close button
				Rectangle r = default(Rectangle);
				// The close button is 16x21 with its right edge 6 pixels inside. The help or
				// maximise button steps 19 pixels left, a 3-pixel gap, and minimise steps a
				// further 17, a 1-pixel gap.
				r.X =bounds.Right-22; r.Y=bounds.Top+6 ; r.Width=16 ; r.Height=21;

                SolidBrush brush = new SolidBrush(DLGColors.ComponentColor);
                iGraphics.FillRectangle(brush, r);                    
                DLGPushButtonRenderer.DrawCheckableButton(r, false, iGraphics);				
				TextRenderer.DrawText(iGraphics,"x", smallerFont, new Point(r.X + 1,r.Y), Color.Black);
                if (dialog.TitleBarHelpButton) 
                {
                    r.X -= 19;
                    iGraphics.FillRectangle(brush, r);
                    DLGPushButtonRenderer.DrawCheckableButton(r, false, iGraphics);				                
                    TextRenderer.DrawText(iGraphics,"?", smallerFont, new Point(r.X , r.Y+1 ), Color.Black);
                }
                else
                {
                    if (!dialog.NotResizable)
                    {
                        r.X -= 19;
                        iGraphics.FillRectangle(brush, r);
                        DLGPushButtonRenderer.DrawCheckableButton(r, false, iGraphics);				
                                        
                        // The maximise glyph is a 9x8 outline with a second line one pixel below
                        // its top, so its top edge is two pixels thick.
                        Rectangle maxButtonRect = r;
                        maxButtonRect.X += 3; 
                        maxButtonRect.Y += 6; 
                        maxButtonRect.Width = 9;
                        maxButtonRect.Height = 8;
                        iGraphics.DrawRectangle(Pens.Black, maxButtonRect);
                        iGraphics.DrawLine(Pens.Black, maxButtonRect.X + 1, maxButtonRect.Y + 1, maxButtonRect.X + 8, maxButtonRect.Y + 1);
                        
                        r.X -= 17;
                        iGraphics.FillRectangle(brush, r);
                        DLGPushButtonRenderer.DrawCheckableButton(r, false, iGraphics);				
                                        
                        // The minimise glyph is a 6x2 bar placed 13 pixels below the button's top.
                        Rectangle minButtonRect = r;
                        minButtonRect.X += 5; 
                        minButtonRect.Y += 13; 
                        minButtonRect.Width = 6;
                        minButtonRect.Height = 2;
                        iGraphics.FillRectangle(Brushes.Black, minButtonRect);                        
                    }
                }
                
                brush.Dispose();
                smallerFont.Dispose();
            }
			
			// We Draw the ok/apply/close/cancel button
			int buttonX = bounds.Right - 10;
			int buttonY = bounds.Bottom - 33;
			// A null image is tolerated: DrawBottomBtn skips that button and leaves buttonX
			// unchanged.
			Bitmap cancelBtn = VSDGlobalResourceHandler.GetImage("AlsaVelIDDV6CancelBtn.png");
			Bitmap okBtn = VSDGlobalResourceHandler.GetImage("AlsaVelIDDV6OKBtn.png");
			Bitmap applyBtn = VSDGlobalResourceHandler.GetImage("AlsaVelIDDV6ApplyBtn.png");
			Bitmap closeBtn = VSDGlobalResourceHandler.GetImage("AlsaVelIDDV6DialogBtn.png");
            		
			// Only the first set flag in this chain counts, so UseOKCancelPreviewButtons wins over
			// UseOKApplyCloseButtons. Because drawing runs right to left, OK ends up leftmost. The
			// preview button reuses the close-button image.
			if (dialog.UseOKCancelPreviewButtons)
			{
				DrawBottomBtn(iGraphics, closeBtn, dialog.PreviewBtnTitle, ref buttonX, buttonY, dialog.PreviewBtnEnabled); 
				DrawBottomBtn(iGraphics, cancelBtn, dialog.CancelBtnTitle,ref buttonX, buttonY, dialog.CancelBtnEnabled);
				DrawBottomBtn(iGraphics, okBtn, dialog.OKBtnTitle, ref buttonX, buttonY, dialog.OKBtnEnabled);
			}
			else if (dialog.UseOKApplyCloseButtons)
			{
				// The close label here is the fixed text "Close", not a title read from the
				// dialog.
				DrawBottomBtn(iGraphics, closeBtn, "Close", ref buttonX, buttonY, dialog.CloseBtnEnabled);
				DrawBottomBtn(iGraphics, applyBtn, dialog.ApplyBtnTitle,ref buttonX, buttonY, dialog.ApplyBtnEnabled);
				DrawBottomBtn(iGraphics, okBtn, dialog.OKBtnTitle, ref buttonX, buttonY, dialog.OKBtnEnabled);
			}
			else if (dialog.UseCloseButton)
			{
				DrawBottomBtn(iGraphics, closeBtn, "Close", ref buttonX, buttonY, dialog.CloseBtnEnabled);
			}
            else if( ! dialog.NoButtons )
            {               
                    // Individual flags draw right to left as help, cancel, apply, then OK. Help is
                    // left out when the title bar already shows a help button.
                    bool buttonDrawn=false;
                    if (dialog.UseHelpButton &&  ! dialog.TitleBarHelpButton )
                    {
                        DrawBottomBtn(iGraphics, closeBtn, dialog.HelpBtnTitle, ref buttonX, buttonY, dialog.HelpBtnEnabled);
                        buttonDrawn = true;
                    }
                    if (dialog.UseCancelButton)
                    {
                        DrawBottomBtn(iGraphics, cancelBtn, dialog.CancelBtnTitle, ref buttonX, buttonY, dialog.CancelBtnEnabled);
                        buttonDrawn = true;
                    }
                    if (dialog.UseApplyButton)
                    {
                        DrawBottomBtn(iGraphics, applyBtn, dialog.ApplyBtnTitle, ref buttonX, buttonY, dialog.ApplyBtnEnabled);
                        buttonDrawn = true;
                    }
                    if (dialog.UseOKButton)
                    {
                        DrawBottomBtn(iGraphics, okBtn, dialog.OKBtnTitle, ref buttonX, buttonY, dialog.OKBtnEnabled);
                        buttonDrawn = true;
                    }
                    // If none of the individual flags is set, a default help, cancel and OK row is
                    // drawn, again leaving out help when it is in the title bar.
                    if (!buttonDrawn)
                    {
                        if (!dialog.TitleBarHelpButton)
                            DrawBottomBtn(iGraphics, closeBtn, dialog.HelpBtnTitle, ref buttonX, buttonY, dialog.HelpBtnEnabled);
                        DrawBottomBtn(iGraphics, cancelBtn, dialog.CancelBtnTitle, ref buttonX, buttonY, dialog.CancelBtnEnabled);
                        DrawBottomBtn(iGraphics, okBtn, dialog.OKBtnTitle, ref buttonX, buttonY, dialog.OKBtnEnabled);
                    }                
            }			
		}
		
		// draws a Button on the Title Bar : Min, Max, Close
		// x is modified to know exactly where the button has been drawn
		private void DrawTitleBtn(Graphics iGraphics, Bitmap image, ref int x,int y)
		{
			// Steps x left by the image width and draws the image there unscaled. It then leaves a
			// further 2-pixel gap for the next button.
			x = x - image.Width;
			iGraphics.DrawImageUnscaled(image, x, y);
			
			Rectangle bounds = default(Rectangle);
			bounds.X = x ;
			bounds.Y = y;
			bounds.Width = image.Width;
			bounds.Height = image.Height;

			x = x - 2;
		}
		
		// draws a Button on the bottom : OK, Apply, Close, Cancel.
		// x is modified to know exactly where the button has been drawn
		private void DrawBottomBtn(Graphics iGraphics, Bitmap image,String iText, ref int x,int y, bool isEnabled)
		{
			if (image == null) return;
			// For example, x=390 with a 75-pixel-wide image draws the button at 315 and leaves x
			// at 313 for the next one.
			x = x - image.Width;
			iGraphics.DrawImageUnscaled(image, x, y);
			
			// We draw the text centered on the button image
			Rectangle textBounds = default(Rectangle);
			textBounds.X = x ;
			textBounds.Y = y;
			textBounds.Width = image.Width;
			textBounds.Height= image.Height;

			// The label is centred over the whole image, and the enabled flag is passed on to the
			// text renderer.
			DLGTextRenderer.DrawTextCentered(iText, textBounds, isEnabled, iGraphics);

			x = x - 2;
		}		
	}
}
