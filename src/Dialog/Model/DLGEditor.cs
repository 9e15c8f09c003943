/*
 * Models a text editor holding a read-only flag and optional text; a new editor reports itself
 * attached to the right, and it always measures 100 by 20.
 */
using System.ComponentModel;
using System.Drawing;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// A text editor (CATDlgEditor).
    /// </summary>
    public class DLGEditor : DLGWidget
    {
        private bool _readOnly = false;
        /// <summary>
        /// Null until set.
        /// </summary>
        private string _text = null;

        [Category("Style")]
        public bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; }
        }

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
            // The size does not depend on Text or ReadOnly.
            return new Size(100, 20);
        }
    }
}
