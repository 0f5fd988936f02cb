namespace PsrClientLayer.Models
{
    using AlleLio;
    using QuaveVia.PsrService;

    /// <summary>
    /// Base type for data validation models
    /// </summary>
    public class BaseValidationModel
    {
        /// <summary>
        /// Gets or sets the property this model is to validate
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// Gets or sets the text information about the occured error 
        /// </summary>
        public string ErrorText { get; set; } = string.Empty;
    }

    /// <summary>
    /// Data validation model for organisation unit user containers.
    /// Used to properly invoke the validation
    /// </summary>
    public class OrganisationUnitUserValidationModel : BaseValidationModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OrganisationUnitUserValidationModel"/> class
        /// </summary>
        /// <param name="organisationUnitUser">The organisation unit user to validate</param>
        /// <param name="propertyName">The name of the property to validate</param>
        public OrganisationUnitUserValidationModel(JalrotorOrganisationUnitUser organisationUnitUser, string propertyName)
        {
            this.OrganisationUnitUser = organisationUnitUser;
            this.PropertyName = propertyName;
        }

        /// <summary>
        /// Gets or sets the organisation unit user to validate
        /// </summary>
        public JalrotorOrganisationUnitUser OrganisationUnitUser { get; set; }
        
        /// <summary>
        /// This method returns, whether the current ContainerItem is Valid for Creation/Update
        /// </summary>
        /// <param name="value">The string in the TextBox</param>
        /// <returns> true = Validation valid <br> false = Validation invalid </br></returns>
        public bool IsValid(object value)
        {
            // A value that is not a string becomes null and is then reported as a missing name
            // rather than as a type error.
            string validationInput = value as string;
            // The property name is matched case-insensitively by lowering it first, and a null
            // PropertyName throws here; any name other than the three below validates as true
            // without checking.
            string property = this.PropertyName.ToLower();
            switch (property)
            {
                case "firstname":
                    return this.CheckFirstName(validationInput);
                case "lastname":
                    return this.CheckLastName(validationInput);
                case "username":
                    return this.CheckUserName(validationInput);
            }

            // No valid property or validation was specified, return true anyway
            return true;
        }

        /// <summary>
        /// This method performs a check on the value of the user with firstName.
        /// </summary>
        /// <param name="firstName">The firstName from WPF-TextBox</param>
        /// <returns> true = Check is completed without error <br> false = Check was aborted due to error</br> </returns>
        private bool CheckFirstName(string firstName)
        {
            // ErrorText is never reset here, so once an error is set, later calls on this instance
            // keep failing even for a good value; create a new model per validation.
            if (string.IsNullOrWhiteSpace(firstName))
            {
                this.ErrorText = ExceptionHelper.GetExceptionText(new JalrotorExceptionLib.JalrotorExceptionPlausibility(string.Empty, JalrotorExceptionLib.JalrotorExceptionCode.MsgNoFirstNameSpecified));
            }
            else if (firstName.Length > 50)
            {
                this.ErrorText = ExceptionHelper.GetExceptionText(new JalrotorExceptionLib.JalrotorExceptionPlausibility(string.Empty, JalrotorExceptionLib.JalrotorExceptionCode.MsgInputTooLong));
            }

            // The value is written back to the user even when it fails the check, so the bound
            // object can hold an empty or overlong first name.
            this.OrganisationUnitUser.FirstName = firstName;
            return this.ErrorText.Length == 0;
        }

        /// <summary>
        /// This method performs a check on the value of the user with lastname.
        /// </summary>
        /// <param name="lastName">The lastName from WPF-TextBox</param>
        /// <returns> true = Check is completed without error <br> false = Check was aborted due to error</br> </returns>
        private bool CheckLastName(string lastName)
        {
            if (string.IsNullOrWhiteSpace(lastName))
            {
                this.ErrorText = ExceptionHelper.GetExceptionText(new JalrotorExceptionLib.JalrotorExceptionPlausibility(string.Empty, JalrotorExceptionLib.JalrotorExceptionCode.MsgNoLastNameSpecified));
            }
            else if (lastName.Length > 50)
            {
                this.ErrorText = ExceptionHelper.GetExceptionText(new JalrotorExceptionLib.JalrotorExceptionPlausibility(string.Empty, JalrotorExceptionLib.JalrotorExceptionCode.MsgInputTooLongLastName));
            }

            this.OrganisationUnitUser.LastName = lastName;
            return this.ErrorText.Length == 0;
        }

        /// <summary>
        /// This method performs a check on the value of the user with username.
        /// </summary>
        /// <param name="userName">The username from WPF-TextBox</param>
        /// <returns> true = Check is completed without error <br> false = Check was aborted due to error</br> </returns>
        private bool CheckUserName(string userName)
        {
            // Null, empty and whitespace-only names all count as missing; a name of exactly 50
            // characters passes and 51 fails.
            if (string.IsNullOrWhiteSpace(userName))
            {
                this.ErrorText = ExceptionHelper.GetExceptionText(new JalrotorExceptionLib.JalrotorExceptionPlausibility(string.Empty, JalrotorExceptionLib.JalrotorExceptionCode.MsgNoUserNameSpecifiedChange));
            }
            else if (userName.Length > 50)
            {
                this.ErrorText = ExceptionHelper.GetExceptionText(new JalrotorExceptionLib.JalrotorExceptionPlausibility(string.Empty, JalrotorExceptionLib.JalrotorExceptionCode.MsgInputTooLongChange));
            }

            // Stored regardless of the outcome, same as the first and last name checks.
            this.OrganisationUnitUser.UserName = userName;
            return this.ErrorText.Length == 0;
        }
    }

    /// <summary>
    /// Data validation model for organisation unit groups.
    /// Used to properly invoke the validation
    /// </summary>
    public class OrganisationUnitGroupValidationModel : BaseValidationModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OrganisationUnitGroupValidationModel"/> class
        /// </summary>
        /// <param name="organisationUnitGroup">The organisation unit group to validate</param>
        /// <param name="propertyName">The name of the property to validate</param>
        public OrganisationUnitGroupValidationModel(JalrotorOrganisationUnitGroup organisationUnitGroup, string propertyName)
        {
            this.OrganisationUnitGroup = organisationUnitGroup;
            this.PropertyName = propertyName;
        }

        /// <summary>
        /// Gets or sets the organisation unit group to validate
        /// </summary>
        public JalrotorOrganisationUnitGroup OrganisationUnitGroup { get; set; }
        
        /// <summary>
        /// This method returns, whether the current ContainerItem is Valid for Creation/Update
        /// </summary>
        /// <param name="value">The string in the TextBox</param>
        /// <returns> true = Validation valid <br> false = Validation invalid </br></returns>
        public bool IsValid(object value)
        {
            string validationInput = value as string;
            // Only "groupname" is checked; every other property name passes.
            string property = this.PropertyName.ToLower();
            if (property == "groupname")
            {
                return this.CheckGroupName(validationInput);
            }

            // No valid property or validation was specified, return true anyway
            return true;
        }

        /// <summary>
        /// This method performs a check on the value of the group.
        /// </summary>
        /// <param name="groupName">The groupname from WPF-TextBox</param>
        /// <returns> true = Check is completed without error <br> false = Check was aborted due to error</br> </returns>
        private bool CheckGroupName(string groupName)
        {
            if (string.IsNullOrWhiteSpace(groupName))
            {
                this.ErrorText = ExceptionHelper.GetExceptionText(new JalrotorExceptionLib.JalrotorExceptionPlausibility(string.Empty, JalrotorExceptionLib.JalrotorExceptionCode.MsgNoGroupNameSpecified));
            }
            else if (groupName.Length > 255)
            {
                this.ErrorText = ExceptionHelper.GetExceptionText(new JalrotorExceptionLib.JalrotorExceptionPlausibility(string.Empty, JalrotorExceptionLib.JalrotorExceptionCode.MsgInputTooLongGroup));
            }

            // Written back even when invalid; ErrorText is kept from earlier calls, so one failure
            // makes every later call on this instance fail.
            this.OrganisationUnitGroup.GroupName = groupName;
            return this.ErrorText.Length == 0;
        }
    }

    /// <summary>
    /// Data validation model for containers.
    /// Used to properly invoke the validation
    /// </summary>
    public class ContainerValidationModel : BaseValidationModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContainerValidationModel"/> class
        /// </summary>
        /// <param name="container">The container to validate</param>
        /// <param name="propertyName">The name of the property to validate</param>
        public ContainerValidationModel(JalrotorContainer container, string propertyName)
        {
            this.Container = container;
            this.PropertyName = propertyName;
        }

        /// <summary>
        /// Gets or sets the container to validate
        /// </summary>
        public JalrotorContainer Container { get; set; }
        
        /// <summary>
        /// This method returns, whether the current ContainerItem is Valid for Creation/Update
        /// </summary>
        /// <param name="value">The string in the TextBox</param>
        /// <returns> true = Validation valid <br> false = Validation invalid </br></returns>
        public bool IsValid(object value)
        {
            string validationInput = value as string;
            string property = this.PropertyName.ToLower();
            if (property == "name")
            {
                return this.CheckContainerName(validationInput);
            }

            // No valid property or validation was specified, return true anyway
            return true;
        }

        /// <summary>
        /// This method performs a check on the value of the container.
        /// </summary>
        /// <param name="containerName">The container name from WPF-TextBox</param>
        /// <returns> true = Check is completed without error <br> false = Check was aborted due to error</br> </returns>
        private bool CheckContainerName(string containerName)
        {
            if (string.IsNullOrWhiteSpace(containerName))
            {
                // Only personal web password and database containers get an error text; for any
                // other container type an empty or overlong name leaves ErrorText empty and
                // therefore passes.
                if (this.Container.ContainerType == JalrotorContainerType.ContainerPassword)
                {
                    this.ErrorText = ExceptionHelper.GetExceptionText(new JalrotorExceptionLib.JalrotorExceptionPlausibility(string.Empty, JalrotorExceptionLib.JalrotorExceptionCode.MsgNoNameSpecifiedPassword));
                }
                else if (this.Container.ContainerType == JalrotorContainerType.ContainerFormular)
                {
                    this.ErrorText = ExceptionHelper.GetExceptionText(new JalrotorExceptionLib.JalrotorExceptionPlausibility(string.Empty, JalrotorExceptionLib.JalrotorExceptionCode.MsgNoNameSpecifiedDatabase));
                }
            }
            else if (containerName.Length > 50)
            {
                if (this.Container.ContainerType == JalrotorContainerType.ContainerPassword)
                {
                    this.ErrorText = ExceptionHelper.GetExceptionText(new JalrotorExceptionLib.JalrotorExceptionPlausibility(string.Empty, JalrotorExceptionLib.JalrotorExceptionCode.MsgNameTooLongPassword));
                }
                else if (this.Container.ContainerType == JalrotorContainerType.ContainerFormular)
                {
                    this.ErrorText = ExceptionHelper.GetExceptionText(new JalrotorExceptionLib.JalrotorExceptionPlausibility(string.Empty, JalrotorExceptionLib.JalrotorExceptionCode.MsgNameTooLongDatabase));
                }
            }

            // The name is assigned even when the check failed.
            this.Container.Name = containerName;
            return this.ErrorText.Length == 0;
        }
    }

    /// <summary>
    /// Data validation model for strings.
    /// Used to properly invoke the validation
    /// </summary>
    public class StringValidationModel : BaseValidationModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StringValidationModel"/> class
        /// </summary>
        /// <param name="value">The string to validate</param>
        /// <param name="propertyName">The name of the property to validate</param>
        public StringValidationModel(string value, string propertyName)
        {
            this.Value = value;
            this.PropertyName = propertyName;
        }
        
        /// <summary>
        /// Gets or sets the string we want to validate
        /// </summary>
        public string Value { get; set; }
        
        /// <summary>
        /// This method returns, whether the current ContainerItem is Valid for Creation/Update
        /// </summary>
        /// <param name="value">The string in the TextBox</param>
        /// <returns> true = Validation valid <br> false = Validation invalid </br></returns>
        public bool IsValid(object value)
        {
            // The value arrives as a binding expression, so the current value of the bound source
            // property is read instead of the text being validated; anything that is not a binding
            // expression gives null and so fails both checks.
            string validationInput = this.GetBoundValue(value as System.Windows.Data.BindingExpression) as string;
            string property = this.PropertyName.ToLower();
            switch (property)
            {
                case "csvimport":
                    return this.CheckCsvImportData(validationInput);
                case "notempty":
                    return this.CheckStringEmptyOrWhitespace(validationInput);
            }

            // No valid property or validation was specified, return true anyway
            return true;
        }

        /// <summary>
        /// This method resolves the property (on the data context) bound to the control being validated
        /// </summary>
        /// <param name="value">The binding expression to resolve</param>
        /// <returns>The value of the property being bound to</returns>
        private object GetBoundValue(object value)
        {
            // Resolves the source property through reflection; a missing source, property or
            // getter yields null.
            if (value is System.Windows.Data.BindingExpression b)
            {
                object source = b.ResolvedSource;
                string propertyName = b.ResolvedSourcePropertyName;
                var pi = source?.GetType().GetProperty(propertyName);
                if (pi == null)
                {
                    return null;
                }
                else
                {
                    return pi.GetGetMethod()?.Invoke(source, null);
                }
            }

            return value;
        }

        /// <summary>
        /// This method performs a check on the string for csv import.
        /// </summary>
        /// <param name="value">The string to validate</param>
        /// <returns> true = Check is completed without error <br> false = Check was aborted due to error</br> </returns>
        private bool CheckCsvImportData(string value)
        {
            // Whitespace-only content passes this check, unlike the "notempty" check.
            if (string.IsNullOrEmpty(value))
            {
                this.ErrorText = ExceptionHelper.GetExceptionText(new JalrotorExceptionLib.JalrotorExceptionPlausibility(string.Empty, JalrotorExceptionLib.JalrotorExceptionCode.MsgSelectedFileIsEmpty));
            }

            return this.ErrorText.Length == 0;
        }

        /// <summary>
        /// This method performs a check on the string for not empty.
        /// </summary>
        /// <param name="value">The string to validate</param>
        /// <returns> true = Check is completed without error <br> false = Check was aborted due to error</br> </returns>
        private bool CheckStringEmptyOrWhitespace(string value)
        {
            // Uses the same "selected file is empty" message as the CSV import check.
            if (string.IsNullOrWhiteSpace(value))
            {
                this.ErrorText = ExceptionHelper.GetExceptionText(new JalrotorExceptionLib.JalrotorExceptionPlausibility(string.Empty, JalrotorExceptionLib.JalrotorExceptionCode.MsgSelectedFileIsEmpty));
            }

            return this.ErrorText.Length == 0;
        }
    }

    /// <summary>
    /// Data validation model for roles.
    /// Used to properly invoke the validation
    /// </summary>
    public class RoleValidationModel : BaseValidationModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RoleValidationModel"/> class
        /// </summary>
        /// <param name="role">The role to validate</param>
        /// <param name="propertyName">The name of the property to validate</param>
        public RoleValidationModel(JalrotorRole role, string propertyName)
        {
            this.Role = role;
            this.PropertyName = propertyName;
        }

        /// <summary>
        /// Gets or sets the role to validate
        /// </summary>
        public JalrotorRole Role { get; set; }
        
        /// <summary>
        /// This method returns, whether the current ContainerItem is Valid for Creation/Update
        /// </summary>
        /// <param name="value">The string in the TextBox</param>
        /// <returns> true = Validation valid <br> false = Validation invalid </br></returns>
        public bool IsValid(object value)
        {
            string validationInput = value as string;
            string property = this.PropertyName.ToLower();
            if (property == "rolename")
            {
                return this.CheckRoleName(validationInput);
            }

            // No valid property or validation was specified, return true anyway
            return true;
        }

        /// <summary>
        /// This method performs a check on the value of the role.
        /// </summary>
        /// <param name="roleName">The role name from WPF-TextBox</param>
        /// <returns> true = Check is completed without error <br> false = Check was aborted due to error</br> </returns>
        private bool CheckRoleName(string roleName)
        {
            if (string.IsNullOrWhiteSpace(roleName))
            {
                this.ErrorText = ExceptionHelper.GetExceptionText(new JalrotorExceptionLib.JalrotorExceptionPlausibility(string.Empty, JalrotorExceptionLib.JalrotorExceptionCode.MsgNoRoleNameSpecified));
            }
            else if (roleName.Length > 256)
            {
                this.ErrorText = ExceptionHelper.GetExceptionText(new JalrotorExceptionLib.JalrotorExceptionPlausibility(string.Empty, JalrotorExceptionLib.JalrotorExceptionCode.MsgInputTooLongRole));
            }

            // Written back even when invalid, and ErrorText from earlier calls is kept.
            this.Role.RoleName = roleName;
            return this.ErrorText.Length == 0;
        }
    }

    /// <summary>
    /// Data validation model for container items.
    /// Used to properly invoke the validation
    /// </summary>
    public class ContainerItemNameValidationModel : BaseValidationModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContainerItemNameValidationModel"/> class
        /// </summary>
        /// <param name="containerItem">The container item to validate</param>
        /// <param name="propertyName">The name of the property to validate</param>
        public ContainerItemNameValidationModel(JalrotorContainerItem containerItem, string propertyName)
        {
            this.ContainerItem = containerItem;
            this.PropertyName = propertyName;
        }

        /// <summary>
        /// Gets or sets the Container item to validate
        /// </summary>
        public JalrotorContainerItem ContainerItem { get; set; }
        
        /// <summary>
        /// This method returns, whether the current ContainerItem is Valid for Creation/Update
        /// </summary>
        /// <param name="value">The string in the TextBox</param>
        /// <returns> true = Validation valid <br> false = Validation invalid </br></returns>
        public bool IsValid(object value)
        {
            string validationInput = value as string;
            string property = this.PropertyName.ToLower();
            if (property == "name")
            {
                return this.CheckContainerItemName(validationInput);
            }

            // No valid property or validation was specified, return true anyway
            return true;
        }

        /// <summary>
        /// Performs container item name specific validation checks
        /// </summary>
        /// <param name="containerItemName">The container item name to validate</param>
        /// <returns>True if name is valid</returns>
        private bool CheckContainerItemName(string containerItemName)
        {
            // Container item names are limited to 50 characters; null, empty and whitespace count
            // as missing.
            if (string.IsNullOrWhiteSpace(containerItemName))
            {
                this.ErrorText = ExceptionHelper.GetExceptionText(new JalrotorExceptionLib.JalrotorExceptionPlausibility(string.Empty, JalrotorExceptionLib.JalrotorExceptionCode.MsgNoContainerItemNameSpecified));
            }
            else if (containerItemName.Length > 50)
            {
                this.ErrorText = ExceptionHelper.GetExceptionText(new JalrotorExceptionLib.JalrotorExceptionPlausibility(string.Empty, JalrotorExceptionLib.JalrotorExceptionCode.MsgInputTooLongContainerItem));
            }

            this.ContainerItem.Name = containerItemName;
            return this.ErrorText.Length == 0;
        }
    }
}
