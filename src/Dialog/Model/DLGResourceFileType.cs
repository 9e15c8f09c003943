/*
 * Selects between the two resource files: Nls for texts, Rsc for resources.
 */
namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    public enum DLGResourceFileType
    {
        Nls,
        Rsc
    }
}
