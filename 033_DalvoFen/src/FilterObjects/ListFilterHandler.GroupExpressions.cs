/*
 * Narrows a LINQ predicate over data entities by ANDing in conditions built from filter groups of
 * one kind at a time: content, favourite tag, form or organisation unit. Each Fill method takes
 * the caller's running expression by ref and leaves it unchanged when the filter or its group list
 * is null. Filter items carry a three-state FilterActive: true includes, null excludes by negated
 * condition, false switches the item off. Within a group the items are joined by AND or OR
 * according to AndLinkedGroup, and each group's result is then ANDed onto the running expression.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using LinqKit;
using DalvoFen.Manager;
using PelreTec;
using ElnoTra.FilterObjects;
using PelreTec.Structure;
using ElnoTra;

namespace DalvoFen.FilterObjects
{
	/// <summary>
	/// Helper Class to Handle List Filter
	/// </summary>
    public static partial class ListFilterHandler
    {
        /// <summary>
        /// Fills the groups based on content filter
        /// </summary>
        /// <typeparam name="T">The type of the t.</typeparam>
        /// <param name="filter">The filter.</param>
        /// <param name="currentConnection">The current connection.</param>
        /// <param name="expression">The expression.</param>
		public static void FillGroupContentExpression<T>(ListFilter filter, OmConnection currentConnection, ref Expression<Func<T, bool>> expression)
			where T : OmDataEntity
		{
			if (filter?.FilterGroups == null)
			{
				return;
			}

			// A group is used only if at least one item is not switched off, so every group taken
			// here has at least one include or exclude entry.
			foreach (ListFilterGroupContent contentGroup in filter.FilterGroups.Where(f => f is ListFilterGroupContent).Select(item => item as ListFilterGroupContent).Where(g => g.SearchList.Any(c => c.FilterActive != false)))
			{
				// LinqKit seeds an AND group with true and an OR group with false, so joins start
				// neutrally: include a and exclude b give true AND a AND NOT b, or false OR a OR
				// NOT b.
				Expression<Func<T, bool>> predicateContent = PredicateBuilder.New<T>(contentGroup.AndLinkedGroup).DefaultExpression;
				List<ListFilterObjectContent> includeFilters = contentGroup.SearchList.Where(c => c.FilterActive == true).ToList();
				// Exclude entries add the negation of their content search.
				List<ListFilterObjectContent> excludeFilters = contentGroup.SearchList.Where(c => !c.FilterActive.HasValue).ToList();

				if (contentGroup.AndLinkedGroup)
				{
					if (typeof(T) == typeof(OmContainer))
					{
						// When T is OmContainer the filter is cast to ContainerListFilter, so a
						// filter of any other type throws here; the container carries the
						// container type into the condition builders.
						var container = new OmContainer { ContainerType = ((ContainerListFilter)filter).ContainerType };
						includeFilters.ForEach(c => CreateAndCondition(c, container, ref predicateContent));
						excludeFilters.ForEach(c => predicateContent = predicateContent.And(ContentCondition<T>(c, container).Invert()));
					}
					else
					{
						// Other entity types are created through Activator, so T needs a public
						// parameterless constructor.
						var data = (T)Activator.CreateInstance(typeof(T));
						includeFilters.ForEach(c => CreateAndCondition(c, data, ref predicateContent));
						excludeFilters.ForEach(c => predicateContent = predicateContent.And(ContentCondition<T>(c, data).Invert()));
					}
				}
				else
				{
					if (typeof(T) == typeof(OmContainer))
					{
						var container = new OmContainer { ContainerType = ((ContainerListFilter)filter).ContainerType };
						includeFilters.ForEach(c => CreateOrCondition(c, container, ref predicateContent));
						excludeFilters.ForEach(c => predicateContent = predicateContent.Or(ContentCondition<T>(c, container).Invert()));
					}
					else
					{
						var data = (T)Activator.CreateInstance(typeof(T));
						includeFilters.ForEach(c => CreateOrCondition(c, data, ref predicateContent));
						excludeFilters.ForEach(c => predicateContent = predicateContent.Or(ContentCondition<T>(c, data).Invert()));
					}
				}

				// Groups are ANDed together, so each further content group can only narrow the
				// result.
				expression = PredicateBuilder.And(expression, predicateContent);
			}
		}

        /// <summary>
        /// Fills the groups based on Tag filter
        /// </summary>
        /// <typeparam name="T">The type of the t.</typeparam>
        /// <param name="filter">The filter.</param>
        /// <param name="currentConnection">The current connection.</param>
        /// <param name="expression">The expression.</param>
		public static void FillGroupFavouriteExpression<T>(ListFilter filter, OmConnection currentConnection, ref Expression<Func<T, bool>> expression)
			where T : OmDataEntity
		{
			if (filter?.FilterGroups == null)
			{
				return;
			}

			var favouriteFilteredGroups = filter.FilterGroups.Where(f => f is ListFilterGroupFavourite).Select(item => item as ListFilterGroupFavourite);

			OmTag sysTagFavorite;
			// The system favourite tag is cached under this caller and key, so the repository is
			// queried only on a cache miss.
			OmTag cachedTagFavorite = ObjectCacheByCallerAndKey.Get<OmTag>("SysTagFavorite", "FillGroupFavouriteExpression");
			if (cachedTagFavorite != null)
			{
				sysTagFavorite = cachedTagFavorite;
			}
			else
			{
				IGenericDataRepository<OmTag> tagRepo = OmDatabase.GetRepository<OmTag>(currentConnection);
				// GetSingle looks the tag up by its fixed name; the result is cached as returned.
				sysTagFavorite = tagRepo.GetSingle(t => t.Name == "SysTagFavorite");
				ObjectCacheByCallerAndKey.Add(sysTagFavorite, "SysTagFavorite", "FillGroupFavouriteExpression");
			}

			foreach (ListFilterGroupFavourite favouriteGroup in favouriteFilteredGroups.Where(g => g.FavouriteList.Any(t => t.FilterActive != false)))
			{
				Expression<Func<T, bool>> predicateTag = PredicateBuilder.New<T>(favouriteGroup.AndLinkedGroup).DefaultExpression;
				// Only items with Favourite set count, so a group whose active items all lack it
				// keeps its seed: true for an AND group (no restriction) and false for an OR group
				// (matches nothing).
				List<ListFilterObjectFavourite> includeFilters = favouriteGroup.FavouriteList.Where(c => c.FilterActive == true && c.Favourite).ToList();
				List<ListFilterObjectFavourite> excludeFilters = favouriteGroup.FavouriteList.Where(c => !c.FilterActive.HasValue && c.Favourite).ToList();

				if (favouriteGroup.AndLinkedGroup)
				{
					// Every include item adds the same favourite-tag condition; the item itself is
					// not used beyond choosing the branch.
					includeFilters.ForEach(t => CreateAndCondition(sysTagFavorite, currentConnection, ref predicateTag));
					excludeFilters.ForEach(t => predicateTag = predicateTag.And(FavouriteCondition<T>(sysTagFavorite, currentConnection).Invert()));
				}
				else
				{
					includeFilters.ForEach(c => CreateOrCondition(sysTagFavorite, currentConnection, ref predicateTag));
					excludeFilters.ForEach(c => predicateTag = predicateTag.Or(FavouriteCondition<T>(sysTagFavorite, currentConnection).Invert()));
				}

				// Expand inlines the invoked sub-expressions so the combined predicate stays a
				// single tree a query provider can translate.
				expression = PredicateBuilder.And(expression, predicateTag.Expand());
			}
		}

        /// <summary>
        /// Fills the groups based on Form filter
        /// </summary>
        /// <typeparam name="T">The type of the t.</typeparam>
        /// <param name="filter">The filter.</param>
        /// <param name="expression">The expression.</param>
		public static void FillGroupFormExpression<T>(ListFilter filter, ref Expression<Func<T, bool>> expression)
			where T : OmDataEntity
		{
			if (filter?.FilterGroups == null)
			{
				return;
			}

			foreach (ListFilterGroupForm formGroup in filter.FilterGroups.Where(f => f is ListFilterGroupForm).Select(item => item as ListFilterGroupForm).Where(g => g.FormFilters.Any(f => f.FilterActive != false)))
			{
				Expression<Func<T, bool>> predicateForm = PredicateBuilder.New<T>(formGroup.AndLinkedGroup).DefaultExpression;

				// Each active form item must reference a non-null Form, whose Id is read here.
				List<Guid> positiveFilteredFormIdList = formGroup.FormFilters.Where(f => f.FilterActive == true).Select(f => f.Form.Id).ToList();
				List<Guid> negativeFilteredFormIdList = formGroup.FormFilters.Where(f => !f.FilterActive.HasValue).Select(f => f.Form.Id).ToList();

				if (formGroup.AndLinkedGroup)
				{
					positiveFilteredFormIdList.ForEach(form => CreateAndCondition(form, ref predicateForm));
					// An excluded form adds a condition that the container's BaseContainerId
					// differs from that form's Id.
					negativeFilteredFormIdList.ForEach(form => predicateForm = predicateForm.And(c => (c as OmContainer).BaseContainerId != form));
				}
				else
				{
					positiveFilteredFormIdList.ForEach(form => CreateOrCondition(form, ref predicateForm));
					negativeFilteredFormIdList.ForEach(form => predicateForm = predicateForm.Or(c => (c as OmContainer).BaseContainerId != form));
				}

				expression = PredicateBuilder.And(expression, predicateForm.Expand());
			}
		}

        /// <summary>
        /// Fills the groups based on Organisation Units!filter
        /// </summary>
        /// <typeparam name="T">The type of the t.</typeparam>
        /// <param name="filter">The filter.</param>
        /// <param name="roles">The Roles of the current user.</param>
        /// <param name="currentConnection">The current connection.</param>
        /// <param name="expression">The expression.</param>
		public static void FillGroupOrganisationUnitExpression<T>(ListFilter filter, List<Guid> roles, OmConnection currentConnection, ref Expression<Func<T, bool>> expression)
			where T : OmDataEntity
		{
			if (filter?.FilterGroups == null)
			{
				return;
			}

			var organisationUnitFilteredGroups = filter.FilterGroups.Where(f => f is ListFilterGroupOrganisationUnit);

			using (OmOrganisationManager organisationManager = new OmOrganisationManager(currentConnection))
			{
				// A group whose filter is null is skipped, as is one whose filter is switched off.
				foreach (ListFilterGroupOrganisationUnit organisationUnitGroup in organisationUnitFilteredGroups.Select(item => item as ListFilterGroupOrganisationUnit).Where(g => g.OrganisationUnitFilter != null && g.OrganisationUnitFilter.FilterActive != false))
				{
					// Without sub-units the selected unit alone is used; a missing selection
					// becomes Guid.Empty.
					List<Guid> parents = new List<Guid> { organisationUnitGroup.OrganisationUnitFilter.SelectedOrganisationUnitId.GetValueOrDefault() };
					if (organisationUnitGroup.OrganisationUnitFilter.IncludeSubOrganisationUnit)
					{
						// With sub-units the list is replaced by the unit structure the manager
						// returns for the selected unit.
						parents = organisationManager.GetOrganisationUnitStructureGuid(organisationUnitGroup.OrganisationUnitFilter.SelectedOrganisationUnitId.GetValueOrDefault());
						if (organisationUnitGroup.CheckRights)
						{
							// The role check applies only when sub-units are included; a single
							// selected unit is not checked against roles.
							parents = organisationManager.FilterLegitimateOrganisationUnits(parents, roles);
						}
					}

					// An empty unit list adds no condition, so this group then does not restrict
					// the result at all.
					if (parents.Any())
					{
						if (organisationUnitGroup.OrganisationUnitFilter.FilterActive == true)
						{
							// The list is declared inside the loop, so each lambda captures its
							// own group's units; a record matches if any of its parent bindings
							// points to one of them.
							expression = PredicateBuilder.And(expression, c => c.ParentDataBindings.Any(b => parents.Contains(b.ParentDataId)));
						}
						else if (!organisationUnitGroup.OrganisationUnitFilter.FilterActive.HasValue)
						{
							// This matches records with no binding inside the units, including
							// records with no bindings.
							expression = PredicateBuilder.And(expression, c => !c.ParentDataBindings.Any(b => parents.Contains(b.ParentDataId)));
						}
					}
				}
			}
		}
    }
}
