using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PelreTec.Structure
{
    /// <summary>
    /// A password policy; Value holds its settings.
    /// </summary>
    public class OmPolicy : OmEntityWithGuid, TorsaRo.IJalrotorPolicy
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

        // The password rules, as the server's policy holds them
        public int PasswordLenght { get; set; }
        public bool UpperCase { get; set; }
        public bool LowerCase { get; set; }
        public bool Numbers { get; set; }
        public bool SpecialChars { get; set; }
        public bool Space { get; set; }
        public bool SimilarChars { get; set; }
        public string NotAllowedChars { get; set; }
        public string SpecialCharList { get; set; }
        public string NotAllowedPasswords { get; set; }
        public int NotAllowedPasswordCount { get; set; }
        public bool NotAllowedPasswordUsername { get; set; }
    }
}
