namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// A radio button (CATDlgRadioButton).
    /// </summary>
    public class DLGRadioButton : DLGStateButton
    {
    }
}
