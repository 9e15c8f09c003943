/*
 * Draws radio buttons in three styles: an icon on a bevelled button, a classic bullet image beside
 * its title, or a bevelled button with the title inside. The four bullet bitmaps are loaded once
 * in the constructor with magenta made transparent, and any that fail to load are simply not
 * drawn.
 */
using System.Drawing;
using com.quavanex.alsavel.codegen.Dialog.Model;
using com.quavanex.alsavel.codegen.Infra.Interfaces;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
  internal class DLGRadioButtonRenderer : DLGIRenderer
  {
    /// <summary>
    /// Holds one bitmap for each combination of Enabled and Checked.
    /// </summary>
    Bitmap  _radioBtn;
    Bitmap  _radioBtnChecked;
    Bitmap  _radioBtnCheckedDisabled;
    Bitmap  _radioBtnDisabled;

    public DLGRadioButtonRenderer()
    {
      Color   transColor = Color.FromArgb(255, 0, 255);

      _radioBtn = VSDGlobalResourceHandler.GetImage("AlsaVelIDDRadioBtn.png");
      if (_radioBtn != null)
        _radioBtn.MakeTransparent(transColor);

      _radioBtnChecked = VSDGlobalResourceHandler.GetImage("AlsaVelIDDRadioBtnChecked.png");
      if (_radioBtnChecked != null)
        _radioBtnChecked.MakeTransparent(transColor);

      _radioBtnCheckedDisabled = VSDGlobalResourceHandler.GetImage("AlsaVelIDDRadioBtnCheckedDisabled.png");
      if (_radioBtnCheckedDisabled != null)
        _radioBtnCheckedDisabled.MakeTransparent(transColor);

      _radioBtnDisabled = VSDGlobalResourceHandler.GetImage("AlsaVelIDDRadioBtnDisabled.png");
      if (_radioBtnDisabled != null)
        _radioBtnDisabled.MakeTransparent(transColor);
    }

    public void Draw(DLGWidget iWidget, Graphics iGraphics)
    {
      DLGRadioButton radioButton = (DLGRadioButton) iWidget;
      if (iWidget.IconNormal != null)
      {
        // The bevel is sunken when checked and raised otherwise, with the icon drawn over it.
        DLGPushButtonRenderer.DrawCheckableButton(radioButton.DrawingPosition, radioButton.Checked, iGraphics);
        DLGPushButtonRenderer.DrawIcon(radioButton, iGraphics);
        if (!iWidget.Visible)
        {
          SolidBrush invisBrush = new SolidBrush(DLGColors.InvisibleColor);
          iGraphics.FillRectangle(invisBrush, iWidget.DrawingPosition);
          invisBrush.Dispose();
        }
      }
      else
      {
        if (!radioButton.UseButtonLook)
        {
          // The bullet is treated as 12x12 for layout. The text rectangle starts 12 pixels to its
          // right, is 20 pixels tall and is placed around the widget's vertical centre.
          Size btnSize = new Size(12, 12);

          int     imgSize = 20;

          Rectangle textRect = radioButton.DrawingPosition;
          textRect.X += btnSize.Width;
          textRect.Width -= btnSize.Width;
          // For Y=100 and Height=24 the centre is 112, so the text rectangle starts at y 104 and
          // the bullet's top is at 106.
          int  textCentY = textRect.Y + textRect.Height / 2;
          textRect.Y = textCentY - 8;
          textRect.Height = imgSize;

          Point  btnPos = radioButton.DrawingPosition.Location;
          btnPos.Y = textCentY - btnSize.Height / 2;

          // Picks one of the four bitmaps by Enabled first, then by Checked.
          if (radioButton.Enabled)
          {
            if (radioButton.Checked)
            {
              if (_radioBtnChecked != null)
                iGraphics.DrawImage(_radioBtnChecked, btnPos);
            }
            else
            {
              if (_radioBtn != null)
                iGraphics.DrawImage(_radioBtn, btnPos);
            }
          }
          else
          {
            if (radioButton.Checked)
            {
              if (_radioBtnCheckedDisabled != null)
                iGraphics.DrawImage(_radioBtnCheckedDisabled, btnPos);
            }
            else
            {
              if (_radioBtnDisabled != null)
                iGraphics.DrawImage(_radioBtnDisabled, btnPos);
            }
          }

          DLGTextRenderer.DrawText(radioButton.Title, textRect, radioButton.Enabled, iGraphics);
        }
        else
        {
          Rectangle  rect = radioButton.DrawingPosition;

          // In button look the bevel alone shows the checked state, and the title text sits 2
          // pixels below the top.
          DLGPushButtonRenderer.DrawCheckableButton(rect, radioButton.Checked, iGraphics);

          rect.Y += 2;
          rect.Height -= 2;

          DLGTextRenderer.DrawText(radioButton.Title, rect, radioButton.Enabled, iGraphics);
        }

        // Each branch applies its own invisibility overlay, drawn after everything else so it
        // covers the whole widget.
        if (!iWidget.Visible)
        {
          SolidBrush invisBrush = new SolidBrush(DLGColors.InvisibleColor);
          iGraphics.FillRectangle(invisBrush, iWidget.DrawingPosition);
          invisBrush.Dispose();
        }
      }
    }
  }
}
