using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using AlleRo;

namespace PelreTec.Structure
{
    /// <summary>
    /// A user of the organisation tree.
    /// </summary>
    public class OmOrganisationUnitUser : OmOrganisationUnit
    {
        private string _userName;
        private string _firstName;
        private string _lastName;
        private string _mail;
        private DateTime? _lastLogin;
        private DateTime? _lastPasswordChange;
        private bool _hasToChangePasswordOnNextLogin;

        [Index]
        [MaxLength(255)]
        public string UserName { get => _userName; set => SetProperty(ref _userName, value); }

        [MaxLength(255)]
        public string FirstName { get => _firstName; set => SetProperty(ref _firstName, value); }

        [MaxLength(255)]
        public string LastName { get => _lastName; set => SetProperty(ref _lastName, value); }

        [MaxLength(255)]
        public string Mail { get => _mail; set => SetProperty(ref _mail, value); }

        public DateTime? LastLogin { get => _lastLogin; set => SetProperty(ref _lastLogin, value); }

        public DateTime? LastPasswordChange { get => _lastPasswordChange; set => SetProperty(ref _lastPasswordChange, value); }

        public bool HasToChangePasswordOnNextLogin { get => _hasToChangePasswordOnNextLogin; set => SetProperty(ref _hasToChangePasswordOnNextLogin, value); }

        public string Initials { get; set; }

        public string Language { get; set; }

        public string Office { get; set; }

        public string Phone { get; set; }

        public string Mobilephone { get; set; }

        public string ZipCode { get; set; }

        public string Street { get; set; }

        public string Place { get; set; }

        public string Province { get; set; }

        public string Country { get; set; }

        public override JalrotorEntityObjectType DataType() => JalrotorEntityObjectType.EntityObjectTypeUser;
        public override string DataName() => UserName;

        public override Expression<Func<T, bool>> ContentSearchExpression<T>(string search) => PropertyContains<T, OmOrganisationUnitUser>(nameof(UserName), search);

        public override bool Compare(OmDataEntity otherData)
        {
            OmOrganisationUnitUser other = otherData as OmOrganisationUnitUser;
            return CompareBase(otherData) && other != null && UserName == other.UserName && FirstName == other.FirstName
                && LastName == other.LastName && Mail == other.Mail && Description == other.Description;
        }
    }
}
