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

        /// <summary>
        /// The password's name, shown in the compact list.
        /// </summary>
        public string DataName => Password.DataName();
    }
}
