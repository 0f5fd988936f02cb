/*
 * Holds one document tab's bindable state: names, flags, image, header width and the view model
 * shown as its content. Content has a private setter, so it changes only through SetContent or
 * SetContentAsync, and both raise ContentChanged after the assignment. Disposing the tab disposes
 * its current content.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Media;

using PsrClientLayer.Base;

namespace PsrWpfClient.ViewModel.Base
{
    public class PsrTab : PsrBindableBase, IDisposable
    {
        #region Fields

        private string _name;

        private string _displayName;

        private PsrViewModelBase _content;

        private bool _allowActivate;

        private bool _allowClose;

        private bool _isActive;

        private bool _isVisible;

        private ImageSource _tabImage;

        private bool _allowFloat;

        private double _tabHeaderWidth;

        private string _displayHeader;

        private bool _isEditing;

        private bool _dataNotActive;

        private Guid _tabContentId;

        #endregion Fields

        #region Properties        

        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this.SetProperty<string>(ref this._name, value, "Name");
            }
        }

        public string DisplayName
        {
            get
            {
                return this._displayName;
            }
            set
            {
                this.SetProperty<string>(ref this._displayName, value, "DisplayName");
            }
        }

        public PsrViewModelBase Content
        {
            get
            {
                return this._content;
            }
            private set
            {
                this.SetProperty<PsrViewModelBase>(ref this._content, value, "Content");
            }
        }

        public bool AllowActivate
        {
            get
            {
                return this._allowActivate;
            }
            set
            {
                this.SetProperty<bool>(ref this._allowActivate, value, "AllowActivate");
            }
        }

        public bool AllowClose
        {
            get
            {
                return this._allowClose;
            }
            set
            {
                this.SetProperty<bool>(ref this._allowClose, value, "AllowClose");
            }
        }

        public bool IsActive
        {
            get
            {
                return this._isActive;
            }
            set
            {
                this.SetProperty<bool>(ref this._isActive, value, "IsActive");
            }
        }

        public bool IsVisible
        {
            get
            {
                return this._isVisible;
            }
            set
            {
                this.SetProperty<bool>(ref this._isVisible, value, "IsVisible");
            }
        }

        public ImageSource TabImage
        {
            get
            {
                return this._tabImage;
            }
            set
            {
                this.SetProperty<ImageSource>(ref this._tabImage, value, "TabImage");
            }
        }

        public bool AllowFloat
        {
            get
            {
                return this._allowFloat;
            }
            set
            {
                this.SetProperty<bool>(ref this._allowFloat, value, "AllowFloat");
            }
        }

        public double TabHeaderWidth
        {
            get
            { 
                return this._tabHeaderWidth; 
            }
            set
            {
                this.SetProperty<double>(ref this._tabHeaderWidth, value, "TabHeaderWidth");
            }
        }

        public string DisplayHeader
        {
            get
            {
                return this._displayHeader;
            }
            set
            {
                // Unlike the other setters, this one assigns the field directly and then calls
                // OnPropertyChanged instead of going through SetProperty.
                this._displayHeader = value;
                this.OnPropertyChanged("DisplayHeader");
            }
        }

        public bool IsEditing
        {
            get
            {
                return this._isEditing;
            }
            set
            {
                this.SetProperty<bool>(ref this._isEditing, value, "IsEditing");
            }
        }

        public bool DataNotActive
        {
            get
            {
                return this._dataNotActive;
            }
            set
            {
                this.SetProperty<bool>(ref this._dataNotActive, value, "DataNotActive");
            }
        }

        /// <summary>
        /// Plain auto-property starting at true; assigning it does not go through SetProperty,
        /// unlike the other properties.
        /// </summary>
        public bool IsLoading { get; set; } = true;

        public Guid TabContentId
        {
            get
            {
                return this._tabContentId;
            }
            set
            {
                this.SetProperty<Guid>(ref this._tabContentId, value, "TabContentId");
            }
        }

        #endregion Properties

        #region Events

        public event EventHandler ContentChanged;

        #endregion Events

        #region Methods

        private void RaiseContentChangedEvent()
        {
            // Null-conditional invoke, so raising with no subscribers does nothing.
            ContentChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SetContent(PsrViewModelBase viewModel)
        {
            // Content is assigned before the event so ContentChanged handlers read the new view
            // model.
            Content = viewModel;
            RaiseContentChangedEvent();
        }

        public Task SetContentAsync(PsrViewModelBase viewModel)
        {
            // The assignment, and so the SetProperty call in the Content setter, runs on a
            // thread-pool thread rather than the caller's thread.
            return Task.Run(() =>
            {
                return Content = viewModel;
            })
            .ContinueWith(t =>
            {
                // The scheduler is captured from the caller's synchronization context when
                // SetContentAsync runs, so ContentChanged is raised there, such as on the WPF
                // dispatcher; a caller without a synchronization context gets an
                // InvalidOperationException. The continuation has no options, so it runs whether
                // the assignment completed or faulted, and the returned task is this continuation.
                RaiseContentChangedEvent();
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        public void Dispose()
        {
            // Only the content is disposed; Content keeps referring to the disposed view model and
            // ContentChanged subscribers stay attached.
            Content?.Dispose();
        }

        #endregion Methods
    }
}
