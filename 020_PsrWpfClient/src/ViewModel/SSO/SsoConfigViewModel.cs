/*
 * View model for an SSO configuration editor: it holds the config whose item list the user edits
 * and builds child view models for scripting, direct insertion and help in the constructor. The
 * optional item list given to the constructor is shared by the script and direct-insert view
 * models. Steps are removed through two lazily created commands, and removing the last step resets
 * the whole config. Listeners learn about removals and resets through two events, and window
 * clicks are forwarded to the script view model.
 */
using PsrClientLayer.Models;
using PsrSsoLib;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.Wpf.Commands;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using JalrotorWindowLib;
using PsrSsoServiceLib;
using AlleLio.Language;
using PsrWpfClient.Utils;

namespace PsrWpfClient.ViewModel.SSO
{
    public class SsoConfigViewModel : PsrViewModelBase
    {
        /// <summary>
        /// Backing field for Config; deleting all steps replaces this instance instead of emptying
        /// it, so views depend on the Config change notification to refresh.
        /// </summary>
        private SsoConfig _config;

        private ScriptViewModel _scriptViewModel;

        private double _applicationUiScale;

        private ImageSource _previewImage;

        private SsoDirectInsertViewModel _directInsertViewModel;

        private SsoHelpViewModel _ssoHelpViewModel;

        /// <summary>
        /// Both command fields stay null until their property is first read and are then reused, so
        /// every binding shares one command instance.
        /// </summary>
        private PsrDelegateCommand<SsoConfigItem> _deleteStepCommand;
        private PsrDelegateCommand _deleteAllStepsCommand;

        public event EventHandler OnConfigCleared;
        public event EventHandler<SsoConfigItem> OnConfigItemDeleted;

        /// <summary>
        /// optionalItemsList may be null; the same reference, null or not, is passed to both the
        /// script and the direct-insert view models.
        /// </summary>
        public SsoConfigViewModel(ObservableCollection<SsoExecuteItem> optionalItemsList = null)
        {
            ScriptViewModel = new ScriptViewModel(optionalItemsList);
            ApplicationUiScale = OptionWpfHelper.ApplicationUiScale;
            DirectInsertViewModel = new SsoDirectInsertViewModel(optionalItemsList);
            // The same prompt text from the resources seeds both the help view model and the
            // model.
            SsoHelpViewModel = new SsoHelpViewModel(SsoConfigViewResource.InfoChooseInputField);
            Model = new SsoConfigModel(SsoConfigViewResource.InfoChooseInputField);
            // Starts with an empty config so that Config is set as soon as construction finishes.
            Config = new SsoConfig();
        }

        public SsoConfig Config
        {
            get { return _config; }
            set
            {
                _config = value;
                RaisePropertyChanged(() => Config);
            }
        }

        public ScriptViewModel ScriptViewModel
        {
            get => _scriptViewModel;
            set
            {
                _scriptViewModel = value;
                RaisePropertyChanged();
            }
        }

        public double ApplicationUiScale
        {
            get => _applicationUiScale;
            set
            {
                _applicationUiScale = value;
                RaisePropertyChanged();
            }
        }

        public ImageSource PreviewImage
        {
            get => _previewImage;
            set
            {
                _previewImage = value;
                RaisePropertyChanged();
            }
        }

        public SsoDirectInsertViewModel DirectInsertViewModel
        {
            get => _directInsertViewModel;
            set
            {
                _directInsertViewModel = value;
                RaisePropertyChanged();
            }
        }
        
        public SsoHelpViewModel SsoHelpViewModel
        {
            get => _ssoHelpViewModel;
            set
            {
                _ssoHelpViewModel = value;
                RaisePropertyChanged();
            }
        }

        public SsoConfigModel Model { get; set; }

        public PsrDelegateCommand<SsoConfigItem> DeleteStepCommand
        {
            get
            {
                return _deleteStepCommand
                       ?? (_deleteStepCommand = new PsrDelegateCommand<SsoConfigItem>(DeleteStep));
            }
        }

        public PsrDelegateCommand DeleteAllStepsCommand
        {
            get
            {
                return _deleteAllStepsCommand
                       ?? (_deleteAllStepsCommand = new PsrDelegateCommand(DeleteAllSteps));
            }
        }

        /// <summary>
        /// An item that is not in the list is ignored and raises no event, but the emptiness check
        /// below still runs. For example, with items [a], deleting a removes it and raises
        /// OnConfigItemDeleted; the list is then empty, so the config is reset and OnConfigCleared
        /// is raised too.
        /// </summary>
        private void DeleteStep(SsoConfigItem deleteItem)
        {
            if (Config.Items.Contains(deleteItem))
            {
                Config.Items.Remove(deleteItem);
                OnConfigItemDeleted?.Invoke(this, deleteItem);
            }

            // An empty or missing item list is treated as no steps at all, so the whole config is
            // reset.
            if (Config.Items == null || !Config.Items.Any())
            {
                DeleteAllSteps();
            }
        }

        /// <summary>
        /// Raises OnConfigCleared after the new empty config is in place, so handlers that read
        /// Config see the reset state.
        /// </summary>
        private void DeleteAllSteps()
        {
            Config = new SsoConfig();
            OnConfigCleared?.Invoke(this, null);
        }

        /// <summary>
        /// Only forwards the clicked window to the script view model; this view model's own state
        /// does not change.
        /// </summary>
        public void OnWindowHandleClicked(User32Window window)
        {
            ScriptViewModel.OnWindowHandleClicked(window);
        }

        public override void Dispose()
        {
        }
    }
}
