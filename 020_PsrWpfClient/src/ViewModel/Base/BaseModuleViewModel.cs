using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using DevExpress.Mvvm;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PsrClientLayer.Enums;
using PsrClientLayer.Models;
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;
using AlleRo;
using BridaTix.Helpers;
using BridaTix.Services;
using WelroDex;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.Wpf.Helper;
using PsrWpfClient.Wpf.Interfaces;

namespace PsrWpfClient.ViewModel.Base
{
    /// <summary>
    /// View model of a module: its open documents (tabs), its list filter and the list or dashboard
    /// it shows first. The main window hosts the module and calls ModuleLoaded through LoadModule.
    /// </summary>
    public abstract class BaseModuleViewModel : PsrViewModelBase, IDocumentOperations, IBaseModuleActions
    {
        private PsrTab _activeDocument;
        private ListFilter _listFilter;
        private ApplicationHelper _applicationHelper;
        private bool _isBackstageOpen;

        protected BaseModuleViewModel(IMainWindowActions mainWindowActions)
        {
            MainWindowActions = mainWindowActions;
            // The simple mode has no dashboard (SimpleModeModuleViewModel.ShowDashboard throws).
            ForceDashboardDisplay = ModuleName != ModuleType.Simple && OptionWpfHelper.GetBoolOption(OptionDefaults.DashboardShowOnApplicationStart);
        }

        public IMainWindowActions MainWindowActions { get; }

        public abstract ModuleType ModuleName { get; }

        public ObservableCollection<PsrTab> Documents { get; } = new ObservableCollection<PsrTab>();

        public PsrTab ActiveDocument
        {
            get => _activeDocument;
            set
            {
                var oldDocument = _activeDocument;
                if (!SetProperty(ref _activeDocument, value, () => ActiveDocument))
                {
                    return;
                }
                if (oldDocument != null) oldDocument.IsActive = false;
                if (value != null) value.IsActive = true;
                (oldDocument?.Content as IDocumentBase)?.ActiveChanged(false);
                RibbonService?.HideContextualPage(oldDocument?.Content);
                (value?.Content as IDocumentBase)?.ActiveChanged(true);
                RibbonService?.ShowContextualPage(value?.Content);
                VirtualActiveTabChanged();
            }
        }

        public bool IsLoaded { get; protected set; }

        /// <summary>
        /// True only while a filter is applied automatically after loading.
        /// </summary>
        public bool IsAutoApplyFilter { get; protected set; }

        public bool ForceDashboardDisplay { get; set; }

        public ListFilterViewModel ListFilterViewModel { get; protected set; }

        public ListFilterManagementViewModel ListFilterManagementViewModel { get; protected set; }

        public IRibbonService RibbonService => GetService<IRibbonService>();

        public ApplicationHelper ApplicationHelper => _applicationHelper ??= new ApplicationHelper(new BaseModuleModel(), this);

        /// <summary>
        /// Set by the main window; the embedded Windows Forms controls hide while the backstage is open.
        /// </summary>
        public bool IsBackstageOpen
        {
            get => _isBackstageOpen;
            set
            {
                _isBackstageOpen = value;
                ShowWindowsFormsControlsEvent?.Invoke(this, new GenericEventArgs<bool>(!value));
            }
        }

        public event EventHandler<GenericEventArgs<bool>> ShowWindowsFormsControlsEvent;

        /// <summary>
        /// Called by the main window each time the module is shown; the modules' ModuleLoaded
        /// overrides return when IsLoaded is set, so each loads once.
        /// </summary>
        public void LoadModule()
        {
            ModuleLoaded();
        }

        /// <summary>
        /// Shows the dashboard when it is forced or the list otherwise, then tells the main window.
        /// </summary>
        protected virtual void ModuleLoaded()
        {
            if (ForceDashboardDisplay)
            {
                ShowDashboard();
            }
            else
            {
                ShowList();
            }
            RestoreLastDocuments();
            MainWindowActions?.ModuleLoaded();
        }

        protected abstract void ShowList();

        protected abstract void ShowDashboard();

        public abstract PsrListViewModelBase GetListViewBaseModel();

        protected virtual void VirtualActiveTabChanged()
        {
        }

        public virtual void FocusSearch()
        {
        }

        /// <summary>
        /// Acts on a ps8 link: a password or document link opens its editor, a password copy link
        /// copies the password, an RDP, SSH or SSO link starts the application (id) with the
        /// password of its second pair (id2).
        /// </summary>
        public virtual void OpenDocumentFromUriMessage(ExternalLinkTypes? type, Guid? id, ExternalLinkTypes? type2, Guid? id2)
        {
            if (type == null || id == null)
            {
                return;
            }
            var sessionId = App.Client.SessionId;
            switch (type.Value)
            {
                case ExternalLinkTypes.Password:
                    new ObjectDataBase(this).ShowViewModelByObjectData(id.Value, AlleRo.JalrotorEntityObjectType.EntityObjectTypePassword, null, null);
                    break;
                case ExternalLinkTypes.Document:
                    new ObjectDataBase(this).ShowViewModelByObjectData(id.Value, AlleRo.JalrotorEntityObjectType.EntityObjectTypeDocument, null, null);
                    break;
                case ExternalLinkTypes.PasswordCopy:
                    PasswordHelper.GetContainer(sessionId, id.Value)?.CopyToClipboard(JalrotorContainerItemType.ContainerItemPassword, sessionId);
                    break;
                case ExternalLinkTypes.Rdp:
                case ExternalLinkTypes.Ssh:
                case ExternalLinkTypes.Sso:
                    if (type2 == ExternalLinkTypes.Password && id2 != null)
                    {
                        PasswordApplicationHelper.StartApplication(new BaseModuleModel().GetApplication(id.Value), PasswordHelper.GetContainer(sessionId, id2.Value), this, sessionId);
                    }
                    break;
            }
        }

        #region IDocumentOperations

        public void AddDocument(string displayName, string displayHeader, PsrViewModelBase viewModel, bool isEditing = false, bool isActive = true, bool allowFloat = false, bool setActiveTab = true)
        {
            var document = viewModel as IDocumentBase;
            var openTab = document?.DocumentId == null ? null : Documents.FirstOrDefault(d => (d.Content as IDocumentBase)?.DocumentId == document.DocumentId);
            if (openTab != null)
            {
                viewModel.Dispose();
                ActiveDocument = openTab;
                return;
            }
            if (document != null && !document.Prepare())
            {
                return;
            }

            var tab = new PsrTab
            {
                DisplayName = displayName,
                DisplayHeader = displayHeader,
                IsEditing = isEditing,
                AllowFloat = allowFloat,
                TabImage = document?.TabImage
            };
            tab.SetContent(viewModel);
            if (document != null)
            {
                document.Scale = OptionWpfHelper.ApplicationUiScale;
                document.Initialize();
            }
            Documents.Add(tab);
            if (setActiveTab && (isActive || ActiveDocument == null))
            {
                ActiveDocument = tab;
            }
        }

        public void AddDocument(string displayName, PsrViewModelBase viewModel, bool isEditing = false, bool allowFloat = false, bool setActiveTab = true)
        {
            AddDocument(displayName, displayName, viewModel, isEditing, true, allowFloat, setActiveTab);
        }

        public void CloseDocument(PsrViewModelBase viewModel)
        {
            var tab = GetTab(viewModel);
            if (tab == null)
            {
                return;
            }
            Documents.Remove(tab);
            if (ActiveDocument == tab)
            {
                ActiveDocument = Documents.LastOrDefault();
            }
            tab.Dispose();
        }

        public void RenameDocument(PsrViewModelBase viewModel, string newDisplayName, string newDisplayHeader)
        {
            var tab = GetTab(viewModel);
            if (tab != null)
            {
                tab.DisplayName = newDisplayName;
                tab.DisplayHeader = newDisplayHeader;
            }
        }

        public void RenameDocument(PsrViewModelBase viewModel, string newDisplayName)
        {
            var tab = GetTab(viewModel);
            if (tab != null)
            {
                tab.DisplayName = newDisplayName;
            }
        }

        /// <summary>
        /// Without an image the tab takes the document's own TabImage again.
        /// </summary>
        public void ChangeTabImage(PsrViewModelBase viewModel, ImageSource newImage = null)
        {
            var tab = GetTab(viewModel);
            if (tab != null)
            {
                tab.TabImage = newImage ?? (viewModel as IDocumentBase)?.TabImage;
            }
        }

        public void SelectTab(PsrViewModelBase viewModel)
        {
            var tab = GetTab(viewModel);
            if (tab != null)
            {
                ActiveDocument = tab;
            }
        }

        public void SetDocumentEditingState(PsrViewModelBase viewModel, bool isEditing)
        {
            var tab = GetTab(viewModel);
            if (tab != null)
            {
                tab.IsEditing = isEditing;
            }
        }

        public bool DocumentIsEditing(PsrViewModelBase viewModel) => GetTab(viewModel)?.IsEditing == true;

        public void SetDataNotActive(PsrViewModelBase viewModel, bool notActiveState)
        {
            var tab = GetTab(viewModel);
            if (tab != null)
            {
                tab.DataNotActive = notActiveState;
            }
        }

        public bool DataNotActive(PsrViewModelBase viewModel) => GetTab(viewModel)?.DataNotActive == true;

        /// <summary>
        /// Asks whether documents that are being edited may be closed; true when none is edited or the user agrees.
        /// </summary>
        public bool IsDocumentClosingAllowed()
        {
            if (Documents.All(d => !d.IsEditing))
            {
                return true;
            }
            var isAllowed = false;
            JalrotorMessageBoxHelper.ShowDialog(BaseModuleViewModelResource.CloseEditedDocumentMessage, BaseModuleViewModelResource.CloseEditedDocumentTitle,
                MessageBoxButton.YesNo, MessageBoxImage.Question, OptionWpfHelper.ApplicationUiScale, () => isAllowed = true);
            return isAllowed;
        }

        public void AddLoadingTime(long time)
        {
            MainWindowActions?.AddLoadingTime(time);
        }

        public void ShowOptions(JalrotorData data, bool isRightsView, List<JalrotorOptionGroup> options = null, string title = null)
        {
            var optionsViewModel = new OptionsListViewModel(data, this, isRightsView, options, title);
            AddDocument(optionsViewModel.GetTitle(), optionsViewModel.GetTitle(), optionsViewModel);
        }

        public void ShowNewNoAccessView()
        {
            AddDocument(BaseModuleViewModelResource.NoAccessTitle, new NoAccessViewModel(BaseModuleViewModelResource.NoAccessMessage));
        }

        /// <summary>
        /// Puts the no-access placeholder into the tab of viewModel, or opens it as a new tab.
        /// </summary>
        public void ShowNoAccessView(PsrViewModelBase viewModel, bool setActive)
        {
            var tab = GetTab(viewModel);
            if (tab == null)
            {
                AddDocument(BaseModuleViewModelResource.NoAccessTitle, new NoAccessViewModel(BaseModuleViewModelResource.NoAccessMessage), false, false, setActive);
                return;
            }
            var noAccess = new NoAccessViewModel(BaseModuleViewModelResource.NoAccessMessage);
            tab.SetContent(noAccess);
            tab.TabImage = noAccess.TabImage;
            tab.IsEditing = false;
            viewModel.Dispose();
            if (setActive)
            {
                ActiveDocument = tab;
            }
        }

        public void SetListFilter(ListFilter listFilter)
        {
            _listFilter = listFilter;
        }

        public ListFilter GetListFilter(bool clear)
        {
            var listFilter = _listFilter;
            if (clear)
            {
                _listFilter = null;
            }
            return listFilter;
        }

        public ListFilter GetStructureListFilter() => ListFilterViewModel?.Model.Filter;

        public ListFilter GetCurrentFilterOrStructureListFilter() => GetListFilter(false) ?? GetStructureListFilter();

        public void ApplyFilter(bool newTab = false)
        {
            ListFilterViewModel?.ApplyFilter(newTab);
        }

        public PsrTab GetActiveTab() => ActiveDocument;

        #endregion IDocumentOperations

        #region IBaseModuleActions

        public virtual void Logout()
        {
            foreach (var document in Documents.ToList())
            {
                document.Dispose();
            }
            Documents.Clear();
            ActiveDocument = null;
        }

        public void OptionsChanged(List<string> options)
        {
            OnOptionsChanged(options);
            foreach (var document in Documents.ToList())
            {
                document.Content?.OnOptionsChanged(options);
            }
        }

        /// <summary>
        /// Stores the open tabs, so they are opened again at the next login (option RestoreLastTabs).
        /// </summary>
        public virtual Task SaveModuleOptions()
        {
            if (ModuleName != ModuleType.Simple)
            {
                DocumentOptionWpfHelper.SaveDocument(ModuleName, Documents);
            }
            return Task.CompletedTask;
        }

        private void RestoreLastDocuments()
        {
            if (ModuleName == ModuleType.Simple)
            {
                return;
            }
            foreach (var option in DocumentOptionWpfHelper.LoadDocuments(ModuleName) ?? new List<DocumentOption>())
            {
                var viewModel = DocumentOptionWpfHelper.GetViewModelFromOption(option, this);
                if (viewModel != null)
                {
                    AddDocument(option.DisplayName, option.DisplayHeader, viewModel, false, option.IsActive);
                }
            }
        }

        public void EnableListFilter(bool isEnabled)
        {
            if (ListFilterViewModel != null)
            {
                ListFilterViewModel.IsEnabled = isEnabled;
            }
        }

        #endregion IBaseModuleActions

        private PsrTab GetTab(PsrViewModelBase viewModel) => Documents.FirstOrDefault(d => d.Content == viewModel);

        public override void Dispose()
        {
            Logout();
        }
    }
}
