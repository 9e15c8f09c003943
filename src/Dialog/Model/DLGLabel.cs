/*
 * Models a label that sizes itself from its icon when one is set, otherwise from its title text.
 */
using System.ComponentModel;
using System.Drawing;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// A label (CATDlgLabel).
    /// </summary>
    public class DLGLabel : DLGIconWidget
    {
        private bool _framed = false;

        [Category("Style")]
        public bool Framed
        {
            get { return _framed; }
            set { _framed = value; }
        }

        protected override Size ComputeSize()
        {
            if (IconNormal != null)
                return new Size(IconNormal.Width + 6, IconNormal.Height + 6);
            // Without an icon the height is 20 and the width adds 6 to the title width, or 10 when
            // framed, so a 40-wide title gives 50. An icon instead adds 6 to each side of its own
            // size.
            return new Size(TextWidth(Title) + (_framed ? 10 : 6), 20);
        }
    }
}
