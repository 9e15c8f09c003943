/*
 * Draws push buttons in the designer and offers shared helpers used by other renderers: a skinned
 * button body, a static raised-or-sunken bevel for checkable buttons, and a static icon drawer.
 * The constructor samples colors and four 5x5 corner bitmaps once from a resource image, and
 * DrawButton draws nothing when that image could not be loaded. Draw composes the body with either
 * the widget's icon or its centered title, then adds the invisibility overlay.
 */
using com.quavanex.alsavel.codegen.Dialog.Model;
using System.Drawing;
using System.ComponentModel.Design;
using com.quavanex.alsavel.codegen.Infra.Interfaces;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
  internal class DLGPushButtonRenderer : DLGIRenderer
  {
    /// <summary>
    /// These are sampled from the resource image and stay null when the image is missing;
    /// DrawButton treats a null brush as the signal to skip drawing.
    /// </summary>
    private System.Drawing.Brush _backgroundBrush;
    private Pen _borderPen;
    private Pen _borderExtPen;
    private Pen _borderIntPen;

    /// <summary>
    /// These are 5x5 pixel copies of the image's corners, stamped over the ends of the border
    /// lines.
    /// </summary>
    private Bitmap _topLeftCorner;
    private Bitmap _topRightCorner;
    private Bitmap _bottomLeftCorner;
    private Bitmap _bottomRightCorner;



    public DLGPushButtonRenderer()
    {
      Bitmap  bmp = VSDGlobalResourceHandler.GetImage("AlsaVelIDDV6DialogBtn.png");

      if (bmp != null)
      {
        // Colors are read along column 10: row 0 gives the outer border, row 1 the border, row 2
        // the inner border and row 10 the fill. The image must therefore be at least 11 pixels
        // wide and tall, or GetPixel throws.
        Color   backColor = bmp.GetPixel(10, 10);
        _backgroundBrush = new SolidBrush(backColor);

        Color   borderColor = bmp.GetPixel(10, 1);
        _borderPen = new Pen(borderColor);

        Color   borderExtColor = bmp.GetPixel(10, 0);
        _borderExtPen = new Pen(borderExtColor);

        Color   borderIntColor = bmp.GetPixel(10, 2);
        _borderIntPen = new Pen(borderIntColor);

        _topLeftCorner = new Bitmap(5, 5);
        _topRightCorner = new Bitmap(5, 5);
        _bottomLeftCorner = new Bitmap(5, 5);
        _bottomRightCorner = new Bitmap(5, 5);

        int  bmpWidth = bmp.Width;
        int  bmpHeight = bmp.Height;

        // Copies each corner pixel by pixel; for a 40x20 image the bottom-right corner comes from
        // x 35..39, y 15..19.
        for (int y = 0;  y < 5;  ++y)
        {
          for (int x = 0;  x < 5;  ++x)
          {
            _topLeftCorner.SetPixel(x, y, bmp.GetPixel(x, y));
            _topRightCorner.SetPixel(x, y, bmp.GetPixel(x + bmpWidth - 5, y));
            _bottomLeftCorner.SetPixel(x, y, bmp.GetPixel(x, y + bmpHeight - 5));
            _bottomRightCorner.SetPixel(x, y, bmp.GetPixel(x + bmpWidth - 5, y + bmpHeight - 5));
          }
        }
      }
    }

   public void Draw(DLGWidget iWidget, Graphics iGraphics)
    {
      DLGPushButton pushButton = (DLGPushButton) iWidget;

      Rectangle btnRect = pushButton.DrawingPosition;

      DrawButton(btnRect, iGraphics);

      // An icon replaces the title. The title is centered in the bounds shrunk by 2 pixels at the
      // top and bottom.
      if (iWidget.IconNormal    != null)
      {
        DrawIcon(iWidget, iGraphics);
      }
      else
      {
        btnRect.Y += 2;
        btnRect.Height -= 4;

        DLGTextRenderer.DrawTextCentered(pushButton.Title, btnRect, iWidget.Enabled, iGraphics);
      }

      if (!iWidget.Visible)
      {
        SolidBrush invisBrush = new SolidBrush(DLGColors.InvisibleColor);
        iGraphics.FillRectangle(invisBrush, iWidget.DrawingPosition);
        invisBrush.Dispose();
      }
    }

    /// <summary>
    /// Draws the widget's normal icon 3 pixels in from its top-left corner, without fitting it to
    /// the widget bounds.
    /// </summary>
    public static  void   DrawIcon(DLGWidget iWidget, Graphics iGraphics)
    {
      Point  tL = iWidget.DrawingPosition.Location;
      tL.X += 3;
      tL.Y += 3;

      iGraphics.DrawImage(iWidget.IconNormal, tL);
    }

    /// <summary>
    /// Draws a three-line border on each side, inset 3 pixels from the corners, then stamps the
    /// corner bitmaps last so they cover the line ends.
    /// </summary>
    public  void  DrawButton(Rectangle iBounds, Graphics iGraphics)
    {
      if (_backgroundBrush == null)
        return;

      iGraphics.FillRectangle(_backgroundBrush, iBounds);

      Point  lineStart = new Point();
      Point  lineEnd = new Point();

      // For bounds X=10, Width=80 (Right=90) the top lines run from x 13 to 87, and the top-right
      // corner placed at x 86 overwrites their tails.
      lineStart.X = iBounds.X + 3;
      lineStart.Y = iBounds.Y;
      lineEnd.X = iBounds.Right - 3;
      lineEnd.Y = iBounds.Y;
      iGraphics.DrawLine(_borderExtPen, lineStart, lineEnd);

      lineStart.Y +=  1;
      lineEnd.Y +=  1;
      iGraphics.DrawLine(_borderPen, lineStart, lineEnd);

      lineStart.Y +=  1;
      lineEnd.Y +=  1;
      iGraphics.DrawLine(_borderIntPen, lineStart, lineEnd);

      // Bottom and Right are one past the last filled pixel, so the outer bottom and right lines
      // sit just outside the filled area.
      lineStart.Y = iBounds.Bottom;
      lineEnd.Y = iBounds.Bottom;
      iGraphics.DrawLine(_borderExtPen, lineStart, lineEnd);

      lineStart.Y -=  1;
      lineEnd.Y -=  1;
      iGraphics.DrawLine(_borderPen, lineStart, lineEnd);

      lineStart.Y -=  1;
      lineEnd.Y -=  1;
      iGraphics.DrawLine(_borderIntPen, lineStart, lineEnd);

      lineStart.X = iBounds.X;
      lineStart.Y = iBounds.Y + 3;
      lineEnd.X = iBounds.X;
      lineEnd.Y = iBounds.Bottom - 3;
      iGraphics.DrawLine(_borderExtPen, lineStart, lineEnd);

      lineStart.X +=  1;
      lineEnd.X +=  1;
      iGraphics.DrawLine(_borderPen, lineStart, lineEnd);

      lineStart.X +=  1;
      lineEnd.X +=  1;
      iGraphics.DrawLine(_borderIntPen, lineStart, lineEnd);

      lineStart.X = iBounds.Right;
      lineStart.Y = iBounds.Y + 3;
      lineEnd.X = iBounds.Right;
      lineEnd.Y = iBounds.Bottom - 3;
      iGraphics.DrawLine(_borderExtPen, lineStart, lineEnd);

      lineStart.X -=  1;
      lineEnd.X -=  1;
      iGraphics.DrawLine(_borderPen, lineStart, lineEnd);

      lineStart.X -=  1;
      lineEnd.X -=  1;
      iGraphics.DrawLine(_borderIntPen, lineStart, lineEnd);

      Point   cornerPos = new Point();

      cornerPos.X = iBounds.X;
      cornerPos.Y = iBounds.Y;
      iGraphics.DrawImageUnscaled(_topLeftCorner, cornerPos);

      cornerPos.X = iBounds.Right - 4;
      iGraphics.DrawImageUnscaled(_topRightCorner, cornerPos);

      cornerPos.Y = iBounds.Bottom - 4;
      iGraphics.DrawImageUnscaled(_bottomRightCorner, cornerPos);

      cornerPos.X = iBounds.X;
      iGraphics.DrawImageUnscaled(_bottomLeftCorner, cornerPos);
    }

    /// <summary>
    /// Draws a two-pixel bevel. Unchecked puts white on the outer top and left edge with
    /// light-light gray inside it, and black on the outer bottom and right edge with light gray
    /// inside it, for a raised look; checked swaps the colors for a sunken look. Stock pens from
    /// Pens are left alone, and only the pens created here are disposed.
    /// </summary>
    public  static  void  DrawCheckableButton(Rectangle iBounds, bool iChecked, Graphics iGraphics)
    {
      Pen    topLeftIntLine;
      Pen    topLeftExtLine;
      Pen    bottomRightIntLine;
      Pen    bottomRightExtLine;

      if (iChecked)
      {
        topLeftIntLine = Pens.Black;
        topLeftExtLine = new Pen(DLGColors.LightGray);

        bottomRightIntLine = Pens.White;
        bottomRightExtLine = new Pen(DLGColors.LightLightGray);
      }
      else
      {
        topLeftIntLine = Pens.White;
        topLeftExtLine = new Pen(DLGColors.LightLightGray);

        bottomRightIntLine = new Pen(DLGColors.LightGray);
        bottomRightExtLine = Pens.Black;
      }

      Point    startPoint = iBounds.Location;
      Point    endPoint = iBounds.Location;

      endPoint.X = iBounds.Right - 1;
      iGraphics.DrawLine(topLeftIntLine, startPoint, endPoint);

      endPoint.X = iBounds.Left;
      endPoint.Y = iBounds.Bottom - 1;
      iGraphics.DrawLine(topLeftIntLine, startPoint, endPoint);

      startPoint.X += 1;
      startPoint.Y += 1;

      endPoint.X = iBounds.Right - 2;
      endPoint.Y = iBounds.Top + 1;
      iGraphics.DrawLine(topLeftExtLine, startPoint, endPoint);

      endPoint.X = iBounds.Left + 1;
      endPoint.Y = iBounds.Bottom - 2;
      iGraphics.DrawLine(topLeftExtLine, startPoint, endPoint);
      topLeftExtLine.Dispose();

      // The bottom-right lines start at Right and Bottom, one pixel beyond the span the top-left
      // lines cover, then step one pixel inward.
      startPoint.X = iBounds.Right;
      startPoint.Y = iBounds.Bottom;

      endPoint.X = iBounds.Right;
      endPoint.Y = iBounds.Top;
      iGraphics.DrawLine(bottomRightExtLine, startPoint, endPoint);

      endPoint.X = iBounds.Left;
      endPoint.Y = iBounds.Bottom;
      iGraphics.DrawLine(bottomRightExtLine, startPoint, endPoint);

      startPoint.X -= 1;
      startPoint.Y -= 1;

      endPoint.X = iBounds.Right - 1;
      endPoint.Y = iBounds.Top + 1;
      iGraphics.DrawLine(bottomRightIntLine, startPoint, endPoint);

      endPoint.X = iBounds.Left + 1;
      endPoint.Y = iBounds.Bottom - 1;
      iGraphics.DrawLine(bottomRightIntLine, startPoint, endPoint);
      (iChecked ? bottomRightExtLine : bottomRightIntLine).Dispose();
    }
  }
}
