using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm;
using PsrClientLayer.Models;
using AlleLio.Language;
using BridaTix.Dialogs;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;

namespace PsrWpfClient.ViewModel.Common
{
    /// <summary>
    /// Lists items in a dialog: Ok hands the ids of the selected ones to the delete action, Cancel
    /// runs the cancel action.
    /// </summary>
    public class MultiSelectDeleteViewModel : PsrViewModelBase, IDialogButtons
    {
        public MultiSelectDeleteViewModel(List<MultiSelectDeleteDataBinding> items)
        {
            Model = new MultiSelectDeleteModel(items);
        }

        public MultiSelectDeleteModel Model { get; }

        public ObservableCollection<DialogButton> DialogButtons { get; } = new ObservableCollection<DialogButton>();

        public static void ShowItemsDelete(string title, List<MultiSelectDeleteDataBinding> items, Action<List<Guid>> deleteAction, Action cancelAction)
        {
            using (var dialogService = new WpfUiWindowDialogService())
            using (var viewModel = new MultiSelectDeleteViewModel(items))
            {
                viewModel.DialogButtons.Add(new DialogButton(JalrotorMessageBoxViewResource.Ok, new DelegateCommand(() =>
                {
                    dialogService.Close();
                    deleteAction?.Invoke(viewModel.Model.SelectedItems.Select(i => i.Id).ToList());
                })) { IsDefault = true });
                viewModel.DialogButtons.Add(new DialogButton(JalrotorMessageBoxViewResource.Cancel, new DelegateCommand(() =>
                {
                    dialogService.Close();
                    cancelAction?.Invoke();
                })) { IsCancel = true });
                dialogService.ShowDialog(title, viewModel, OptionWpfHelper.ApplicationUiScale);
            }
        }
    }
}
