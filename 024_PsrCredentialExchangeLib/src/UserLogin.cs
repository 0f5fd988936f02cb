/*
 * Identifies a login by database name and user name. Equality compares both names by value, so
 * separately built instances with the same names match, as dictionary keys need.
 */
namespace PsrCredentialExchangeLib
{
    public class UserLogin
    {
        public string DatabaseName;
        public string UserName;

        public UserLogin()
        { }

        public UserLogin(string databaseName, string userName)
        {
            DatabaseName = databaseName;
            UserName = userName;
        }

        public override bool Equals(object obj)
        {
            return obj is UserLogin other &&
                   UserName == other.UserName &&
                   DatabaseName == other.DatabaseName;
        }

        public override int GetHashCode()
        {
            // Summing the two hashes keeps equal logins hashing alike, and null names count as
            // zero.
            return (DatabaseName?.GetHashCode() ?? 0) + (UserName?.GetHashCode() ?? 0);
        }
    }
}
