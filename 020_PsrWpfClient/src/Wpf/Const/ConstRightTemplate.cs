/*
 * String constants naming user data-right collections, plus an empty entry; as const fields their
 * values are copied into calling assemblies at compile time.
 */
namespace PsrWpfClient.Wpf.Const
{
    public class ConstRightTemplate
    {
        public const string NoCollection = "";

        public const string FormularCollection = "user_formularDataRightCollection";

        public const string PasswordCollection = "user_passwordDataRightCollection";

        public const string RoleCollection = "user_roleDataRightCollection";

        public const string OrganisationUnitCollection = "user_organisationUnitDataRightCollection";
    }
}
