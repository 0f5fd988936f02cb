/*
 * Backs a dialog for editing one tag. It wraps the given tag in a TagModel and exposes its name,
 * description, color and read-only flag as bindable properties that write straight through to the
 * model and raise change notifications. The save command saves the model and passes its tag to the
 * callback supplied by the caller, while the close command passes null, so the callback can tell a
 * cancel from a save. If saving throws, the callback is skipped and the exception text goes to
 * ErrorText, so the dialog stays open. Scale is copied once from the application UI scale at
 * construction.
 */
using System;

using DevExpress.Xpf.Core;

using PsrClientLayer.Base;
using PsrClientLayer.Models;
using AlleLio;

using QuaveVia.PsrService;


using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.Wpf.Commands;

namespace PsrWpfClient.ViewModel.Tag
{
    public class TagEditViewModel : PsrViewModelBase
    {
        private readonly TagModel _tagModel;
        /// <summary>
        /// Receives the saved tag on save and null on close; closing the window is left to this
        /// callback.
        /// </summary>
        private readonly Action<JalrotorTag> _closeAndSaveAction;
        private double _scale;
        private string _errorText;

        public TagEditViewModel(JalrotorTag tag, Action<JalrotorTag> closeAndSaveAction)
            : base()
        {
            _tagModel = new TagModel(tag);
            _closeAndSaveAction = closeAndSaveAction;

            Scale = Utils.OptionWpfHelper.ApplicationUiScale;
            EventName = "Loaded";
        }

        public string EventName { get; set; }

        public string Name
        {
            get => _tagModel.Name;
            set
            {
                _tagModel.Name = value;
                RaisePropertyChanged(() => Name);
            }
        }
        public string Description
        {
            get => _tagModel.Description;
            set
            {
                _tagModel.Description = value;
                RaisePropertyChanged(() => Description);
            }
        }
        public int Color
        {
            get => _tagModel.Color;
            set
            {
                _tagModel.Color = value;
                RaisePropertyChanged(() => Color);
            }
        }
        public bool IsReadonly
        {
            get => _tagModel.IsReadonly;
            set
            {
                _tagModel.IsReadonly = value;
                RaisePropertyChanged(() => IsReadonly);
            }
        }

        /// <summary>
        /// Used for handling font size scale
        /// </summary>
        public double Scale
        {
            get => _scale;
            set
            {
                _scale = value;
                RaisePropertyChanged(() => Scale);
            }
        }

        public string ErrorText
        {
            get => _errorText;
            // Only SaveTag sets this, and only when saving throws.
            private set => SetProperty(ref _errorText, value, () => ErrorText);
        }


        #region Commands

        private PsrDelegateCommand _saveAndCloseTagCommand;
        /// <summary>
        /// The command is created on first access and the same instance is returned afterwards.
        /// </summary>
        public PsrDelegateCommand SaveTagCommand => _saveAndCloseTagCommand ?? (_saveAndCloseTagCommand = new PsrDelegateCommand(SaveTag));

        private PsrDelegateCommand _closeCommand;
        public PsrDelegateCommand CloseCommand => _closeCommand ?? (_closeCommand = new PsrDelegateCommand(() =>
            {
                _closeAndSaveAction.Invoke(null);
            }));
        #endregion

        private void SaveTag()
        {
            try
            {
                // Saving comes first so the callback only ever receives a tag whose save did not
                // throw; an exception skips the callback entirely.
                _tagModel.Save();
                _closeAndSaveAction(_tagModel.Tag);
            }
            catch (Exception e)
            {
                ErrorText = e.GetExceptionText();
            }
        }

        public override void Dispose()
        {
        }
    }
}
