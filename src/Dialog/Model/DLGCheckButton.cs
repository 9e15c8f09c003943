namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// A check button (CATDlgCheckButton).
    /// </summary>
    public class DLGCheckButton : DLGStateButton
    {
    }
}
