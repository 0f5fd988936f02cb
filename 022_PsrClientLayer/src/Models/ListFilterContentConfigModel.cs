/*
 * Holds the settings for a content search: the formular containers to pick from, the items of the
 * chosen formular, and flags for how to search. Setting `SelectedFormular` rebuilds
 * `ContainerItems` from that formular's items, sorted by name. `LoadFormulars` returns the
 * formular list without adding it to `Formulars`, so the caller has to fill that collection
 * itself.
 */
using System.Collections.Generic;
using System.Linq;
using AlleRo;
using PsrClientLayer.Base;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public class ListFilterContentConfigModel : PsrModelBase
    {
        private JalrotorContainer _selectedFormular;
        private JalrotorContainerItem _selectedContainerItem;
        private bool _inAllFields;
        private bool _exactSearch;
        private bool _searchTags;
        private bool _searchOrganisationUnits;

        public ListFilterContentConfigModel()
        {
            // Both collections are created once here and exposed without setters, so bindings keep
            // the same instances.
            Formulars = new AddRangeObservableCollection<JalrotorContainer>();
            ContainerItems = new AddRangeObservableCollection<JalrotorContainerItem>();
        }

        public List<JalrotorContainer> LoadFormulars()
        {
            // An empty `ContainerListFilter` applies no extra restriction beyond the formular
            // container type.
            return Session.ContainerHandler.GetContainerList(JalrotorContainerType.ContainerFormular, new ContainerListFilter());
        }

        public AddRangeObservableCollection<JalrotorContainer> Formulars { get; }

        public JalrotorContainer SelectedFormular
        {
            get => _selectedFormular;
            set
            {
                SetProperty(ref _selectedFormular, value);
                // The item list is cleared and refilled on every assignment, even when the same
                // formular is set again; null leaves it empty.
                ContainerItems.Clear();
                if (value != null)
                {
                    // Items are sorted by `Name` before they are added.
                    ContainerItems.AddRange(value.Items.OrderBy(i => i.Name));
                }
            }
        }

        public AddRangeObservableCollection<JalrotorContainerItem> ContainerItems { get; }

        public JalrotorContainerItem SelectedContainerItem
        {
            get => _selectedContainerItem;
            set => SetProperty(ref _selectedContainerItem, value);
        }

        public bool InAllFields
        {
            get => _inAllFields;
            set => SetProperty(ref _inAllFields, value);
        }

        public bool ExactSearch
        {
            get => _exactSearch;
            set => SetProperty(ref _exactSearch, value);
        }

        public bool SearchTags
        {
            get => _searchTags;
            set => SetProperty(ref _searchTags, value);
        }

        public bool SearchOrganisationUnits
        {
            get => _searchOrganisationUnits;
            set => SetProperty(ref _searchOrganisationUnits, value);
        }
    }
}
