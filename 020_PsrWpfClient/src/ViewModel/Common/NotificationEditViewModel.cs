/*
 * Edits a notification trigger: whether it is set, its trigger type, and two lists of users or
 * groups. Entries in the allow list have Include true, and entries in the deny list have Include
 * false. Each Add command opens a multi-select search dialog, and that dialog's apply callback
 * closes it and appends only ids not already in the target list. Each Remove command deletes every
 * item in the matching selection collection. The selection-changed commands refresh the Remove
 * button's enabled state. Initialize must be called to load the filter object details held by the
 * binding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using AlleRo;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Enums;
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;
using BridaTix.Dialogs;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.Wpf.Commands;

namespace PsrWpfClient.ViewModel.Common
{
    public class NotificationEditViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// There is one dialog service per list, so each apply callback closes its own window.
        /// </summary>
        private readonly WpfUiWindowDialogService _filterObjectAllowDialogWindow = new();
        private readonly WpfUiWindowDialogService _filterObjectDenyDialogWindow = new();

        private bool _isTriggerSetValue;
        private JalrotorNotifyTriggerType _typeValue;

        private Dictionary<JalrotorNotifyTriggerType, string> _mtoNotifyTriggerTypeDictionary;

        public NotificationEditViewModel(NotifyTriggerBinding notifyTriggerBinding)
        {
            // These start empty. The Remove commands act on whatever these collections hold and
            // are enabled only while they hold at least one item.
            this.SelectedFilterObjectsAllow = new AddRangeObservableCollection<NotifyTriggerConfigFilterObjectBinding>();
            this.SelectedFilterObjectsDeny = new AddRangeObservableCollection<NotifyTriggerConfigFilterObjectBinding>();

            // bindings
            this.NotifyTriggerBinding = notifyTriggerBinding;
            // A null IsTriggerSet becomes false. Assigning through the property also writes the
            // value back to the binding.
            this.IsTriggerSetValue = notifyTriggerBinding.IsTriggerSet.GetValueOrDefault();
            this.TypeValue = notifyTriggerBinding.TriggerType;
        }

        public void Initialize()
        {
            this.NotifyTriggerBinding.LoadConfigFilterObjectInfos();
        }

        public NotifyTriggerBinding NotifyTriggerBinding { get; }

        public AddRangeObservableCollection<NotifyTriggerConfigFilterObjectBinding> SelectedFilterObjectsAllow { get; }

        public AddRangeObservableCollection<NotifyTriggerConfigFilterObjectBinding> SelectedFilterObjectsDeny { get; }

        /// <summary>
        /// Keeps a local copy and also pushes each value into
        /// NotifyTriggerBinding.IsTriggerSetValue.
        /// </summary>
        public bool IsTriggerSetValue
        {
            get => this._isTriggerSetValue;
            set
            {
                this._isTriggerSetValue = value;
                this.NotifyTriggerBinding.IsTriggerSetValue = value;
                this.RaisePropertyChanged(() => this.IsTriggerSetValue);
            }
        }

        /// <summary>
        /// Unlike IsTriggerSetValue, this setter only stores and notifies; it does not write back
        /// to NotifyTriggerBinding.
        /// </summary>
        public JalrotorNotifyTriggerType TypeValue
        {
            get => this._typeValue;
            set
            {
                this._typeValue = value;
                this.RaisePropertyChanged(() => this.TypeValue);
            }
        }

        /// <summary>
        /// Built on first read and then cached. It has one entry per enum value, and each label is
        /// looked up by the member's name in NotifyTriggerConfigViewResource.
        /// </summary>
        public Dictionary<JalrotorNotifyTriggerType, string> MtoNotifyTriggerTypeDictionary
        {
            get
            {
                if (this._mtoNotifyTriggerTypeDictionary != null)
                {
                    return this._mtoNotifyTriggerTypeDictionary;
                }

                this._mtoNotifyTriggerTypeDictionary = new Dictionary<JalrotorNotifyTriggerType, string>();

                foreach (var notifyTriggerType in (JalrotorNotifyTriggerType[])Enum.GetValues(typeof(JalrotorNotifyTriggerType)))
                {
                    this._mtoNotifyTriggerTypeDictionary.Add(notifyTriggerType, LanguageHelper.GetStringResourceByName(notifyTriggerType.ToString(), typeof(NotifyTriggerConfigViewResource)));
                }

                return this._mtoNotifyTriggerTypeDictionary;
            }
        }

        #region AddTriggerConfigFilterObjectAllow Commands
        /// <summary>
        /// A new search view model replaces this one each time the allow dialog opens.
        /// </summary>
        private DataSearchViewModel _filterObjectAllowSearchViewModel;

        private PsrDelegateCommand _addTriggerConfigFilterObjectAllowCommand;
        private PsrDelegateCommand _removeTriggerConfigFilterObjectAllowCommand;
        private PsrDelegateCommand _filterObjectAllowSelectionChangedCommand;

        /// <summary>
        /// Opens a multi-select search limited to users and groups. Search(null) runs
        /// an initial query so the dialog opens with results already listed.
        /// </summary>
        private void AddTriggerConfigFilterObjectAllow()
        {
            var filterList = new List<JalrotorEntityObjectType> { JalrotorEntityObjectType.EntityObjectTypeUser, JalrotorEntityObjectType.EntityObjectTypeGroup };
            this._filterObjectAllowSearchViewModel = new DataSearchViewModel(filterList, this.AddTriggerConfigFilterObjectAllowAppliedAction, apply: true, allowMultiSelect: true, hideWhenApply: true);
            this._filterObjectAllowSearchViewModel.Initialize();
            this._filterObjectAllowSearchViewModel.Search(null);

            // Shows the dialog at the application UI scale, after the search has already been
            // filled.
            this._filterObjectAllowDialogWindow.ShowDialog(NotificationEditViewResource.SearchRightLegitimateTitle, this._filterObjectAllowSearchViewModel, OptionWpfHelper.ApplicationUiScale, DataSearchViewModel.GetSearchDialogOptions());
        }

        /// <summary>
        /// Closes the dialog before anything else, so it is closed even when datas is null and
        /// nothing gets added.
        /// </summary>
        private void AddTriggerConfigFilterObjectAllowAppliedAction(IEnumerable<JalrotorData> datas)
        {
            this._filterObjectAllowDialogWindow.Close();

            if (datas == null)
            {
                return;
            }

            var toAdd = new List<NotifyTriggerConfigFilterObjectBinding>();

            foreach (var data in datas)
            {
                // Skips any id that is already in the allow list. The check is against the
                // existing list only, not against items collected in toAdd.
                if (this.NotifyTriggerBinding.ConfigFilterObjectsAllow.Any(c => c.ConfigFilterObject.ObjectId == data.Id))
                {
                    continue;
                }

                // The data type sets ObjectType and also picks the TypeName resource by the enum
                // member's name.
                var mtoEntityObjectType = data.DataType();

                toAdd.Add(new NotifyTriggerConfigFilterObjectBinding(new NotifyTriggerConfigFilterObject
                {
                    Include = true,
                    ObjectId = data.Id,
                    ObjectType = mtoEntityObjectType,
                })
                {
                    ObjectName = data.ExtendedDataName(),
                    TypeName = LanguageHelper.GetStringResourceByName(mtoEntityObjectType.ToString(), typeof(NotificationEditViewResource))
                });

                // Set once for each new item. If every chosen item was already present, the flag
                // is not set.
                this.NotifyTriggerBinding.IsTriggerFilterChanged = true;
            }

            // Adds everything in a single AddRange after the loop, which adds nothing when toAdd
            // is empty.
            this.NotifyTriggerBinding.ConfigFilterObjectsAllow.AddRange(toAdd);
        }

        private void RemoveTriggerConfigFilterObjectAllow()
        {
            // Takes a snapshot so the removals cannot change the collection being looped over.
            var toRemove = this.SelectedFilterObjectsAllow.ToList();

            if (toRemove.Count == 0)
            {
                return;
            }

            foreach (var tD in toRemove)
            {
                this.NotifyTriggerBinding.ConfigFilterObjectsAllow.Remove(tD);
            }

            // Reached only when at least one item was selected, so an empty selection never marks
            // the filter as changed.
            this.NotifyTriggerBinding.IsTriggerFilterChanged = true;
        }

        private void FilterObjectAllowSelectionChanged()
        {
            // The view has to invoke this command when the selection changes, or the Remove button
            // keeps its old enabled state.
            this.RemoveFilterObjectAllowCommand.RaiseCanExecuteChanged();
        }

        public PsrDelegateCommand AddFilterObjectAllowCommand => this._addTriggerConfigFilterObjectAllowCommand ?? (this._addTriggerConfigFilterObjectAllowCommand = new PsrDelegateCommand(this.AddTriggerConfigFilterObjectAllow, false));
        /// <summary>
        /// The can-execute check depends on SelectedFilterObjectsAllow holding at least one item.
        /// </summary>
        public PsrDelegateCommand RemoveFilterObjectAllowCommand => this._removeTriggerConfigFilterObjectAllowCommand ?? (this._removeTriggerConfigFilterObjectAllowCommand = new PsrDelegateCommand(this.RemoveTriggerConfigFilterObjectAllow, () => this.SelectedFilterObjectsAllow.Count > 0, false));

        public PsrDelegateCommand FilterObjectAllowSelectionChangedCommand => this._filterObjectAllowSelectionChangedCommand ?? (this._filterObjectAllowSelectionChangedCommand = new PsrDelegateCommand(this.FilterObjectAllowSelectionChanged, false));
        #endregion

        #region AddTriggerConfigFilterObjectDeny
        private DataSearchViewModel _filterObjectDenySearchViewModel;

        private PsrDelegateCommand _addTriggerConfigFilterObjectDenyCommand;
        private PsrDelegateCommand _removeTriggerConfigFilterObjectDenyCommand;
        private PsrDelegateCommand _filterObjectDenySelectionChangedCommand;

        /// <summary>
        /// Works like the allow-list Add: the same user and group filter and the same dialog title,
        /// but its own dialog service and apply callback.
        /// </summary>
        private void AddTriggerConfigFilterObjectDeny()
        {
            var filterList = new List<JalrotorEntityObjectType> { JalrotorEntityObjectType.EntityObjectTypeUser, JalrotorEntityObjectType.EntityObjectTypeGroup };
            this._filterObjectDenySearchViewModel = new DataSearchViewModel(filterList, this.AddTriggerConfigFilterObjectDenyAppliedAction, apply: true, allowMultiSelect: true, hideWhenApply: true);
            this._filterObjectDenySearchViewModel.Initialize();
            this._filterObjectDenySearchViewModel.Search(null);

            this._filterObjectDenyDialogWindow.ShowDialog(NotificationEditViewResource.SearchRightLegitimateTitle, this._filterObjectDenySearchViewModel, OptionWpfHelper.ApplicationUiScale, DataSearchViewModel.GetSearchDialogOptions());
        }

        /// <summary>
        /// Works like the allow callback, except it checks and fills the deny list and creates
        /// entries with Include false.
        /// </summary>
        private void AddTriggerConfigFilterObjectDenyAppliedAction(IEnumerable<JalrotorData> datas)
        {
            this._filterObjectDenyDialogWindow.Close();

            if (datas == null)
            {
                return;
            }

            var toAdd = new List<NotifyTriggerConfigFilterObjectBinding>();

            foreach (var data in datas)
            {
                // Skips ids already in the deny list. An id that is already in the allow list is
                // still added here.
                if (this.NotifyTriggerBinding.ConfigFilterObjectsDeny.Any(c => c.ConfigFilterObject.ObjectId == data.Id))
                {
                    continue;
                }

                var mtoEntityObjectType = data.DataType();

                toAdd.Add(new NotifyTriggerConfigFilterObjectBinding(new NotifyTriggerConfigFilterObject
                {
                    Include = false,
                    ObjectId = data.Id,
                    ObjectType = mtoEntityObjectType,
                })
                {
                    ObjectName = data.ExtendedDataName(),
                    TypeName = LanguageHelper.GetStringResourceByName(mtoEntityObjectType.ToString(), typeof(NotificationEditViewResource))
                });

                // Set only for items actually added, so a batch made entirely of duplicates leaves
                // the flag untouched.
                this.NotifyTriggerBinding.IsTriggerFilterChanged = true;
            }

            this.NotifyTriggerBinding.ConfigFilterObjectsDeny.AddRange(toAdd);
        }

        private void RemoveTriggerConfigFilterObjectDeny()
        {
            // Takes a snapshot for the same reason as the allow-list removal; an empty selection
            // returns early.
            var toRemove = this.SelectedFilterObjectsDeny.ToList();

            if (toRemove.Count == 0)
            {
                return;
            }

            foreach (var tD in toRemove)
            {
                this.NotifyTriggerBinding.ConfigFilterObjectsDeny.Remove(tD);
            }

            this.NotifyTriggerBinding.IsTriggerFilterChanged = true;
        }

        private void FilterObjectDenySelectionChanged()
        {
            // Refreshes the deny-list Remove button after the view reports a selection change.
            this.RemoveFilterObjectDenyCommand.RaiseCanExecuteChanged();
        }

        public PsrDelegateCommand AddFilterObjectDenyCommand => this._addTriggerConfigFilterObjectDenyCommand ?? (this._addTriggerConfigFilterObjectDenyCommand = new PsrDelegateCommand(this.AddTriggerConfigFilterObjectDeny, false));
        /// <summary>
        /// The can-execute check depends on SelectedFilterObjectsDeny holding at least one item.
        /// </summary>
        public PsrDelegateCommand RemoveFilterObjectDenyCommand => this._removeTriggerConfigFilterObjectDenyCommand ?? (this._removeTriggerConfigFilterObjectDenyCommand = new PsrDelegateCommand(this.RemoveTriggerConfigFilterObjectDeny, () => this.SelectedFilterObjectsDeny.Count > 0, false));

        public PsrDelegateCommand FilterObjectDenySelectionChangedCommand => this._filterObjectDenySelectionChangedCommand ?? (this._filterObjectDenySelectionChangedCommand = new PsrDelegateCommand(this.FilterObjectDenySelectionChanged, false));
        #endregion

        /// <summary>
        /// Holds nothing that needs releasing; the dialog services are not closed here.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
