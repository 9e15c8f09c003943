using System.ComponentModel;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// A widget drawn with an icon when it has one (push, check and radio buttons, labels).
    /// </summary>
    public abstract class DLGIconWidget : DLGWidget
    {
        [Category("Resources"), Browsable(true), Description("The name of the icon shown by the widget: its .bmp in resources/graphic/icons/normal.")]
        public override string IconName
        {
            get { return base.IconName; }
            set { base.IconName = value; }
        }
    }
}
