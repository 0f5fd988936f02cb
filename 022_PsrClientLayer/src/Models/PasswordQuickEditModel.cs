/*
 * Holds the state for quick-editing a password: the base container, a binding around a clone of
 * it, the selected item and a selection flag. Each property setter goes through SetProperty, so
 * changes are announced to bound views.
 */
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public class PasswordQuickEditModel : PsrEditModelBase
    {
        private JalrotorContainer _baseContainer;
        private ContainerBinding _password;
        private ContainerItemBinding _selectedContainerItem;
        private bool _isSelectPasswordChecked;

        public PasswordQuickEditModel()
        {
            IsSelectPasswordChecked = true;
        }

        /// <summary>
        /// BaseContainer must be set first. The session's container handler clones it by id, and
        /// the copy is wrapped in a binding created without extended rights.
        /// </summary>
        public ContainerBinding InitializePassword()
        {
            var password = Session.ContainerHandler.CloneContainer(BaseContainer.Id);

            return new ContainerBinding(SessionId, password, extendedRights: false);
        }

        private void IsSelectedPasswordCheckedChanged()
        {
        }

        public JalrotorContainer BaseContainer
        {
            get => _baseContainer;
            set => SetProperty(ref _baseContainer, value, nameof(BaseContainer));
        }

        public ContainerBinding Password
        {
            get => _password;
            set => SetProperty(ref _password, value, nameof(Password));
        }

        public ContainerItemBinding SelectedPasswordItem
        {
            get => _selectedContainerItem;
            set => SetProperty(ref _selectedContainerItem, value, nameof(SelectedPasswordItem));
        }

        public bool IsSelectPasswordChecked
        {
            get => _isSelectPasswordChecked;
            set
            {
                SetProperty(ref _isSelectPasswordChecked, value, nameof(IsSelectPasswordChecked));
                // Runs after every assignment, including the one in the constructor that sets the
                // flag to true.
                IsSelectedPasswordCheckedChanged();
            }
        }
    }
}
