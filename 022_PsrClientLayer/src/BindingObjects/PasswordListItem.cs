/*
 * View model for one password container in a list. It exposes the container's quality, whether it
 * has a URL, its user name, its data image, and flags for document links and sealing. Assigning
 * Password raises notifications for Password, HasUrl and PasswordUserName. Unless this is turned
 * off, the assignment also loads the data image on a background task and hooks its change events.
 * Both constructors assign the password, read the quality once, and start a one-shot timer.
 * CheckDocumentConnectedInfo and CheckSealInfo reset their flag, work out the real value on a
 * background task into the backing field, and then raise the notification on the UI thread.
 */
using WelroDex;
using PsrClientLayer.Base;
using PsrClientLayer.Extensions;
using PsrClientLayer.Handler;
using PsrClientLayer.Singletons;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Timers;
using System.Windows.Threading;

namespace PsrClientLayer.BindingObjects
{
    public class PasswordListItem : PsrBindableBase
    {
        private Timer _loadExtendedInformationsTimer;
        private bool _loadImageOnPasswordChange;
        private readonly Func<Guid, List<string>> _getApplicationNamesForPassword;
        private JalrotorContainer _password;
        private bool _hasDocumentLink;
        private bool _isSealed;
        private OptionListDefaults.PasswordDisplayContainerMode _displayMode;
        private DataImageBinding _imageBinding;
        private bool _canReturnToLogoMode;
        private bool _isApplicationFake;
        private JalrotorApplication _passwordsFakeApplication;

        /// <summary>
        /// Passes sessionId to the base class, which Session and SessionId below rely on. The other
        /// constructor uses the parameterless base constructor instead.
        /// </summary>
        public PasswordListItem(JalrotorContainer password, SessionId sessionId, bool loadImageOnPasswordChange = true, Func<Guid, List<string>> getApplicationNamesForPassword = null) : base(sessionId)
        {
            // Must be set before Password, because the Password setter reads this flag to decide
            // whether to start the image load.
            _loadImageOnPasswordChange = loadImageOnPasswordChange;
            _getApplicationNamesForPassword = getApplicationNamesForPassword;
            Password = password;
            // Quality is read only here. Later assignments to Password do not refresh
            // PasswordQuality or PasswordQualityText.
            SetPasswordQuality();
            CreateTimer();
        }

        public PasswordListItem(JalrotorContainer password, bool loadImageOnPasswordChange = true, Func<Guid, List<string>> getApplicationNamesForPassword = null)
        {
            _loadImageOnPasswordChange = loadImageOnPasswordChange;
            _getApplicationNamesForPassword = getApplicationNamesForPassword;
            Password = password;
            SetPasswordQuality();
            CreateTimer();
        }

        public void ForceLoadImage()
        {
            LoadPasswordImages();
        }

        private void CreateTimer()
        {
            // AutoReset false makes Elapsed fire once, 2000 ms after the item is constructed.
            _loadExtendedInformationsTimer = new Timer(2000) { AutoReset = false };
            _loadExtendedInformationsTimer.Elapsed += LoadExtendedInformations;
            _loadExtendedInformationsTimer.Start();
        }

        private void SetPasswordQuality()
        {
            // Uses the first item that counts as a password item. If there are no items or none
            // match, PasswordQuality stays 0 and the text stays null.
            var item = Password?.Items?.FirstOrDefault(i => i.IsPasswordItem());
            if (item == null)
            {
                return;
            }
            PasswordQuality = item.Quality;
            // With no session the text stays null, while PasswordQuality is still set.
            PasswordQualityText = Session?.PasswordHandler.GetPasswordQualityLevelText(item.Quality);
        }

        private void LoadExtendedInformations(object sender, ElapsedEventArgs e)
        {
        }

        private void CheckDocumentConnectedInfo()
        {
            // The flag reads false until the check finishes. The task writes the backing field
            // directly, so no notification is raised off the UI thread. The continuation then
            // raises it on the dispatcher, whether or not the task faulted.
            HasDocumentLink = false;
            System.Threading.Tasks.Task.Run(() =>
            {
                var bindedContainers = Session?.DataBindingHandler.GetDataBindingByParent(Password.Id);
                // True only if some bound child resolves to a container of document type. A null
                // binding list or unresolved containers leave the flag false.
                if (bindedContainers == null || !bindedContainers.Select(binding => Session?.ContainerHandler.GetContainer(binding.DataId)).Any(container =>
                    container != null && container.ContainerType == JalrotorContainerType.ContainerDocument))
                {
                    return;
                }

                _hasDocumentLink = true;
            }).ContinueWith(s => BeginRunOnUiThread(() => { OnPropertyChanged(nameof(HasDocumentLink)); }, DispatcherPriority.Normal));
        }

        private void CheckSealInfo()
        {
            // Same pattern as the document check: reset now, compute IsSealed in the background,
            // then notify on the UI thread.
            IsSealed = false;
            System.Threading.Tasks.Task.Run(() =>
            {
                _isSealed = Password.IsSealed(SessionId);
            }).ContinueWith(s => BeginRunOnUiThread(() => { OnPropertyChanged(nameof(IsSealed)); }, DispatcherPriority.Normal));
        }

        private void LoadPasswordImages()
        {
            // Looks up the cached image for this password's id. A null result still replaces the
            // current ImageBinding.
            var image = SingletonDataImages.GetInstance(SessionId).GetImageByDataId(SessionId, Password.Id);
            if (image != null)
            {
                // The handler is hooked before the image reaches the UI, so later icon or logo
                // path changes re-raise ImageBinding.
                image.PropertyChanged += ImageBinding_PropertyChanged;
            }

            // Set on the UI thread, because this method usually runs on the background task
            // started by the Password setter.
            RunOnUiThread(() => ImageBinding = image);
        }

        private void ImageBinding_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only icon and logo path changes are forwarded. Other image property changes are
            // ignored.
            if (new[] { nameof(DataImageBinding.IconPath), nameof(DataImageBinding.LogoPath) }.Contains(e.PropertyName))
            {
                OnPropertyChanged(nameof(ImageBinding));
            }
        }

        public JalrotorContainer Password
        {
            get => _password;
            set
            {
                // There is no equality check, so assigning the same container again still raises
                // all three notifications and reloads the image.
                _password = value;
                OnPropertyChanged(nameof(Password));
                OnPropertyChanged(nameof(HasUrl));
                OnPropertyChanged(nameof(PasswordUserName));
                if (_loadImageOnPasswordChange)
                {
                    System.Threading.Tasks.Task.Run(LoadPasswordImages);
                }
            }
        }

        public int PasswordQuality { get; private set; }
        public string PasswordQualityText { get; private set; }

        public bool HasDocumentLink
        {
            get
            {
                return _hasDocumentLink;
            }
            private set
            {
                SetProperty(ref _hasDocumentLink, value);
            }
        }

        public bool IsSealed
        {
            get
            {
                return _isSealed;
            }
            private set
            {
                SetProperty(ref _isSealed, value);
            }
        }

        public OptionListDefaults.PasswordDisplayContainerMode DisplayMode
        {
            get
            {
                return _displayMode;
            }
            set
            {
                SetProperty(ref _displayMode, value);
            }
        }

        public DataImageBinding ImageBinding
        {
            get
            {
                return _imageBinding;
            }
            set
            {
                SetProperty(ref _imageBinding, value);
            }
        }

        /// <summary>
        /// True when the first URL item has text other than whitespace. A null password, null items
        /// or no URL item give false.
        /// </summary>
        public bool HasUrl => !string.IsNullOrWhiteSpace(Password?.Items
            ?.FirstOrDefault(i => i.ContainerItemType == JalrotorContainerItemType.ContainerItemUrl)?.Value);

        /// <summary>
        /// Always starts with a zero-width space, so the result is never null or empty, even when
        /// there is no user name item.
        /// </summary>
        public string PasswordUserName => "\x200B" +
         Password?.Items?.FirstOrDefault(i => i.ContainerItemType == JalrotorContainerItemType.ContainerItemUserName)?.Value;

        public bool CanReturnToLogoMode
        {
            get => _canReturnToLogoMode;
            set => SetProperty(ref _canReturnToLogoMode, value);
        }

        public bool IsFakePasswordFromSamlApplication
        {
            get => _isApplicationFake;
            set => SetProperty(ref _isApplicationFake, value);
        }

        public JalrotorApplication PasswordsFakeApplication
        {
            get => _passwordsFakeApplication;
            set => SetProperty(ref _passwordsFakeApplication, value);
        }
    }
}
