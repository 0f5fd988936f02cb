using System;
using System.Linq;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.Wpf.Commands;

namespace PsrWpfClient.ViewModel.Common
{
    /// <summary>
    /// Dialog content to pick an organisation unit from the tree. ouChangeCompleted gets the chosen
    /// unit, the option group and whether a reset was asked for; the unit is null when closed.
    /// </summary>
    public class OrganisationUnitSelectViewModel : PsrViewModelBase
    {
        private readonly Action<JalrotorOrganisationUnit, JalrotorOptionGroup?, bool> _ouChangeCompleted;
        private OrganisationUnitNode _selectedOrganisationUnitNode;

        public OrganisationUnitSelectViewModel(Action<JalrotorOrganisationUnit, JalrotorOptionGroup?, bool> ouChangeCompleted,
            Guid? selectedOrganisationUnitId, JalrotorOptionGroup? optionGroup, bool showOptionGroup, bool showReset, bool showRootNode)
        {
            _ouChangeCompleted = ouChangeCompleted;
            OptionGroup = optionGroup;
            ShowOptionGroup = showOptionGroup;
            ShowReset = showReset;
            ShowRootNode = showRootNode;
            Model = new OrganisationUnitTreeListModel();
            Model.LoadOrganisationUnitNodes();
            SelectCommand = new PsrDelegateCommand(() => _ouChangeCompleted?.Invoke(SelectedOrganisationUnitNode.OrganisationUnit, OptionGroup, false),
                () => SelectedOrganisationUnitNode != null);
            ResetCommand = new PsrDelegateCommand(() => _ouChangeCompleted?.Invoke(null, OptionGroup, true));
            CloseCommand = new PsrDelegateCommand(() => _ouChangeCompleted?.Invoke(null, OptionGroup, false));
            if (selectedOrganisationUnitId.HasValue)
                SelectedOrganisationUnitNode = Model.OrganisationUnitNodes.FirstOrDefault(n => n.OrganisationUnit?.Id == selectedOrganisationUnitId);
        }

        public OrganisationUnitTreeListModel Model { get; }

        public string RootNodeDisplayName { get; set; }

        public JalrotorOptionGroup? OptionGroup { get; set; }

        public bool ShowOptionGroup { get; }

        public bool ShowReset { get; }

        public bool ShowRootNode { get; }

        public OrganisationUnitNode SelectedOrganisationUnitNode
        {
            get => _selectedOrganisationUnitNode;
            set
            {
                SetProperty(ref _selectedOrganisationUnitNode, value, () => SelectedOrganisationUnitNode);
                SelectCommand.RaiseCanExecuteChanged();
            }
        }

        public PsrDelegateCommand SelectCommand { get; }

        public PsrDelegateCommand ResetCommand { get; }

        public PsrDelegateCommand CloseCommand { get; }

        public override void Dispose()
        {
            Model.Dispose();
        }
    }
}
