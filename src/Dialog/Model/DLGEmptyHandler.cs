/*
 * A callback signature taking no arguments and returning nothing.
 */
namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    public delegate void DLGEmptyHandler();
}
