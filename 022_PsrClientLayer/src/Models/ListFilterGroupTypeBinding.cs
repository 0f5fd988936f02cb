/*
 * A bindable list entry that pairs a filter group type with its display text and image, each
 * stored through `SetProperty` of the bindable base.
 */
using PsrClientLayer.Base;
using PsrClientLayer.Enums;
using System.Windows.Media;

namespace PsrClientLayer.Models
{
    public class ListFilterGroupTypeBinding : PsrBindableBase
    {
        private ListFilterGroupType _filterGroupType;
        private string _displayText;
        private ImageSource _imageSource;

        public ListFilterGroupType FilterGroupType
        {
            get => _filterGroupType;
            set => SetProperty(ref _filterGroupType, value);
        }

        public string DisplayText
        {
            get => _displayText;
            set => SetProperty(ref _displayText, value);
        }

        public ImageSource ImageSource
        {
            get => _imageSource;
            set => SetProperty(ref _imageSource, value);
        }
    }
}
