using System;
using System.Collections.ObjectModel;
using System.Linq;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.Extensions;
using QuaveVia.PsrService;
using TorsaRo;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Edit model of one password policy: loads, edits, saves or discards it, keeps its list of
    /// not allowed passwords (one a line in NotAllowedPasswords) and shows an example password
    /// generated from it with its quality.
    /// </summary>
    public class PolicyEditModel : PsrEditModelBase
    {
        private JalrotorPolicy _policy;
        private bool _isNewPolicy;
        private bool _isReadonly = true;
        private bool _userCanEdit;
        private string _password;
        private int _passwordQuality;
        private string _selectedNotAllowedPassword;

        public PolicyEditModel(JalrotorPolicy policy)
        {
            Policy = policy;
        }

        public JalrotorPolicy Policy
        {
            get => _policy;
            set
            {
                SetProperty(ref _policy, value);
                NotAllowedPasswordList = new ObservableCollection<string>(
                    value?.NotAllowedPasswords?.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries) ?? new string[0]);
                OnPropertyChanged(nameof(NotAllowedPasswordList));
            }
        }

        public ObservableCollection<string> NotAllowedPasswordList { get; private set; } = new ObservableCollection<string>();

        public string SelectedNotAllowedPassword
        {
            get => _selectedNotAllowedPassword;
            set => SetProperty(ref _selectedNotAllowedPassword, value);
        }

        public bool IsNewPolicy
        {
            get => _isNewPolicy;
            set => SetProperty(ref _isNewPolicy, value);
        }

        public bool IsReadonly
        {
            get => _isReadonly;
            set => SetProperty(ref _isReadonly, value);
        }

        public bool UserCanEdit
        {
            get => _userCanEdit;
            private set => SetProperty(ref _userCanEdit, value);
        }

        /// <summary>Example password generated from the policy.</summary>
        public string Password
        {
            get => _password;
            private set => SetProperty(ref _password, value);
        }

        public int PasswordQuality
        {
            get => _passwordQuality;
            private set => SetProperty(ref _passwordQuality, value);
        }

        public JalrotorPolicy GetPolicy(Guid policyId)
        {
            return Session.PolicyHandler.GetPolicy(policyId);
        }

        /// <summary>
        /// A new policy gets an empty one and opens editable; an existing one opens read-only.
        /// </summary>
        public void Initialize()
        {
            if (IsNewPolicy && Policy == null)
            {
                Policy = new JalrotorPolicy { Name = string.Empty, Description = string.Empty };
            }

            UserCanEdit = IsNewPolicy || Policy?.CheckRights(SessionId, Rights.RightWrite) == true;
            IsReadonly = !(IsNewPolicy && UserCanEdit);
        }

        public void EditPolicy()
        {
            if (UserCanEdit)
            {
                IsReadonly = false;
            }
        }

        public void SavePolicy()
        {
            Policy.NotAllowedPasswords = string.Join(Environment.NewLine, NotAllowedPasswordList);
            if (IsNewPolicy)
            {
                Policy = Session.PolicyHandler.AddPolicy(Policy);
                IsNewPolicy = false;
            }
            else
            {
                Session.PolicyHandler.UpdatePolicy(Policy);
            }

            IsReadonly = true;
        }

        /// <summary>
        /// Reloads the stored policy; the edits are lost.
        /// </summary>
        public void Discard()
        {
            Policy = GetPolicy(Policy.Id);
            IsReadonly = true;
            CheckPolicy();
        }

        public void AddNewNotAllowedPassword(string password)
        {
            if (NotAllowedPasswordList.Contains(password))
                return;
            NotAllowedPasswordList.Add(password);
            Policy.NotAllowedPasswords = string.Join(Environment.NewLine, NotAllowedPasswordList);
        }

        public void DeleteNotAllowedPassword()
        {
            if (SelectedNotAllowedPassword == null)
                return;
            NotAllowedPasswordList.Remove(SelectedNotAllowedPassword);
            Policy.NotAllowedPasswords = string.Join(Environment.NewLine, NotAllowedPasswordList);
        }

        /// <summary>
        /// Generates an example password from the policy and rates it.
        /// </summary>
        public void CheckPolicy()
        {
            if (Policy == null)
                return;
            var generator = new PasswordGenerator();
            Password = generator.GeneratePolicyPassword(Policy);
            PasswordQuality = generator.CheckPasswordStrength(Password);
        }
    }
}
