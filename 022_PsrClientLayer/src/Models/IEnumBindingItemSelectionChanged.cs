/*
 * Contravariant callback that receives the selected value of an enum-typed binding.
 */
namespace PsrClientLayer.Models
{
    public interface IEnumBindingItemSelectionChanged<in TEnumType>
    {
        void SelectionChanged(TEnumType enumType);
    }
}
