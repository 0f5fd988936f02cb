/*
 * Base view model for import wizards, where Import runs the model's import inside a progress task
 * named by the model. It passes the count of parsed import rows and a behaviour that titles data
 * errors with the subclass's ImportErrorsTitle. A NoImportItems exception becomes an informational
 * dialog built from the subclass's message and title. Any other exception is shown through the
 * common notification helper.
 */
using System;
using JalrotorExceptionLib;
using PsrClientLayer.Base;
using PsrClientLayer.Enums;
using PsrClientLayer.Singletons;
using BridaTix.Helpers;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;

namespace PsrWpfClient.ViewModel.Base;

public abstract class DynamicImportWizardViewModelBase<T> : PsrViewModelBase
{
    protected readonly ImportWizardModelBase<T> ImportWizardModelBase;

    protected DynamicImportWizardViewModelBase(ImportWizardModelBase<T> importWizardModelBase)
    {
        ImportWizardModelBase = importWizardModelBase ??
                                throw new ArgumentNullException(nameof(importWizardModelBase));
    }

    protected abstract string ImportNoItemsMessage { get; }
    protected abstract string ImportNoItemsTitle { get; }
    protected abstract string ImportErrorsTitle { get; }

    protected void ShowMessagesIfNoItems()
    {
        JalrotorMessageBoxHelper.ShowDialog(ImportNoItemsMessage, ImportNoItemsTitle,
            uiScale: OptionWpfHelper.ApplicationUiScale);
    }

    /// <summary>
    /// Because this is async void, the caller cannot await it or catch its failures, so exceptions
    /// from the awaited task are handled here.
    /// </summary>
    public async void Import()
    {
        try
        {
            await RunProgressTask(ImportWizardModelBase.ImportTaskName, PsrAction.Import, PsrActionType.None,
                task => { ImportWizardModelBase.RunImport(task); },
                new ProgressBehaviour
                {
                    DataErrorTitleSelector = errors => ImportErrorsTitle
                },
                ImportWizardModelBase.ParsedImportData.Count);
        }
        catch (JalrotorException ex) when ((JalrotorExceptionCode)ex.ExceptionCode == JalrotorExceptionCode.NoImportItems)
        {
            ShowMessagesIfNoItems();
        }
        catch (Exception ex)
        {
            ExceptionNotificationHelper.ShowMessage(ex);
        }
    }

    #region IDisposable Members

    public override void Dispose()
    {
    }

    #endregion
}
