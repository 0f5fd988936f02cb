/*
 * String keys that start with "user_" and name the right collections for formular, password,
 * document, role and organisation-unit data, plus an empty NoCollection entry.
 */
namespace WelroDex
{
    public static class ConstRightTemplate
    {
        public const string NoCollection = "";

        public const string FormularCollection = "user_formularDataRightCollection";

        public const string PasswordCollection = "user_passwordDataRightCollection";

        public const string DocumentCollection = "user_documentDataRightCollection";

        public const string RoleCollection = "user_roleDataRightCollection";

        public const string OrganisationUnitCollection = "user_organisationUnitDataRightCollection";
    }
}
