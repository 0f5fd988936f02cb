using System;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm;
using AlleRo;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Utils;
using QuaveVia.PsrService;
using BridaTix.Interfaces;

namespace PsrWpfClient.ViewModel.Common
{
    /// <summary>
    /// Message box content to pick the template group whose right templates a new entry of an
    /// organisation unit receives; starts on the unit's default group.
    /// </summary>
    public class TemplateGroupSelectionViewModel : ViewModelBase, IMessageBoxCustomContent, IDisposable
    {
        private readonly Guid _organisationUnitId;
        private readonly JalrotorEntityObjectType _objectType;
        private readonly Guid _targetId;
        private JalrotorTemplateGroup _selectedTemplateGroup;

        public TemplateGroupSelectionViewModel(Guid organisationUnitId, JalrotorEntityObjectType objectType, Guid targetId)
        {
            _organisationUnitId = organisationUnitId;
            _objectType = objectType;
            _targetId = targetId;
            TemplateGroups = new ObservableCollection<JalrotorTemplateGroup>(TemplateHelper.GetTemplateGroupList(App.Client.SessionId, organisationUnitId));
            var defaultId = TemplateHelper.LoadDefault(App.Client.SessionId, organisationUnitId);
            SelectedTemplateGroup = TemplateGroups.FirstOrDefault(g => g.Id == defaultId) ?? TemplateGroups.FirstOrDefault();
        }

        public ObservableCollection<JalrotorTemplateGroup> TemplateGroups { get; }

        public ObservableCollection<DataRightTemplateBinding> CurrentDataRightTemplates { get; private set; } = new ObservableCollection<DataRightTemplateBinding>();

        public JalrotorTemplateGroup SelectedTemplateGroup
        {
            get => _selectedTemplateGroup;
            set
            {
                _selectedTemplateGroup = value;
                CurrentDataRightTemplates = value == null
                    ? new ObservableCollection<DataRightTemplateBinding>()
                    : new ObservableCollection<DataRightTemplateBinding>(TemplateHelper.GetHierarchyDataRightTemplate(App.Client.SessionId,
                        _organisationUnitId, _objectType, _targetId, value.Id).Select(t => new DataRightTemplateBinding(t)));
                RaisePropertiesChanged(nameof(SelectedTemplateGroup), nameof(CurrentDataRightTemplates));
            }
        }

        public Action ConfirmAction { get; set; }

        public Action CancelAction { get; set; }

        public Action DeclineAction { get; set; }

        public Action CloseAction { get; set; }

        public void Dispose()
        {
        }
    }
}
