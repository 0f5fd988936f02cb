/*
 * Exposes commands that save, delete, overwrite and apply right templates, all working on one
 * RightTemplatesModel created in the constructor. ActiveTabChanged copies the data, rights,
 * selection and read-only flag of the active tab's view model into that model, so the commands act
 * on whichever rights tab is shown. Each command is created lazily on first access and then
 * cached. Its can-execute test reads the model's selected template name and, except for delete and
 * save, the read-only flag. Save asks for a name in an edit dialog, while delete and overwrite ask
 * for a yes/no confirmation.
 */
using System;
using JalrotorExceptionLib;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Models;
using PsrClientLayer.Singletons;
using AlleLio;
using AlleLio.Language;
using BridaTix.Controls;
using BridaTix.Enums;
using BridaTix.Helpers;
using BridaTix.ViewModel;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Rights;
using PsrWpfClient.Wpf.Commands;

namespace PsrWpfClient.Wpf.Helper
{
    public class RightTemplatesHelper : PsrBindableBase
    {
        private PsrDelegateCommand _saveRightTemplateCommand;
        private PsrDelegateCommand _deleteRightTemplateCommand;
        private PsrDelegateCommand _overwriteRightTemplateCommand;
        private PsrDelegateCommand _selectRightTemplateCommand;

        public RightTemplatesHelper()
        {
            Model = new RightTemplatesModel();
        }

        /// <summary>
        /// Change active tab
        /// </summary>
        /// <param name="activeTab">Selected tabitem</param>
        public async void ActiveTabChanged(PsrTab activeTab)
        {
            if (activeTab == null)
            {
                return;
            }

            try
            {
                // Only the two rights view models are handled; for any other tab content the model
                // keeps the values of the previous tab. Both cases pass data, rights, selection
                // and read-only flag, but a template tab supplies CurrentTemplateBindings as its
                // rights.
                switch (activeTab.Content)
                {
                    case DataRightViewModel dataRightViewModel:
                        await Model.UpdateProperties(dataRightViewModel.Model.Data,
                            dataRightViewModel.Model.DataRights, dataRightViewModel.Model.SelectedDataRights,
                            dataRightViewModel.Model.IsReadonly);
                        break;
                    case DataRightTemplateViewModel dataRightTemplateViewModel:
                        await Model.UpdateProperties(dataRightTemplateViewModel.Model.Data,
                            dataRightTemplateViewModel.Model.CurrentTemplateBindings,
                            dataRightTemplateViewModel.Model.SelectedDataRights,
                            dataRightTemplateViewModel.Model.IsReadonly);
                        break;
                }
            }
            catch (Exception e)
            {
                // Exceptions from the awaited update must be caught here, because an exception
                // escaping an async void method does not reach the caller.
                ExceptionNotificationHelper.ShowMessage(e, true);
            }
        }

        /// <summary>
        /// Save new right template dialog 
        /// </summary>
        private void SaveRightTemplate()
        {
            // The dialog starts with an empty name and uses the application UI scale; OK and
            // Cancel buttons are set further down.
            var evm = new EditViewModel(DataRightViewResource.SaveRightTemplateDescription, EditType.EditTypeString, "",
                DataRightViewResource.RightTemplateSave,
                OptionWpfHelper.ApplicationUiScale) {InfoText = DataRightViewResource.SelectedRightTemplateSave};

            // Validates on every edit, so the error appears while typing. Blank or whitespace-only
            // names, and names longer than 255 characters, show a resource message; anything else
            // hides the error. For example, a 256-character name shows the max-length error and a
            // 255-character name clears it.
            Action<object> valueChangedHandler = value =>
            {
                string newName = (string) evm.Value;

                if (string.IsNullOrWhiteSpace(newName))
                {
                    evm.ErrorText =
                        ExceptionResource.ResourceManager.GetString(
                            JalrotorExceptionCode.MisingValueText.ToString());
                    evm.ErrorTextVisibility = System.Windows.Visibility.Visible;
                    return;
                }
                else if (newName.Length > 255)
                {
                    evm.ErrorText =
                        ExceptionResource.ResourceManager.GetString(
                            JalrotorExceptionCode.RightMaxLengthError.ToString());
                    evm.ErrorTextVisibility = System.Windows.Visibility.Visible;
                    return;
                }

                evm.ErrorText = String.Empty;
                evm.ErrorTextVisibility = System.Windows.Visibility.Collapsed;
            };
            evm.ValueChanged += valueChangedHandler;

            // Repeats the same checks because OK can be pressed without any edit, e.g. on the
            // initial empty value. The dialog stays open on invalid input, or when the save throws
            // and shows the exception text. It closes only after a successful save.
            evm.ConfirmAction = () =>
            {
                string newName = (string) evm.Value;
                if (string.IsNullOrWhiteSpace(newName))
                {
                    evm.ErrorText =
                        ExceptionResource.ResourceManager.GetString(
                            JalrotorExceptionCode.MisingValueText.ToString());
                    evm.ErrorTextVisibility = System.Windows.Visibility.Visible;
                    return;
                }
                else if (newName.Length > 255)
                {
                    evm.ErrorText =
                        ExceptionResource.ResourceManager.GetString(
                            JalrotorExceptionCode.RightMaxLengthError.ToString());
                    evm.ErrorTextVisibility = System.Windows.Visibility.Visible;
                    return;
                }

                try
                {
                    Model.SaveRightTemplate((string) evm.Value);
                    evm.CloseAction();
                }
                catch (Exception e)
                {
                    evm.ErrorText = ExceptionHelper.GetExceptionText(e);
                    evm.ErrorTextVisibility = System.Windows.Visibility.Visible;
                }
            };
            evm.SetButtons(System.Windows.MessageBoxButton.OKCancel);

            try
            {
                JalrotorMessageBoxHelper.ShowDialog("", "", evm);
                evm.ValueChanged -= valueChangedHandler;
                evm.Dispose();
            }
            catch (Exception e)
            {
                // Failures while showing the dialog are logged to the WpfAndUi trace category, and
                // their text is put into the view model's error fields.
                DebugHelper.AddDebugEntry(e, PrisaRio.PsrTraceCategories.WpfAndUi);
                evm.ErrorText = ExceptionHelper.GetExceptionText(e);
                evm.ErrorTextVisibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Delete selected right template dialog
        /// </summary>
        private void DeleteRightTemplate()
        {
            // The command's can-execute test already requires a non-empty name; this check keeps a
            // direct call from showing a dialog for no template.
            if (Model.SelectedRightTemplate == null)
            {
                return;
            }

            JalrotorMessageBoxHelper.ShowDialog(
                string.Format(DataRightViewResource.SelectedRightTemplateDelete,
                    Model.SelectedRightTemplate),
                    DataRightViewResource.RightTemplateDelete,
                System.Windows.MessageBoxButton.YesNo,
                System.Windows.MessageBoxImage.Question,
                OptionWpfHelper.ApplicationUiScale,
                () =>
                {
                    try
                    {
                        // A failing delete is reported through ExceptionNotificationHelper instead
                        // of escaping the dialog callback.
                        Model.DeleteSelectedRightTemplate();
                    }
                    catch (Exception e)
                    {
                        ExceptionNotificationHelper.ShowMessage(e, true);
                    }
                });
        }

        /// <summary>
        /// Overwrite selected right template dialog
        /// </summary>
        private void OverwriteRightTemplate()
        {
            // Same guard as for delete; unlike delete, the command also stays disabled while the
            // model is read-only.
            if (Model.SelectedRightTemplate == null)
            {
                return;
            }

            JalrotorMessageBoxHelper.ShowDialog(
                string.Format(DataRightViewResource.SelectedRightTemplateOverwrite,
                    Model.SelectedRightTemplate),
                DataRightViewResource.RightTemplateOverwrite,
                System.Windows.MessageBoxButton.YesNo,
                System.Windows.MessageBoxImage.Question,
                OptionWpfHelper.ApplicationUiScale,
                () =>
                {
                    try
                    {
                        Model.OverwriteRightTemplate();
                    }
                    catch (Exception e)
                    {
                        ExceptionNotificationHelper.ShowMessage(e, true);
                    }
                });
        }

        /// <summary>
        /// Select selected right template to rights
        /// </summary>
        private void SelectRightTemplate()
        {
            // No confirmation is asked here; the command's can-execute test requires a writable
            // model and a selected template name.
            Model.UseRightTemplate();
        }

        /// <summary>
        /// Set once in the constructor and never replaced, so bindings to Model stay valid.
        /// </summary>
        public RightTemplatesModel Model { get; }

        /// <summary>
        /// Save has no can-execute test, so it stays enabled even for a read-only model.
        /// </summary>
        public PsrDelegateCommand SaveRightTemplateCommand =>
            _saveRightTemplateCommand ?? (_saveRightTemplateCommand = new PsrDelegateCommand(SaveRightTemplate));

        /// <summary>
        /// Delete is allowed even when the model is read-only; it only needs a selected template
        /// name.
        /// </summary>
        public PsrDelegateCommand DeleteRightTemplateCommand => _deleteRightTemplateCommand ??
                                                                (_deleteRightTemplateCommand =
                                                                    new PsrDelegateCommand(DeleteRightTemplate,
                                                                        () => ! string.IsNullOrEmpty(Model.SelectedRightTemplate)));

        public PsrDelegateCommand OverwriteRightTemplateCommand => _overwriteRightTemplateCommand ??
                                                                   (_overwriteRightTemplateCommand =
                                                                       new PsrDelegateCommand(
                                                                           OverwriteRightTemplate,
                                                                           () =>
                                                                               !Model.IsReadonly &&
                                                                               !string.IsNullOrEmpty(
                                                                                   Model.SelectedRightTemplate)));

        public PsrDelegateCommand SelectRightTemplateCommand => _selectRightTemplateCommand ??
                                                                (_selectRightTemplateCommand =
                                                                    new PsrDelegateCommand(SelectRightTemplate,
                                                                        ()                        =>
                                                                            !Model.IsReadonly
                                                                         && !string.IsNullOrEmpty(Model
                                                                               .SelectedRightTemplate)));
    }
}
