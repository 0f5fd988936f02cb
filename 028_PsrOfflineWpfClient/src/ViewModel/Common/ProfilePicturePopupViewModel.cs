using DevExpress.Mvvm;
using PsrOfflineWpfClient.ViewModel.Base;
using System;
using System.Windows.Media;

namespace PsrOfflineWpfClient.ViewModel.Common
{
    /// <summary>
    /// The view model associated with the
    /// <see cref="ProfilePicturePopupView"/>.
    /// </summary>
    public class ProfilePicturePopupViewModel : PsrViewModelBase
    {
        private ImageSource _profilePictureSource;

        /// <summary>
        /// Default constructor of class
        /// <see cref="ProfilePicturePopupViewModel"/>.
        /// </summary>
        public ProfilePicturePopupViewModel(Action addProfilePicture, Action deleteProfilePicture)
        {
            // With no can-execute predicate, both commands are always enabled. False keeps them
            // off CommandManager requery, so CanExecuteChanged is never raised for them.
            ProfilePictureAddCommand = new DelegateCommand(addProfilePicture, false);
            ProfilePictureDeleteCommand = new DelegateCommand(deleteProfilePicture, false);
        }

        #region Properties

        /// <summary>
        /// Command that adds a profile picture.
        /// </summary>
        public DelegateCommand ProfilePictureAddCommand { get; }

        /// <summary>
        /// Command that deletes the profile picture.
        /// </summary>
        public DelegateCommand ProfilePictureDeleteCommand { get; }

        /// <summary>
        /// Getter/setter for the current profile picture source
        /// </summary>
        public ImageSource ProfilePictureSource
        {
            get => _profilePictureSource;
            // SetProperty notifies only when the new source differs from the stored one.
            set => SetProperty(ref _profilePictureSource, value, () => ProfilePictureSource);
        }

        #endregion

        #region IDispose

        /// <inheritdoc />    
        public override void Dispose()
        { }

        #endregion
    }
}
