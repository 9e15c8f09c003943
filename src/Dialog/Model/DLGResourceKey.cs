namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// The value of a keyed entry of a resource file: `Key = "Value";`
    /// </summary>
    public interface DLGResourceKey
    {
        string Value { get; set; }
    }
}
