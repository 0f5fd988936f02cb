using PelreTec.Structure;

namespace TelneNia.BindingObjects
{
    /// <summary>
    /// A row of the password list.
    /// </summary>
    public class PasswordListItem
    {
        public PasswordListItem(OmContainer password)
        {
            Password = password;
        }

        public OmContainer Password { get; }
    }
}
