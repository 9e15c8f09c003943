/*
 * Draws scroll bars for the designer, either with the system visual styles or with a classic look
 * built from bevels, a flat fill and a small arrow bitmap. The public vertical and horizontal
 * methods try visual styles when supported and fall back to the classic look if that throws. Draw
 * for a scroll bar widget always uses the classic look. List boxes use the vertical bar, and
 * DrawBothScrollBars lays out a pair that meet without overlapping.
 */
using System.Drawing;
using System.Windows.Forms.VisualStyles;
using com.quavanex.alsavel.codegen.Dialog.Model;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
  internal class DLGScrollBarRenderer : DLGIRenderer
  {
    private Bitmap    _arrowImage;
    private Bitmap    _disabledArrowImage;

    /// <summary>
    /// Bar thickness and arrow-button length in pixels: a vertical bar is 17 wide with 15-tall
    /// arrow buttons, and a horizontal bar is 17 tall with 15-wide arrow buttons.
    /// </summary>
    private int    _scrollWidth = 17;
    private int    _scrollHeight = 15;

    public DLGScrollBarRenderer()
    {
      _arrowImage = new Bitmap(7, 4);
      _disabledArrowImage = new Bitmap(7, 4);

      Color    bgColor = DLGColors.ComponentColor;
      Color    fgColor = System.Drawing.Color.Black;
      Color    disColor = System.Drawing.Color.DarkGray;

      // Builds a downward-pointing 7x4 triangle: row y fills x from y up to 6-y, so the rows hold
      // 7, 5, 3 and 1 pixels.
      for (int y = 0;  y < 4;  ++y)
      {
        for (int x = 0;  x < 7;  ++x)
        {
          if (x >= y && x < 7 - y)
          {
            _arrowImage.SetPixel(x, y, fgColor);
            _disabledArrowImage.SetPixel(x, y, disColor);
          }
          else
          {
            _arrowImage.SetPixel(x, y,  bgColor);
          }
        }
      }
    }

    public void Draw(DLGWidget iWidget, Graphics iGraphics)
    {
      DLGScrollBar scrollBar = (DLGScrollBar)iWidget;
      // False is passed directly, so the widget itself never uses visual styles.
      if (scrollBar.Direction == DLGDirectionHV.DLGHorizontalDirection)
        DrawHorizontalScrollBar(scrollBar.DrawingPosition, iGraphics, false);
      else
        DrawVerticalScrollBar(scrollBar.DrawingPosition, iGraphics, false);

      if (!iWidget.Visible)
      {
        SolidBrush invisBrush = new SolidBrush(DLGColors.InvisibleColor);
        iGraphics.FillRectangle(invisBrush, iWidget.DrawingPosition);
        invisBrush.Dispose();
      }

    }


    /// <summary>
    /// Any exception from the visual-style path is swallowed, and the classic look is then drawn
    /// over whatever part was already painted.
    /// </summary>
    public void  DrawVerticalScrollBar(Rectangle iBounds, Graphics iGraphics)
    {
      if (VisualStyleRenderer.IsSupported)
      {
        try
        {
          DrawVerticalScrollBar(iBounds, iGraphics, true);
          return;
        }
        catch {}
      }

      DrawVerticalScrollBar(iBounds, iGraphics, false);
    }

    private void  DrawVerticalScrollBar(Rectangle iBounds, Graphics iGraphics, bool iUseVisualStyles)
    {
      // The track runs along the right edge; for bounds X=0 and Width=100 it starts at x 83. With
      // visual styles it is cut by 15 pixels at each end, so the thumb image fills only the track
      // between the arrow buttons.
      Rectangle  scrollGrabberRect = iBounds;
      scrollGrabberRect.X = scrollGrabberRect.Right - _scrollWidth;
      scrollGrabberRect.Width = _scrollWidth;

      if (iUseVisualStyles)
      {
        scrollGrabberRect.Y += _scrollHeight;
        scrollGrabberRect.Height -= (2 * _scrollHeight);

        // Vertical

        VisualStyleRenderer  renderer =  new VisualStyleRenderer(VisualStyleElement.ScrollBar.ThumbButtonVertical.Normal);

        renderer.DrawBackground(iGraphics, scrollGrabberRect);

        renderer =  new VisualStyleRenderer(VisualStyleElement.ScrollBar.GripperVertical.Normal);
        renderer.DrawBackground(iGraphics, scrollGrabberRect);
      }
      else
      {
        // The classic track is a flat fill, and the arrow buttons drawn next cover its ends.
        using (SolidBrush fillBrush = new SolidBrush(DLGColors.ComponentColor)) iGraphics.FillRectangle(fillBrush, scrollGrabberRect);
      }

      Point    arrowSpot = new Point();

      arrowSpot.X = iBounds.Right - _scrollWidth;
      arrowSpot.Y = iBounds.Y;

      Rectangle   arrowBtnRect = new Rectangle(arrowSpot.X, arrowSpot.Y, _scrollWidth, _scrollHeight);

      Bitmap    rotImage = null;
      if (iUseVisualStyles)
      {
        VisualStyleRenderer  renderer =  new VisualStyleRenderer(VisualStyleElement.ScrollBar.ArrowButton.UpNormal);
        renderer.DrawBackground(iGraphics, arrowBtnRect);
      }
      else
      {
        // Classic arrows use a copy of the triangle flipped vertically so that it points up,
        // offset 5 pixels into the button.
        DLGPushButtonRenderer.DrawCheckableButton(arrowBtnRect, false, iGraphics);

        arrowSpot.X += 5;
        arrowSpot.Y += 5;

        rotImage = new Bitmap(_arrowImage);
        rotImage.RotateFlip(RotateFlipType.Rotate180FlipX);

        iGraphics.DrawImage(rotImage, arrowSpot);
      }


      arrowSpot.X = iBounds.Right - _scrollWidth;
      arrowSpot.Y = iBounds.Bottom - _scrollHeight;

      arrowBtnRect = new Rectangle(arrowSpot.X,  arrowSpot.Y, _scrollWidth, _scrollHeight);

      if (iUseVisualStyles)
      {
        VisualStyleRenderer  renderer =  new VisualStyleRenderer(VisualStyleElement.ScrollBar.ArrowButton.DownNormal);
        renderer.DrawBackground(iGraphics, arrowBtnRect);
      }
      else
      {
        DLGPushButtonRenderer.DrawCheckableButton(arrowBtnRect, false, iGraphics);

        arrowSpot.X += 5;
        arrowSpot.Y += 6;

        // Flipping the same copy again restores the downward triangle for the bottom button. The
        // copy is null only in the visual-style path, which draws no bitmap.
        if(rotImage != null)
        {
          rotImage.RotateFlip(RotateFlipType.Rotate180FlipX);
          iGraphics.DrawImage(rotImage, arrowSpot);
          rotImage.Dispose();
        }
      }
    }


    public void  DrawHorizontalScrollBar(Rectangle iBounds, Graphics iGraphics)
    {
      if (VisualStyleRenderer.IsSupported)
      {
        try
        {
          DrawHorizontalScrollBar(iBounds, iGraphics, true);
          return;
        }
        catch {}
      }

      DrawHorizontalScrollBar(iBounds, iGraphics, false);
    }

    private void  DrawHorizontalScrollBar(Rectangle iBounds, Graphics iGraphics, bool iUseVisualStyles)
    {
      // Mirrors the vertical layout: the 17-pixel track lies along the bottom edge, and the arrow
      // buttons are 15 wide and 17 tall.
      Rectangle  scrollGrabberRect = iBounds;
      scrollGrabberRect.Y = scrollGrabberRect.Bottom - _scrollWidth;
      scrollGrabberRect.Height = _scrollWidth;

      if (iUseVisualStyles)
      {
        scrollGrabberRect.X += _scrollHeight;
        scrollGrabberRect.Width -= (2 * _scrollHeight);

        VisualStyleRenderer  renderer =  new VisualStyleRenderer(VisualStyleElement.ScrollBar.ThumbButtonHorizontal.Normal);

        renderer.DrawBackground(iGraphics, scrollGrabberRect);

        renderer =  new VisualStyleRenderer(VisualStyleElement.ScrollBar.GripperHorizontal.Normal);
        renderer.DrawBackground(iGraphics, scrollGrabberRect);
      }
      else
      {
        using (SolidBrush fillBrush = new SolidBrush(DLGColors.ComponentColor)) iGraphics.FillRectangle(fillBrush, scrollGrabberRect);
      }

      Point    arrowSpot = new Point();

      arrowSpot.X = iBounds.Left;
      arrowSpot.Y = iBounds.Bottom - _scrollWidth;

      Rectangle   arrowBtnRect = new Rectangle(arrowSpot.X, arrowSpot.Y, _scrollHeight, _scrollWidth);

      Bitmap    rotImage = null;
      if (iUseVisualStyles)
      {
        VisualStyleRenderer  renderer =  new VisualStyleRenderer(VisualStyleElement.ScrollBar.ArrowButton.LeftNormal);
        renderer.DrawBackground(iGraphics, arrowBtnRect);
      }
      else
      {
        DLGPushButtonRenderer.DrawCheckableButton(arrowBtnRect, false, iGraphics);

        arrowSpot.X += 4;
        arrowSpot.Y += 5;

        // Rotating the downward triangle 90 degrees clockwise makes it point left and leaves it 4
        // wide by 7 tall.
        rotImage = new Bitmap(_arrowImage);
        rotImage.RotateFlip(RotateFlipType.Rotate90FlipNone);

        iGraphics.DrawImage(rotImage, arrowSpot);
      }


      arrowSpot.X = iBounds.Right - _scrollHeight;
      arrowSpot.Y = iBounds.Bottom - _scrollWidth;

      arrowBtnRect = new Rectangle(arrowSpot.X,  arrowSpot.Y, _scrollHeight, _scrollWidth);

      if (iUseVisualStyles)
      {
        VisualStyleRenderer  renderer =  new VisualStyleRenderer(VisualStyleElement.ScrollBar.ArrowButton.RightNormal);
        renderer.DrawBackground(iGraphics, arrowBtnRect);
      }
      else
      {
        DLGPushButtonRenderer.DrawCheckableButton(arrowBtnRect, false, iGraphics);

        arrowSpot.X += 6;
        arrowSpot.Y += 5;

        if(rotImage != null)
        {
          // A horizontal mirror turns the left arrow into the right arrow.
          rotImage.RotateFlip(RotateFlipType.RotateNoneFlipX);
          iGraphics.DrawImage(rotImage, arrowSpot);
          rotImage.Dispose();
        }
      }
    }

    /// <summary>
    /// The vertical bar loses 17 pixels at the bottom and the horizontal bar loses 17 on the right.
    /// For a 200x100 area the vertical bar is 83 tall, the horizontal bar is 183 wide, and the
    /// bottom-right 17x17 square is left unpainted.
    /// </summary>
    public  void  DrawBothScrollBars(Rectangle   iBounds, Graphics iGraphics)
    {
      Rectangle    verticalRect = iBounds;
      verticalRect.Height -= _scrollWidth;

      DrawVerticalScrollBar(verticalRect, iGraphics);

      Rectangle    horizontalRect = iBounds;
      horizontalRect.Width -= _scrollWidth;

      DrawHorizontalScrollBar(horizontalRect, iGraphics);
    }
  }
}
