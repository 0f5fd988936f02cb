/*
 * Backs a search dialog over several kinds of data. The constructor fixes which entity types take
 * part and builds a default filter with one empty search field. Search writes the typed text into
 * that field, then queries each enabled handler in turn and appends the matches, including any
 * caller-supplied TemporaryDatas, to the one SearchResults collection that it returns.
 * SelectedDatas is created here but filled elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AlleRo;
using TelneNia.Base;
using TelneNia.BindingObjects;
using TelneNia.Handler;
using ElnoTra.FilterObjects;
using PelreTec.Structure;

namespace TelneNia.Model
{
	public class DataSearchModel : PsrModelBase
	{
		/// <summary>
		/// Set of enabled entity types, so a type listed twice in the constructor argument is still
		/// queried only once.
		/// </summary>
		private readonly HashSet<JalrotorEntityObjectType> _entityObjectType;
		private ListFilter _searchListFilter;

		public DataSearchModel(OmSessionId sessionId, List<JalrotorEntityObjectType> entityObjectTypes, bool isMultiSelectAllowed = true) : base(sessionId)
		{
			_entityObjectType = new HashSet<JalrotorEntityObjectType>(entityObjectTypes);
			IsMultiSelectAllowed = isMultiSelectAllowed;
			SearchResults = new ObservableCollection<DataSearchBinding>();
			SelectedDatas = new ObservableCollection<DataSearchBinding>();
			TemporaryDatas = new List<OmDataEntity>();

			// Default filter of one content group holding one blank search object, which Search
			// later finds and fills with the search text.
			SearchListFilter = new ListFilter
			{
				FilterGroups = new List<ListFilterGroup>
				{
					new ListFilterGroupContent
					{
						SearchList = new List<ListFilterObjectContent>
						{
							new ListFilterObjectContent()
						}
					}
				}
			};
		}

		public IList<DataSearchBinding> Search(string searchValue = null)
		{
			// Takes the first entry of the first ListFilterGroupContent that has a non-null one;
			// groups of other types are skipped.
			var searchField = SearchListFilter?.FilterGroups?.OfType<ListFilterGroupContent>().Select(filterGroup => filterGroup?.SearchList?.FirstOrDefault()).FirstOrDefault(searchField => searchField != null);
			// A null, empty or whitespace value leaves the field's previous Search text and
			// FilterActive flag as they were.
			if (!string.IsNullOrWhiteSpace(searchValue) && searchField != null)
			{
				searchField.Search = searchValue;
				searchField.FilterActive = true;
			}
			// The same collection instance is cleared and refilled on every call, so views bound
			// to SearchResults see the new results.
			SearchResults.Clear();
			if (SearchListFilter == null)
			{
				return SearchResults;
			}
			SearchListFilter.SaveFilter = false;
			// Results are appended by type in a fixed order (passwords, users, roles,
			// applications, formulars, then temporary data), and each group is sorted by DataName
			// only within itself.
			if (_entityObjectType.Contains(JalrotorEntityObjectType.EntityObjectTypePassword))
			{
				var containers = Session.ContainerHandler.GetContainerList(OmContainerBase.OmContainerType.ContainerPassword, ContainerSearchFilter())?.OrderBy(i => i.DataName())?.ToList();
				if (containers != null)
				{
					foreach (var item in containers)
					{
						SearchResults.Add(new DataSearchBinding(SessionId, item));
					}
				}
			}
			if (_entityObjectType.Contains(JalrotorEntityObjectType.EntityObjectTypeUser))
			{
				var ous = Session.OrganisationUnitHandler.GetOrganisationUnitUserList(SearchListFilter)?.OrderBy(i => i.DataName())?.ToList();
				if (ous != null)
				{
					foreach (var item in ous)
					{
						SearchResults.Add(new DataSearchBinding(SessionId, item));
					}
				}
			}
			if (_entityObjectType.Contains(JalrotorEntityObjectType.EntityObjectTypeRole))
			{
				var roles = Session.RoleHandler.GetRoleList(SearchListFilter)?.OrderBy(i => i.DataName())?.ToList();
				if (roles != null)
				{
					foreach (var item in roles)
					{
						SearchResults.Add(new DataSearchBinding(SessionId, item));
					}
				}
			}
			if (_entityObjectType.Contains(JalrotorEntityObjectType.EntityObjectTypeApplication))
			{
				var applications = Session.ApplicationHandler.GetApplicationList(SearchListFilter)?.OrderBy(i => i.DataName())?.ToList();
				if (applications != null)
				{
					foreach (var item in applications)
					{
						SearchResults.Add(new DataSearchBinding(SessionId, item));
					}
				}
			}
			if (_entityObjectType.Contains(JalrotorEntityObjectType.EntityObjectTypeFormular))
			{
				var formulars = Session.ContainerHandler.GetContainerList(OmContainerBase.OmContainerType.ContainerFormular, ContainerSearchFilter())?.OrderBy(i => i.DataName())?.ToList();
				if (formulars != null)
				{
					foreach (var item in formulars)
					{
						SearchResults.Add(new DataSearchBinding(SessionId, item));
					}
				}
			}
			// Temporary entries are appended unsorted, after all handler results.
			if (TemporaryDatas != null && TemporaryDatas.Count > 0)
			{
				foreach (var data in SearchInTemporaryList(searchValue))
				{
					SearchResults.Add(data);
				}
			}
			return SearchResults;
		}

		/// <summary>
		/// Container searches take a ContainerListFilter with the search's groups; the user, role and
		/// application searches keep the plain one, since the data layer adds a container-type condition
		/// to every query that gets a ContainerListFilter.
		/// </summary>
		private ContainerListFilter ContainerSearchFilter()
		{
			return SearchListFilter as ContainerListFilter ?? new ContainerListFilter { FilterGroups = SearchListFilter.FilterGroups };
		}

		private List<DataSearchBinding> SearchInTemporaryList(string search)
		{
			var sucheList = new List<DataSearchBinding>();
			// An empty or null search returns every temporary entry. Otherwise matching is a
			// case-insensitive substring test, so "ab" matches "Cabin". An entry with a null
			// DataName never matches, because the lifted comparison null >= 0 is false.
			sucheList.AddRange(string.IsNullOrEmpty(search) ?
				TemporaryDatas.Select(data => new DataSearchBinding(SessionId, data))
				: TemporaryDatas.Where(d => d.DataName()?.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0)
				.Select(data => new DataSearchBinding(SessionId, data)));
			return sucheList;
		}

		public bool IsMultiSelectAllowed { get; }

		public List<OmDataEntity> TemporaryDatas { get; }

		public ObservableCollection<DataSearchBinding> SearchResults { get; }
		public ListFilter SearchListFilter { get => _searchListFilter; set => SetProperty(ref _searchListFilter, value); }
		public ObservableCollection<DataSearchBinding> SelectedDatas { get; }

		/// <summary>
		/// Releases only the filter reference; the result, selection and temporary collections are
		/// left as they are.
		/// </summary>
		protected override void DisposeModel()
		{
			_searchListFilter = null;
		}
	}
}
