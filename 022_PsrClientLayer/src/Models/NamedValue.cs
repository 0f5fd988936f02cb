/*
 * Pairs a string name with a value of any generic type, without validation.
 */
namespace PsrClientLayer.Models
{
    public class NamedValue<T>
    {
        public string Name { get; set; }

        public T Value { get; set; }
    }
}
