using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using DevExpress.Mvvm;
using AlleLio.Language;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.Wpf.Interfaces;
using static WelroDex.OptionListDefaults;

namespace PsrWpfClient.ViewModel.Base
{
    /// <summary>
    /// Tab listing the items of a list model, with its reading area; the list model keeps the tags.
    /// A row opens its editor through ObjectDataBase; the reading area previews the first selected row.
    /// </summary>
    public abstract class PsrDataListViewModelBase<TModel> : PsrListViewModelBase, IDocumentBase where TModel : PsrDataListModelBase
    {
        private readonly JalrotorEntityObjectType _objectType;
        private readonly ObjectDataBase _objectDataBase;
        private Func<bool, PreviewViewModelBase> _createPreview;
        private Action<PreviewViewModelBase, JalrotorData> _changePreview;
        private PreviewViewModelBase _previewViewModel;

        protected PsrDataListViewModelBase(TModel model, string orientationOptionName, string gridWidthOptionName, IDocumentOperations documentOperations,
            IMainWindowActions mainWindowActions, JalrotorEntityObjectType objectType, Func<TModel, INotifyCollectionChanged> selection)
        {
            Model = model;
            OrientationOptionName = orientationOptionName;
            GridWidthOptionName = gridWidthOptionName;
            DocumentOperations = documentOperations;
            MainWindowActions = mainWindowActions;
            _objectType = objectType;
            _objectDataBase = new ObjectDataBase(documentOperations);
            selection(model).CollectionChanged += (sender, e) => SelectionChanged();
            OpenCommand = new DelegateCommand(Open, () => _objectType != JalrotorEntityObjectType.EntityObjectTypeUnknown && GetSelectedData().Count > 0);
            NewCommand = new DelegateCommand(() => DocumentOperations.AddDocument(NewEditorTitle, CreateNewEditor()), () => CanCreateNew);
            DeleteCommand = new DelegateCommand(Delete, () => CanDelete && GetSelectedData().Count > 0);
            OpenQuickDisplayCommand = new DelegateCommand(OpenQuickView, () => _createPreview != null && GetSelectedData().Count == 1);
        }

        public TModel Model { get; }

        protected IDocumentOperations DocumentOperations { get; }

        protected IMainWindowActions MainWindowActions { get; }

        public ImageSource TabImage => null;

        public string DocumentId => null;

        public DelegateCommand OpenCommand { get; }

        public DelegateCommand NewCommand { get; }

        public DelegateCommand DeleteCommand { get; }

        public DelegateCommand OpenQuickDisplayCommand { get; }

        /// <summary>
        /// Preview of the first selected row in the reading area; null for lists without a preview.
        /// </summary>
        public PreviewViewModelBase PreviewViewModel
        {
            get => _previewViewModel;
            private set => SetProperty(ref _previewViewModel, value, () => PreviewViewModel);
        }

        protected virtual bool CanCreateNew => false;

        protected virtual bool CanDelete => false;

        protected virtual PsrViewModelBase CreateNewEditor() => null;

        protected virtual string NewEditorTitle => GetDefaultTabTitle();

        protected virtual void DeleteData(JalrotorData data)
        {
        }

        protected virtual JalrotorEntityObjectType GetObjectType(JalrotorData data) => _objectType;

        /// <summary>
        /// Gives the list its preview: createPreview(false) for the reading area, createPreview(true) for the quick view;
        /// previewData turns a selected data object into what the preview shows (the object itself by default).
        /// </summary>
        protected void SetPreview<T>(Func<bool, PreviewViewModel<T>> createPreview, Func<JalrotorData, T> previewData = null) where T : class
        {
            previewData ??= data => data as T;
            _createPreview = createPreview;
            _changePreview = (preview, data) => ((PreviewViewModel<T>)preview).ChangeData(previewData(data));
            PreviewViewModel = createPreview(false);
        }

        public bool Prepare()
        {
            RunOnUiThread(LoadReadingAreaSettings);
            return true;
        }

        public void ActiveChanged(bool isActive)
        {
        }

        /// <summary>
        /// Loads the list unless IgnoreLoad is set; IgnoreLoad skips one load only.
        /// </summary>
        public override async void Initialize()
        {
            var ignoreLoad = IgnoreLoad;
            IgnoreLoad = false;
            if (ignoreLoad)
                return;
            try
            {
                await LoadModel();
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        }

        protected abstract Task LoadModel();

        public override void Refresh() => Initialize();

        private void SelectionChanged()
        {
            OpenCommand.RaiseCanExecuteChanged();
            DeleteCommand.RaiseCanExecuteChanged();
            OpenQuickDisplayCommand.RaiseCanExecuteChanged();
            // As in the logbook list, a new selection shows its preview at 100 percent.
            Scale = 1.0;
            MainWindowActions?.SetScaleValue(Scale * 100);
            OnSelectionChanged();
            if (SelectedUiOrientation != ReadingAreaOrientation.UiOrientationDetailDisabled)
                ReadingAreaSwitched();
        }

        protected virtual void OnSelectionChanged()
        {
        }

        private void Open()
        {
            foreach (var data in GetSelectedData())
                _objectDataBase.ShowViewModelByObjectData(data.Id, GetObjectType(data), data.DataName(), null);
        }

        private void Delete()
        {
            var items = GetSelectedData().ToDictionary(data => data.Id);
            MultiSelectDeleteViewModel.ShowItemsDelete(GetDefaultTabTitle(), items.Values.Select(data => new MultiSelectDeleteDataBinding(data.Id, data.DataName())).ToList(), ids =>
            {
                try
                {
                    ids.ForEach(id => DeleteData(items[id]));
                }
                catch (Exception ex)
                {
                    ExceptionNotificationHelper.ShowMessage(ex);
                }
                Refresh();
            }, null);
        }

        private void OpenQuickView()
        {
            if (QuickViewTimer.Enabled)
                return;
            QuickViewTimer.Interval = 1000;
            QuickViewTimer.AutoReset = false;
            QuickViewTimer.Start();
            using (var preview = _createPreview(true))
            {
                _changePreview(preview, GetSelectedData().FirstOrDefault());
                ShowQuickViewDialog(preview, NotificationsListViewResource.QuickDisplayHeaderText);
            }
        }

        protected override void AddDataTags(IEnumerable<JalrotorDataTag> dataTags, JalrotorData editedDataObject, List<Exception> errors)
        {
            Model.AddDataTags(dataTags, editedDataObject, errors);
        }

        protected override void RemoveDataTags(IEnumerable<JalrotorDataTag> dataTags, JalrotorData editedDataObject, List<Exception> errors)
        {
            Model.RemoveDataTags(dataTags, editedDataObject, errors);
        }

        protected override void ReadingAreaSwitched(bool switchedOff = false)
        {
            if (PreviewViewModel != null)
                _changePreview(PreviewViewModel, switchedOff ? null : GetSelectedData().FirstOrDefault());
        }

        protected override void DisposeListViewModel()
        {
            Model.Dispose();
            PreviewViewModel?.Dispose();
        }
    }
}
