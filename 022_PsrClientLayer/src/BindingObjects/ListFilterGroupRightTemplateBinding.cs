/*
 * Extends the rights filter binding so that its rights come from a right template. The user picks
 * an organisation unit, then one of that unit's template groups, and the group's hierarchy rights
 * replace RightBindings. Each setter stores the choice on the wrapped ListFilterGroupRightTemplate
 * and starts an async reload. After each await the handler checks that the selection is still the
 * one it loaded for and drops stale results. Choosing a unit clears the group list and the
 * selected group, and that in turn clears the bindings.
 */
using System;
using System.Linq;
using AlleRo;
using PsrClientLayer.Enums;
using PsrClientLayer.Extensions;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects;

public class ListFilterGroupRightTemplateBinding : ListFilterGroupRightBinding
{
    public static implicit operator ListFilterGroupRightTemplateBinding(ListFilterGroupRightTemplate filterGroupRightTemplate) => new(filterGroupRightTemplate);

    private ListFilterGroupRightTemplate FilterGroupRightTemplate => (ListFilterGroupRightTemplate)FilterGroup;

    private Guid? _selectedOrganisationUnitId;

    private AddRangeObservableCollection<JalrotorTemplateGroup>? _availableTemplateGroups;

    private JalrotorTemplateGroup? _selectedTemplateGroup;

    private ListFilterType? _listFilterType;

    public ListFilterGroupRightTemplateBinding(ListFilterGroupRightTemplate filterGroupRightTemplate) : base(filterGroupRightTemplate)
    {
        // A new template group starts inactive and AND-linked, whatever the wrapped object
        // carried.
        FilterGroupRightTemplate.IsActive = false;
        FilterGroup!.AndLinkedGroup = true;

        AvailableTemplateGroups = [];
    }

    public void Initialize()
    {
        // Setting the unit starts the template group load, and that load reselects the stored
        // SelectedTemplateGroupId when the list arrives. base.Initialize runs right away on the
        // bindings present now and does not wait for that load.
        if (FilterGroupRightTemplate?.SelectedOrganisationUnitId != null)
            SelectedOrganisationUnitId = FilterGroupRightTemplate?.SelectedOrganisationUnitId;

        base.Initialize();
    }

    public override void Clear()
    {
        // base.Clear resets each entry. Setting SelectedTemplateGroup to null then empties
        // RightBindings through SelectedTemplateGroupChanged, if a group was selected. Setting the
        // unit to null empties the group list.
        base.Clear();

        IsActive = false;

        SelectedTemplateGroup = null;
        SelectedOrganisationUnitId = null;
        AvailableTemplateGroups?.Clear();
    }

    /// <summary>
    /// A null or empty RightBindings gives the no-member text. Otherwise the text is the count
    /// header followed by one "\n- name (right)" line per member, and a Guid.Empty id is shown as
    /// Everyone. For example, two members give the header plus two lines.
    /// </summary>
    public string GetInformationText() => !RightBindings?.Any() ?? true
        ? ListFilterViewResource.RightTemplateConfiguredNoMember
        : RightBindings.Aggregate(string.Format(ListFilterViewResource.RightTemplateConfiguredMembers, RightBindings.Count), (current, member) => current + "\n- " + (member.ListFilterObject.LegitimateId == Guid.Empty ? DataRightViewResource.Everyone : member.DisplayText) + $" ({member.RightDisplayText})");

    public override bool AllowChangeAndLinkedGroup => true;

    private async void SelectedOrganisationUnitChanged()
    {
        AvailableTemplateGroups?.Clear();
        SelectedTemplateGroup = null;

        // Only a set, non-empty unit id loads groups; null or Guid.Empty leaves the list empty.
        if (_selectedOrganisationUnitId.HasValue && _selectedOrganisationUnitId != Guid.Empty)
        {
            var organisationUnitId = _selectedOrganisationUnitId;
            var templateGroupList = (await AsyncHelper.LoadFuncAsync(() => Session.TemplateHandler.GetTemplateGroupList(organisationUnitId, false)))?.ToList();

            // The unit can change while the load is awaited. A different id means a newer call
            // owns the list, so this result is dropped.
            if (_selectedOrganisationUnitId != organisationUnitId)
                return;

            if (templateGroupList != null && templateGroupList.Any())
            {
                AvailableTemplateGroups?.Clear();
                AvailableTemplateGroups!.AddRange(templateGroupList!);

                // Restores the stored template group by id. When no group matches, FirstOrDefault
                // yields null and nothing is selected.
                if (FilterGroupRightTemplate?.SelectedTemplateGroupId != null && AvailableTemplateGroups!.Any())
                    SelectedTemplateGroup = AvailableTemplateGroups!.FirstOrDefault(tg => tg.Id == FilterGroupRightTemplate.SelectedTemplateGroupId!.Value);
            }
        }
    }

    private async void SelectedTemplateGroupChanged()
    {
        RightBindings!.Clear();

        if (!_selectedOrganisationUnitId.HasValue || SelectedTemplateGroup == null)
            return;

        JalrotorEntityObjectType? dataType = null;

        // Only these three filter types map to an entity type; any other type, or null, passes a
        // null data type.
        if (ListFilterType == PsrClientLayer.Enums.ListFilterType.ListFilterTypeContainerPassword)
            dataType = JalrotorEntityObjectType.EntityObjectTypePassword;
        else if (ListFilterType == Enums.ListFilterType.ListFilterTypeContainerDocument)
            dataType = JalrotorEntityObjectType.EntityObjectTypeDocument;
        else if (ListFilterType == Enums.ListFilterType.ListFilterTypeApplication)
            dataType = JalrotorEntityObjectType.EntityObjectTypeApplication;

        // The unit and group are captured in locals so that the check after the await compares
        // against the values the request used.
        var organisationUnitId = _selectedOrganisationUnitId.Value;
        var templateGroup = SelectedTemplateGroup;
        var dataRightTemplateList = (await AsyncHelper.LoadFuncAsync(() => Session.TemplateHandler.GetHierarchyDataRightTemplate(organisationUnitId, dataType, organisationUnitId, templateGroup.Id)))?.ToList();

        // Drops the result when the unit or the group changed during the load; the group is
        // compared by reference.
        if (!ReferenceEquals(_selectedTemplateGroup, templateGroup) || _selectedOrganisationUnitId != organisationUnitId)
            return;

        if (dataRightTemplateList != null && dataRightTemplateList.Any())
        {
            // Clears again so that two loads finishing for the same selection do not append
            // duplicate entries.
            RightBindings.Clear();

            foreach (var dataRightTemplate in dataRightTemplateList)
            {
                RightBindings.Add(new ListFilterObjectRightBinding(new ListFilterObjectRight()
                {
                    FilterActive = IsActive,
                    LegitimateId = dataRightTemplate.LegitimateId,
                    Right = (Rights)(dataRightTemplate.Rights = (dataRightTemplate.Rights & ~Rights.RightDelete)),
                    OwnerRight = dataRightTemplate.OwnerRight,
                    SearchMembers = false
                }));
            }
        }
    }

    public Guid? SelectedOrganisationUnitId
    {
        get => _selectedOrganisationUnitId;
        set
        {
            // An equal value returns early, so setting the same unit again neither reloads nor
            // clears the selected group.
            if (_selectedOrganisationUnitId == value)
                return;

            SetProperty(ref _selectedOrganisationUnitId, value);

            if (FilterGroupRightTemplate != null)
                FilterGroupRightTemplate.SelectedOrganisationUnitId = value;

            SelectedOrganisationUnitChanged();
        }
    }

    public AddRangeObservableCollection<JalrotorTemplateGroup>? AvailableTemplateGroups
    {
        get => _availableTemplateGroups;
        set => SetProperty(ref _availableTemplateGroups, value);
    }

    public JalrotorTemplateGroup? SelectedTemplateGroup
    {
        get => _selectedTemplateGroup;
        set
        {
            // Compares by Id, so a different instance with the same Id, or null replacing null,
            // does not reload the bindings.
            if (_selectedTemplateGroup?.Id == value?.Id)
                return;

            SetProperty(ref _selectedTemplateGroup, value);

            if (FilterGroupRightTemplate != null)
                FilterGroupRightTemplate.SelectedTemplateGroupId = value?.Id;

            SelectedTemplateGroupChanged();
        }
    }

    public ListFilterType? ListFilterType { get => _listFilterType; set => SetProperty(ref _listFilterType, value); }

    public bool? IsActive
    {
        get => FilterGroupRightTemplate?.IsActive;
        // Even when the value is the same, setting it raises the change and rewrites FilterActive
        // on each binding. The getter returns null when the wrapped group is missing.
        set
        {
            if (FilterGroupRightTemplate == null)
                return;

            FilterGroupRightTemplate.IsActive = value;
            OnPropertyChanged();

            IsActiveChanged();
        }
    }

    private void IsActiveChanged()
    {
        if (RightBindings == null)
            return;

        foreach (var listFilterObject in RightBindings)
            listFilterObject.ListFilterObject.FilterActive = IsActive;
    }
}
