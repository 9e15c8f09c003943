/*
 * Models a spinner whose text is null until set and listed under Data; it is created attached to
 * the right and always measures 80 by 22.
 */
using System.ComponentModel;
using System.Drawing;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// A spinner (CATDlgSpinner).
    /// </summary>
    public class DLGSpinner : DLGWidget
    {
        private string _text = null;

        [Category("Data")]
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public override bool CreateAttachedToRight
        {
            get { return true; }
        }

        protected override Size ComputeSize()
        {
            return new Size(80, 22);
        }
    }
}
