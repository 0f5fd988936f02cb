using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using PsrClientLayer.Models;
using AlleLio.Language;
using QuaveVia.PsrService;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Base;

namespace PsrWpfClient.ViewModel.Common
{
    /// <summary>
    /// The options (or, as rights view, the user rights) of a data object, or the global ones when
    /// there is none; shown as a document tab. Changed options are written on Save.
    /// </summary>
    public class OptionsListViewModel : PsrViewModelBase
    {
        private readonly IDocumentOperations _documentOperations;
        private readonly string _title;

        public OptionsListViewModel(JalrotorData data, IDocumentOperations documentOperations, bool isRightsView, List<JalrotorOptionGroup> optionGroups, string title)
        {
            _documentOperations = documentOperations;
            _title = title;
            IsRightsView = isRightsView;
            Model = new OptionsListModel(data, optionGroups, data == null, data != null);
            Load();
        }

        /// <summary>
        /// Only the named options of the data object.
        /// </summary>
        public OptionsListViewModel(JalrotorData data, IDocumentOperations documentOperations, bool isRightsView, params string[] optionNames)
            : this(data, documentOperations, isRightsView, (List<JalrotorOptionGroup>)null, null)
        {
            Model.OptionNames = optionNames.ToList();
        }

        public OptionsListModel Model { get; }

        public bool IsRightsView { get; }

        public DelegateCommand SaveCommand => new DelegateCommand(Save, () => Model.UserCanWrite);

        public DelegateCommand CloseCommand => new DelegateCommand(() => _documentOperations?.CloseDocument(this));

        public string GetTitle()
        {
            return _title ?? Model.Data?.DataName() ?? OptionViewResource.Global;
        }

        private async void Load()
        {
            try
            {
                await Model.Initialize();
                Model.LoadOptions(null);
            }
            catch (System.Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        }

        private void Save()
        {
            try
            {
                Model.Save();
                (Application.Current?.MainWindow?.DataContext as IMainWindowActions)?.OptionsChanged(Model.Options.Select(o => o.Name).ToList());
            }
            catch (System.Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        }
    }
}
