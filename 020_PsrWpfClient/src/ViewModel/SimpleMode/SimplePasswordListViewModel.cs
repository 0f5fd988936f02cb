using System;
using System.Collections.Generic;
using System.Linq;
using AlleRo;
using PsrClientLayer.Extensions;
using PsrClientLayer.Models;
using PsrClientLayer.Utils;
using QuaveVia.PsrService;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;

namespace PsrWpfClient.ViewModel.SimpleMode
{
    /// <summary>
    /// Tab of the simple mode with the passwords and applications of one organisation unit; a quick
    /// search narrows the shown items by name.
    /// </summary>
    public class SimplePasswordListViewModel : PsrViewModelBase
    {
        public SimplePasswordListViewModel(JalrotorOrganisationUnit organisationUnit, ISimpleModeModuleActions simpleModeModuleActions,
            IDocumentOperations documentOperations, IMainWindowActions mainWindowActions)
        {
            Model = new SimplePasswordListModel(ListFilterHelper.GetContainerListFilter(App.Client.SessionId, JalrotorContainerType.ContainerPassword), organisationUnit.Id);
            Initialize();
        }

        public SimplePasswordListModel Model { get; }

        public async void Initialize()
        {
            try
            {
                Model.LoadLastSorting();
                Model.LoadPasswordsFinished(await Model.LoadAsync(Model.LoadPasswords));
                Model.LoadApplicationsFinished(await Model.LoadAsync(Model.LoadApplications));
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex, true);
            }
        }

        public void ExecuteQuickSearch(string searchValue)
        {
            Model.SearchedByString = !string.IsNullOrWhiteSpace(searchValue);
            Model.SearchedByStringValue = searchValue;
            Model.RefreshBindingsList(false);
            if (!Model.SearchedByString)
                return;

            var hits = Model.DisplayData.Where(d => GetName(d)?.IndexOf(searchValue, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            Model.DisplayData.Clear();
            Model.DisplayData.AddRange(hits);
        }

        public void ResetPasswordSorting()
        {
            Model.DeleteLastSortingOption();
            Model.RefreshBindingsList();
        }

        public void ResetIgnoredApplications()
        {
            Model.DeleteIgnoredApplicationsOption();
            Initialize();
        }

        private static string GetName(PsrClientLayer.BindingObjects.SimpleListItemBinding item)
        {
            return item.IsPassword ? item.Password?.Password?.DataName() : item.Application?.Application?.DataName();
        }

        public override void Dispose()
        {
            Model.Dispose();
        }
    }
}
