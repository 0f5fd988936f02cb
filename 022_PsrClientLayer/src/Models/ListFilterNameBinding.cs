/*
 * A bindable holder for a single filter name, stored through `SetProperty`.
 */
using PsrClientLayer.Base;

namespace PsrClientLayer.Models
{
    public class ListFilterNameBinding : PsrBindableBase
    {
        private string _name;

        public string FilterName
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }
    }
}
