/*
 * Shows a read-only preview of one password reset record. The constructor builds the model and the
 * header, and it builds the footer only when the model reports a visible footer. ChangeData passes
 * the record to the model, loads the linked containers into ResetPasswords, and then passes the
 * record on to the header and footer. Dispose releases all three parts.
 */
using DevExpress.Mvvm;
using PsrClientLayer.Base;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PsrWpfClient.ViewModel.PasswordReset;
public class PasswordResetPreviewViewModel : PreviewViewModel<JalrotorPasswordReset>
{
    public PasswordResetPreviewViewModel(bool isDisplayedInQuickView, IDocumentOperations documentOperations)
    {
        IsQuickView = isDisplayedInQuickView;
        Model = new PasswordResetPreviewModel(isDisplayedInQuickView);
        DataHeaderViewModel = new DataHeaderViewModel(!isDisplayedInQuickView, documentOperations);
        if (Model.IsFooterVisible)
        {
            DataFooterViewModel = new DataFooterViewModel(DataFooterDetail.PasswordReset, documentOperations);
        }
    }

    public PasswordResetPreviewModel Model { get; }

    public bool IsReadOnly => true;

    public override void Initialize()
    {
        // The footer is null when the model hides it, hence the null checks.
        DataFooterViewModel?.Initialize();
    }

    public override void Refresh()
    {
        DataFooterViewModel?.Refresh();
    }

    /// <summary>
    /// Because the method is async void, its exceptions cannot reach the caller, so they are caught
    /// and shown here.
    /// </summary>
    public override async void ChangeData(JalrotorPasswordReset data)
    {
        try
        {
            Model.ChangeData(data);
            // The list is emptied before the await, so containers from the previous record are not
            // shown while loading or when the new data is null.
            Model.ResetPasswords.Clear();

            if (data != null)
            {
                List<JalrotorContainer> containers = await Model.LoadAsync(() => Model.LoadLinkedContainers(data));
                // The list is filled only when containers come back; with none, it stays
                // empty.
                if (containers != null && containers.Any())
                {
                    // The list is cleared again because another ChangeData call can run during the
                    // await and fill it in the meantime.
                    Model.ResetPasswords.Clear();
                    Model.ResetPasswords.AddRange(containers);
                }
            }

            // The header and footer get the record only after the container load has finished, or
            // straight away when the data is null.
            DataHeaderViewModel?.ChangeData(data);
            DataFooterViewModel?.ChangeData(data);
        }
        catch (Exception ex)
        {
            ExceptionNotificationHelper.ShowMessage(ex, true);
        }
    }

    public override void Dispose()
    {
        Model.Dispose();
        DataHeaderViewModel?.Dispose();
        DataFooterViewModel?.Dispose();
    }
}
