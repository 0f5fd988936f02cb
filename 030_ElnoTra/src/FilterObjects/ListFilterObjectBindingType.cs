/*
 * Names the two binding kinds of a list filter object: parent binding and child binding.
 */
namespace ElnoTra.FilterObjects
{
    public enum ListFilterObjectBindingType
    {
        ParentBinding,
        ChildBinding
    }
}
