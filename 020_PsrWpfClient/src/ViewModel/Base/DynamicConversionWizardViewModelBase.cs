/*
 * Base view model for conversion wizards, which wraps the model's conversion run in a progress
 * task under the model's task name and the ConvertDiscoveryServiceEntries action. Inside the task
 * it sets the subclass's progress text, runs the model's conversion, shows any returned errors in
 * a list and then calls the caller's finished callback. The task's filter decides which exceptions
 * raised inside the task are shown and rethrown here. An exception escaping the progress-task call
 * itself is only shown.
 */
using System;
using PsrClientLayer.Base;
using PsrClientLayer.Enums;
using PsrClientLayer.Singletons;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Wpf.Helper;

namespace PsrWpfClient.ViewModel.Base;

public abstract class DynamicConversionWizardViewModelBase<TModel> : PsrViewModelBase
    where TModel : ConversionWizardModelBase
{
    /// <summary>
    /// Set once in the constructor and never null afterwards; it supplies the task name, the
    /// conversion run and the error-list title.
    /// </summary>
    protected readonly TModel ConversionWizardModelBase;

    protected DynamicConversionWizardViewModelBase(TModel conversionWizardModelBase)
    {
        ConversionWizardModelBase = conversionWizardModelBase ??
                                    throw new ArgumentNullException(nameof(conversionWizardModelBase));
    }

    protected abstract string NoItemsMessage { get; }
    protected abstract string NoItemsTitle { get; }
    protected abstract string ErrorsTitle { get; }

    protected abstract string ConversionProgressInfoText { get; }

    public virtual void RunConversion(Action finishedAction)
    {
        try
        {
            RunProgressTask(ConversionWizardModelBase.TaskName, PsrAction.ConvertDiscoveryServiceEntries, PsrActionType.None,
                task =>
                {
                    try
                    {
                        task.SetProgressInfo(ConversionProgressInfoText, true);

                        var errorList = ConversionWizardModelBase.RunConversion(task);
                        // A null or empty error list means the run had no errors, so the error
                        // dialog is skipped and the callback runs straight away.
                        if (errorList != null && errorList.Count > 0)
                            ErrorListHelper.ShowErrorList(errorList, ConversionWizardModelBase.ConversionErrorListTitle);
                        // The callback is optional and runs only when the conversion and the error
                        // display both completed without throwing.
                        finishedAction?.Invoke();
                    }
                    catch (Exception ex) when (!task.RethrowException(ex))
                    {
                        // Cancel and connection loss go on to the task's own handling; other
                        // failures are shown and still end the task as failed.
                        ExceptionNotificationHelper.ShowMessage(ex);
                        throw;
                    }
                }, null, 4);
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
