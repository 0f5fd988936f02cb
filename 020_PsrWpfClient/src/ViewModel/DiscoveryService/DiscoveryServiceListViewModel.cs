using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AlleLio.Language;
using AlleRo;
using BridaTix.Dialogs;
using BridaTix.Helpers;
using BridaTix.ViewModel;
using DevExpress.Mvvm;
using PsrClientLayer.Enums;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.ViewModel.Wizard.DiscoveryServiceWizard;

namespace PsrWpfClient.ViewModel.DiscoveryService
{
    /// <summary>
    /// Tab listing the discovered accounts, with their preview; the selected ones are converted into passwords
    /// and password resets by the conversion wizard.
    /// </summary>
    public class DiscoveryServiceListViewModel : PsrDataListViewModelBase<DiscoveryServiceListModel>
    {
        public DiscoveryServiceListViewModel(IDocumentOperations documentOperations, IMainWindowActions mainWindowActions)
            : base(new DiscoveryServiceListModel(), null, null, documentOperations, mainWindowActions, JalrotorEntityObjectType.EntityObjectTypeUnknown, m => m.SelectedDiscoveredItems)
        {
            SetPreview(quickView => new DiscoveryServicePreviewViewModel(documentOperations, quickView), data => Model.SelectedDiscoveredItems.FirstOrDefault(i => i.DynamicDataObject == data));
            ConvertCommand = new DelegateCommand(Convert, () => Model.SelectedDiscoveredItems.Count > 0);
        }

        public DelegateCommand ConvertCommand { get; }

        protected override bool CanDelete => true;

        protected override async Task LoadModel()
        {
            Model.Filter ??= Model.LoadListFilter();
            Model.DiscoveredItemsSource = await Model.LoadAsync(() => Model.GetDiscoveredItems(out _));
        }

        public override string GetDefaultTabTitle() => ModuleType.DiscoveryService.ToString();

        protected override IList<JalrotorData> GetSelectedData() => Model.SelectedDiscoveredItems.Select(i => (JalrotorData)i.DynamicDataObject).ToList();

        protected override void DeleteData(JalrotorData data) => Model.DeleteDiscoveredContainers(Model.SelectedDiscoveredItems.Where(i => i.DynamicDataObject == data).ToList());

        protected override void OnSelectionChanged() => ConvertCommand.RaiseCanExecuteChanged();

        /// <summary>
        /// Shows the conversion wizard for the selected items; finishing it runs the conversion and reloads the list.
        /// </summary>
        private void Convert()
        {
            var model = new DiscoveryServiceConversionWizardModel();
            var conversionViewModel = new DiscoveryServiceConversionViewModel(model);
            using (var dialog = new WpfUiWindowWizardService())
            using (var dataSelectionViewModel = new DiscoveryServiceDataSelectionViewModel(model, false, GetSelectedData().Select(d => d.Id).ToList(), DocumentOperations))
            using (var wizard = new WizardViewModel(new[]
                   {
                       new WizardPageHelper
                       {
                           Title = DynamicConversionWizardViewResource.DataSelectionPageTitle,
                           Desc = DynamicConversionWizardViewResource.DataSelectionPageDescription,
                           Content = dataSelectionViewModel,
                           RequiredToFinish = true
                       }
                   }, cancel =>
                   {
                       dialog.Close();
                       if (!cancel)
                           conversionViewModel.RunConversion(Refresh);
                   }))
            {
                dataSelectionViewModel.Initialize(Model.DiscoveredItemsSource?.Properties);
                dialog.ShowWizard(DynamicConversionWizardViewResource.DiscoveryServiceConversionTaskName, wizard, OptionWpfHelper.ApplicationUiScale);
            }
        }
    }
}
