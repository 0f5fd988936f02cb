using PsrClientLayer.BindingObjects;
using PsrClientLayer.Base;
using PsrClientLayer.Extensions;
using PrisaRio;
using System;
using System.Collections.Generic;
using System.Linq;
using JalrotorExceptionLib;
using AlleRo;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// A footer showing <see cref="JalrotorData"/>s <see cref="JalrotorPasswordReset"/>s.
    /// </summary>
    public class DataFooterPasswordResetModel : PsrModelBase
    {

        #region Fields

        /// <summary>
        /// A current <see cref="JalrotorData"/> which is viewed by the footer.
        /// </summary>
        private JalrotorData _data;

        /// <summary>
        /// A value indicating whether the footer is visible.
        /// </summary>
        private bool _isFooterVisible;

        /// <summary>
        /// The selected <see cref="JalrotorPasswordReset"/>.
        /// </summary>
        private JalrotorPasswordReset _selectedPasswordReset;

        /// <summary>
        /// A value indicating whether the password reset are currently loading.
        /// </summary>
        private bool _isLoading;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new Instance of the <see cref="DataFooterPasswordResetModel"/> class.
        /// </summary>
        public DataFooterPasswordResetModel()
        {
            // Created once and never replaced, so bindings to this collection stay valid;
            // filtering and loading refill it in place.
            PasswordResets = new AddRangeObservableCollection<JalrotorPasswordReset>();

            // Aggregators may be null, in which case the footer gets no live add/remove updates
            // and shows only what is loaded or filtered.
            CurrentSession.Aggregators?.SubscribeAddEvent<PasswordResetDataBinding>(OnPasswordResetAdded);
            CurrentSession.Aggregators?.SubscribeRemoveEvent<PasswordResetDataBinding>(OnPasswordResetRemoved);
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the <see cref="JalrotorData"/> which should be displayed by the footer.
        /// </summary>
        public JalrotorData Data
        {
            get => _data;
            private set
            {
                SetProperty(ref _data, value);
                // Visibility follows Data: the footer shows exactly when a data item is set and
                // hides when it is cleared to null.
                IsFooterVisible = value != null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the footer is visible.
        /// </summary>
        public bool IsFooterVisible
        {
            get => _isFooterVisible;
            private set => SetProperty(ref _isFooterVisible, value);
        }

        /// <summary>
        /// Gets the user password resets.
        /// </summary>
        public AddRangeObservableCollection<JalrotorPasswordReset> PasswordResets { get; }

        /// <summary>
        /// Gets or sets all unfiltered password resets.
        /// </summary>
        public List<JalrotorPasswordReset> UnfilteredPasswordResets { get; set; }

        /// <summary>
        /// Gets or sets the selected password reset.
        /// </summary>
        public JalrotorPasswordReset SelectedPasswordReset
        {
            get => _selectedPasswordReset;
            set
            {
                SetProperty(ref _selectedPasswordReset, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a operation is loading.
        /// </summary>
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        #endregion

        /// <summary>
        /// Changes the data of the footer model.
        /// </summary>
        /// <param name="data">The new data.</param>
        public void ChangeData(JalrotorData data)
        {
            Data = data;
        }

        /// <summary>
        /// Filters password resets by the organisation units.
        /// </summary>
        /// <param name="organisationUnitIds">The ids of the organisation units.</param>
        public void FilterPasswordResets(List<Guid> organisationUnitIds)
        {
            // Clearing the selection before the collection is emptied keeps a bound selection from
            // pointing at an item that is no longer listed.
            SelectedPasswordReset = null;
            PasswordResets.Clear();

            // A null or empty id list means no filter, so every unfiltered reset is shown.
            if (organisationUnitIds != null && organisationUnitIds.Any())
            {
                // UnfilteredPasswordResets must be set before filtering; a null list throws here
                // and on the else branch.
                var filterd = UnfilteredPasswordResets.Where(item => organisationUnitIds.Contains(item.ResetUserId)).ToList();
                PasswordResets.AddRange(filterd);
            }
            else
            {
                PasswordResets.AddRange(UnfilteredPasswordResets);
            }

            // The first visible reset becomes selected, or null when the filter leaves nothing.
            SelectedPasswordReset = PasswordResets.FirstOrDefault();
        }

        /// <summary>
        /// Connects the password container with a <see cref="JalrotorPasswordReset"/>.
        /// </summary>
        /// <param name="passwordContainer">The password container.</param>
        /// <param name="passwordReset">The password reset.</param>
        public void ConnectPasswordResetWithPassword(JalrotorContainer passwordContainer, JalrotorPasswordReset passwordReset)
        {

            // Only password containers can be linked; any other container type is rejected before
            // rights or the server are checked.
            if (passwordContainer.ContainerType != JalrotorContainerType.ContainerPassword)
            {
                throw new InvalidOperationException("The container is not a password!");
            }

            // A reset already in this footer's list is treated as linked: the call reports it and
            // returns without error or server call.
            if (PasswordResets.Any( p => p.Id == passwordReset.Id))
            {
                PsrTrace.ReportMessage(null, "The password '" + passwordContainer.DataName() + "' is already connected with the password reset '" + passwordReset.Name + "'!");
                return;
            }

            // Edit rights are checked only after the duplicate check, so an already linked reset
            // is reported even without rights.
            if (!passwordContainer.CheckRights(SessionId, Rights.RightWrite))
            {
                throw new JalrotorException("Insufficent rights", JalrotorExceptionCode.FktFailure);
            }

            // Check if the password reset is not yet related with the password:
            if (passwordReset.Items.All(x => x.CredentialsContainerId != passwordContainer.Id))
            {
                // The server key right is granted only when no item of the reset already refers to
                // this container, so a second link does not add it twice.
                Session.ServerKeyHandler.AddContainerDataRightForServerKey(passwordContainer, passwordReset.ServerKey);
            }

            // The list is not updated here; the new entry is expected to arrive through the add
            // event handled in OnPasswordResetAdded.
            Session.PasswordResetHandler.AddPasswordResetContainer(passwordContainer, passwordReset);
        }

        /// <summary>
        /// Removes the connection between a password container and a password reset.
        /// </summary>
        /// <param name="passwordContainer">The jalrotor password container.</param>
        /// <param name="passwordReset">The jalrotor password reset.</param>
        public void RemovePasswordResetConnection(JalrotorContainer passwordContainer, JalrotorPasswordReset passwordReset)
        {
            if (passwordContainer.ContainerType != JalrotorContainerType.ContainerPassword)
            {
                throw new InvalidOperationException("The container is not a password!");
            }

            if (!passwordContainer.CheckRights(SessionId, Rights.RightWrite))
            {
                throw new JalrotorException("Insufficent rights", JalrotorExceptionCode.FktFailure);
            }

            // Check if the password resets is not already related with another connection of the same password:
            if (passwordReset.Items.All(x => x.CredentialsContainerId != passwordContainer.Id))
            {
                Session.ServerKeyHandler.DeleteContainerDataRightForServerKey(passwordContainer, passwordReset.ServerKey);
            }

            Session.PasswordResetHandler.DeletePasswordResetContainer(passwordContainer, passwordReset);
            // The entry is removed locally right away, unlike in ConnectPasswordResetWithPassword;
            // a later remove event then finds nothing and returns.
            PasswordResets.Remove(passwordReset);
        }

        /// <summary>
        /// Load the password resets which are connected with current selected container.
        /// </summary>
        /// <returns>The password resets.</returns>
        public List<JalrotorPasswordReset> LoadPasswordResets()
        {
            // Never returns null: not logged in, no data or a null server result all give an empty
            // list.
            var connectedResets = new List<JalrotorPasswordReset>();

            if (!(Session?.Connection?.IsLoggedIn == true) || Data == null)
            {
                return connectedResets;
            }

            var dataPasswordResets = Session.PasswordResetHandler.LoadLinkedPasswordResets(Data.Id);
            if (dataPasswordResets != null)
                connectedResets.AddRange(dataPasswordResets);

            return connectedResets;
        }

        /// <summary>
        /// Called when a <see cref="PasswordResetDataBinding"/> is added.
        /// </summary>
        /// <param name="passwordResetDataBinding">The added <see cref="PasswordResetDataBinding"/>.</param>
        private void OnPasswordResetAdded(PasswordResetDataBinding passwordResetDataBinding)
        {
            // Skips events without a reset, events for another data item, and resets already
            // listed, so each reset appears at most once.
            if (passwordResetDataBinding?.PasswordReset == null || passwordResetDataBinding.PasswordId != Data?.Id || PasswordResets?.Any(p => p.Id == passwordResetDataBinding.PasswordReset.Id) != false)
            {
                return;
            }

            // Events can arrive off the UI thread, and the bound collection must only be changed
            // on the UI thread.
            RunOnUiThread(() =>
            {
                PasswordResets?.Add(passwordResetDataBinding.PasswordReset);
            });
        }

        /// <summary>
        /// Called when a <see cref="PasswordResetDataBinding"/> is removed.
        /// </summary>
        /// <param name="passwordResetDataBinding">The removed <see cref="PasswordResetDataBinding"/>.</param>
        private void OnPasswordResetRemoved(PasswordResetDataBinding passwordResetDataBinding)
        {
            if (passwordResetDataBinding?.PasswordReset == null || passwordResetDataBinding.PasswordId != Data?.Id)
            {
                return;
            }

            // The lookup is by Id, because the event's object need not be the same instance as the
            // listed one.
            var passwordReset = PasswordResets?.FirstOrDefault(p => p.Id == passwordResetDataBinding.PasswordReset.Id);

            if (passwordReset == null)
            {
                return;
            }

            RunOnUiThread(() =>
            {
                PasswordResets?.Remove(passwordReset);
            });
        }

        #region PsrModelBase

        protected override void DisposeModel()
        {
        }

        #endregion
    }
}
