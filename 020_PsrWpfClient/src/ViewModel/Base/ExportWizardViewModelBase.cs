/*
 * Base view model for export wizards, holding the entity type being exported and the model that
 * runs the export. It offers two entry points, one over an explicit item list and one over a list
 * filter. Each checks its argument, then awaits a progress task with the Export action and an
 * action type derived from the entity type, in which the model performs the export. A
 * NoExportItems exception shows an informational no-items dialog from the subclass's message and
 * title, while other exceptions go to the common notification helper.
 */
using System;
using System.Collections.Generic;
using JalrotorExceptionLib;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.Enums;
using PsrClientLayer.Singletons;
using QuaveVia.PsrService;
using BridaTix.Helpers;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;

namespace PsrWpfClient.ViewModel.Base;

public abstract class ExportWizardViewModelBase<T, TFilter> : PsrViewModelBase
    where TFilter : ListFilter
{
    protected readonly ExportWizardModelBase<T, TFilter> ExportWizardModelBase;
    /// <summary>
    /// Entity type given at construction; on each export call it is converted into the progress
    /// task's action type.
    /// </summary>
    internal JalrotorEntityObjectType Type;

    protected ExportWizardViewModelBase(JalrotorEntityObjectType type,
        ExportWizardModelBase<T, TFilter> exportWizardModelBase)
    {
        ExportWizardModelBase = exportWizardModelBase ??
                                throw new ArgumentNullException(nameof(exportWizardModelBase));
        Type = type;
    }

    protected abstract string ExportNoItemsMessage { get; }
    protected abstract string ExportNoItemsTitle { get; }
    protected abstract string ExportErrorsTitle { get; }

    protected void ShowMessagesIfNoItems()
    {
        JalrotorMessageBoxHelper.ShowDialog(ExportNoItemsMessage, ExportNoItemsTitle,
            uiScale: OptionWpfHelper.ApplicationUiScale);
    }

    public async void ExportByList(IList<T> items)
    {
        // The null check sits outside the try, so an ArgumentNullException reaches the caller
        // instead of the notification helper.
        if (items == null)
            throw new ArgumentNullException(nameof(items));
        try
        {
            await RunProgressTask(ExportWizardModelBase.ExportTaskName, PsrAction.Export,
            PsrActionTypes.FromMtoEntityObjectType(Type),
            task => { ExportWizardModelBase.RunExportByList(items, task); });
        }
        catch (JalrotorException ex) when ((JalrotorExceptionCode)ex.ExceptionCode == JalrotorExceptionCode.NoExportItems)
        {
            ShowMessagesIfNoItems();
        }
        catch (Exception ex)
        {
            ExceptionNotificationHelper.ShowMessage(ex);
        }
    }

    /// <summary>
    /// Same flow as ExportByList, except that the model selects the items through the filter rather
    /// than receiving them as a list.
    /// </summary>
    public async void ExportByFilter(TFilter listFilter)
    {
        if (listFilter == null)
            throw new ArgumentNullException(nameof(listFilter));
        try
        {
            await RunProgressTask(ExportWizardModelBase.ExportTaskName, PsrAction.Export, PsrActionTypes.FromMtoEntityObjectType(Type),
            task => { ExportWizardModelBase.RunExportByFilter(listFilter, task); });
        }
        catch (JalrotorException ex) when ((JalrotorExceptionCode)ex.ExceptionCode == JalrotorExceptionCode.NoExportItems)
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
