namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// One card of the simple password list: a password or an application.
    /// </summary>
    public class SimpleListItemBinding
    {
        public SimpleListItemBinding(PasswordListItem password)
        {
            Data = password;
            IsPassword = true;
        }

        public SimpleListItemBinding(ApplicationListItem application)
        {
            Data = application;
        }

        /// <summary>
        /// The <see cref="PasswordListItem"/> or <see cref="ApplicationListItem"/>.
        /// </summary>
        public object Data { get; }

        public bool IsPassword { get; }

        public PasswordListItem Password => Data as PasswordListItem;

        public ApplicationListItem Application => Data as ApplicationListItem;
    }
}
