/*
 * Edits one tag through a TagEditModel, which is built from the current session and the given tag,
 * or from null for a new tag. Name, Description, Color and IsReadonly keep no state of their own;
 * they read and write the model and raise a change notice on every set. Saving calls the model's
 * Save and then passes the model's tag to the callback, while closing passes null. The owner uses
 * that one callback for both outcomes. A failed save leaves the callback uncalled and puts the
 * error text into ErrorText.
 */
using System;
using DevExpress.Mvvm;
using TelneNia.Model;
using PelreTec.Structure;
using PsrOfflineWpfClient.ViewModel.Base;
using PsrOfflineWpfClient.Wpf.Utils;
using AlleLio;

namespace PsrOfflineWpfClient.ViewModel.Tag
{
    /// <summary>
    /// Model for editing tags and saving it
    /// </summary>
    public class TagEditViewModel : PsrViewModelBase
    {
        private readonly TagEditModel _tagModel;
        /// <summary>
        /// Invoked without a null check, so the constructor's callback must not be null or saving
        /// and closing will throw.
        /// </summary>
        private readonly Action<OmTag> _closeAndSaveAction;
        private double _scale;
        private string _errorText;
        private DelegateCommand _saveAndCloseTagCommand;
        private DelegateCommand _closeCommand;

        /// <summary>
        /// Constructor
        /// </summary>        
        public TagEditViewModel(OmTag tag, Action<OmTag> closeAndSaveAction)
        {
            _tagModel = new TagEditModel(App.Client.SessionId, tag);
            _closeAndSaveAction = closeAndSaveAction;
            // The UI scale is read once here and changes later only through the public setter.
            Scale = OptionWpfHelper.ApplicationUiScale;
            EventName = "Loaded";
        }

        public string EventName { get; set; }

        public string Name
        {
            get { return _tagModel.Name; }
            set
            {
                _tagModel.Name = value;
                // Raised on every set, even when the value is unchanged.
                RaisePropertyChanged(() => Name);
            }
        }

        public string Description
        {
            get { return _tagModel.Description; }
            set
            {
                _tagModel.Description = value;
                RaisePropertyChanged(() => Description);
            }
        }

        public int Color
        {
            get { return _tagModel.Color; }
            set
            {
                _tagModel.Color = value;
                RaisePropertyChanged(() => Color);
            }
        }

        public bool IsReadonly
        {
            get { return _tagModel.IsReadonly; }
            set
            {
                _tagModel.IsReadonly = value;
                RaisePropertyChanged(() => IsReadonly);
            }
        }

        public double Scale
        {
            get { return _scale; }
            set
            {
                _scale = value;
                RaisePropertyChanged(() => Scale);
            }
        }

        public string ErrorText
        {
            get { return _errorText; }
            // Private setter: only a failed SaveTag writes the error text.
            private set { SetProperty(ref _errorText, value, () => ErrorText); }
        }

        public DelegateCommand SaveTagCommand => _saveAndCloseTagCommand ?? (_saveAndCloseTagCommand = new DelegateCommand(SaveTag));

        /// <summary>
        /// Passing null tells the owner that nothing was saved.
        /// </summary>
        public DelegateCommand CloseCommand => _closeCommand ?? (_closeCommand = new DelegateCommand(() => _closeAndSaveAction(null)));
        
        /// <summary>
        /// Save new or edited tag
        /// </summary>
        private void SaveTag()
        {
            try
            {
                // Save runs before the callback, so the owner receives the tag only after the
                // model has saved it; if Save throws, the callback is skipped.
                _tagModel.Save();
                _closeAndSaveAction(_tagModel.Tag);
            }
            catch (Exception ex)
            {
                ErrorText = ExceptionHelper.GetExceptionText(ex);
            }
        }

        public override void Dispose()
        {
        }
    }
}
