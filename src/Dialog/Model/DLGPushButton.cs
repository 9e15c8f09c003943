/*
 * Sizes a push button: the icon plus 6 each way when set, else 22 high and the title width plus
 * 16, at least 70.
 */
using System;
using System.Drawing;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// A push button (CATDlgPushButton).
    /// </summary>
    public class DLGPushButton : DLGIconWidget
    {
        protected override Size ComputeSize()
        {
            if (IconNormal != null)
                return new Size(IconNormal.Width + 6, IconNormal.Height + 6);
            return new Size(Math.Max(70, TextWidth(Title) + 16), 22);
        }
    }
}
