using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PelreTec.Structure
{
    /// <summary>
    /// A password policy; Value holds its settings.
    /// </summary>
    public class OmPolicy : OmEntityWithGuid
    {
        private string _name;
        private string _description;
        private string _value;
        private int _requiredCategories;
        private int _minimumPasswordQuality;

        [Index]
        [MaxLength(100)]
        public string Name { get => _name; set => SetProperty(ref _name, value); }

        [MaxLength]
        public string Description { get => _description; set => SetProperty(ref _description, value); }

        [MaxLength]
        public string Value { get => _value; set => SetProperty(ref _value, value); }

        public int RequiredCategories { get => _requiredCategories; set => SetProperty(ref _requiredCategories, value); }

        public int MinimumPasswordQuality { get => _minimumPasswordQuality; set => SetProperty(ref _minimumPasswordQuality, value); }
    }
}
