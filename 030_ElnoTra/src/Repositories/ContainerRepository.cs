/*
 * Loads containers from the offline-mode database and prepares them for display. GetContainerList
 * builds one query: it eager-loads the requested navigation properties, drops rows flagged
 * DeletedInOfflineMode, applies the caller's predicate, then either sorts by the value of a named
 * item and pages, or just takes the first N rows. It then loads the DataTags without tracking.
 * Optional passes follow in a fixed order: FillContainerItems attaches the matching items, then
 * FillContainer sets the favorite flag, the name, and the info text and fields taken from the
 * container or its base container. Because FillContainer runs second, its name and info steps see
 * the items that FillContainerItems attached.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using LinqKit;
using JalrotorExceptionLib;
using PrisaRio;
using PelreTec;
using PelreTec.Structure;
using ElnoTra.FilterObjects;
using AlleLio.Language;

namespace ElnoTra.Repositories
{
	internal class ContainerRepository : GenericDataRepository<OmContainer>, IContainerRepository
	{
		/// <summary>
		/// Supplies the connection string for new contexts, the current user id for favorites, and
		/// the repositories used for lookups.
		/// </summary>
		private readonly OmConnectionBase _connection;
		/// <summary>
		/// Used only to find the tag named SysTagFavorite.
		/// </summary>
		private readonly IGenericDataRepository<OmTag> _tagRepository;

		public ContainerRepository(OmConnectionBase connection) : base(connection)
		{
			_connection = connection;
			_tagRepository = OmDatabase.GetRepository<OmTag>(connection);
		}

		/// <summary>
		/// Delegates to the base GetCount and wraps any failure in a JalrotorException.
		/// </summary>
		public int GetContainerCount(Expression<Func<OmContainer, bool>> containerWhere)
		{
			try
			{
				return GetCount(containerWhere);
			}
			catch (Exception ex)
			{
				throw new JalrotorException("GetContainerCount: Exception", ex);
			}
		}

		/// <summary>
		/// The filter may be null, and so may includedItemWhere; fillContainer chooses whether
		/// favorites and info are computed.
		/// </summary>
		public List<OmContainer> GetContainerList(Expression<Func<OmContainer, bool>> containerWhere, ContainerListFilter filter, Expression<Func<OmContainerItem, bool>> includedItemWhere, bool fillContainer, params Expression<Func<OmContainer, object>>[] navigationProperties)
		{
			// Each call opens its own context and disposes it before returning, so the returned
			// containers are detached.
			using (var oDbContext = OfflineModeDbContext.GetNewContext(_connection.OdbcConnectionString))
			using (new TimeMeasure(PsrTraceCategories.Database, null, null))
			{
				try
				{
					IQueryable<OmContainer> entity = oDbContext.Set<OmContainer>();
					// Each navigation property becomes an Include in turn; an empty array leaves
					// the query unchanged.
					entity = navigationProperties.Aggregate(entity, (current, navigationProperty) => current.Include(navigationProperty));
					entity = entity.Where(i => !i.DeletedInOfflineMode).Where(containerWhere);

					List<OmContainer> containers;
					if (filter != null && !string.IsNullOrEmpty(filter.OrderFieldName))
					{
						// Pairs each container with the Value of its first item whose Name and
						// type match the order field; a container without such an item gets null
						// as its sort key.
						var containersWithOrderValue = entity.Select(c =>
							new
							{
								container = c,
								item = c.Items.Where(i => i.Name.Equals(filter.OrderFieldName) && i.ContainerItemType == filter.OrderFieldType).Select(i => i.Value).FirstOrDefault()
							});
						var sortedContainers = filter.OrderFieldAsc ? containersWithOrderValue.OrderBy(c => c.item) : containersWithOrderValue.OrderByDescending(c => c.item);
						// Page is zero-based: with Page 2 and PageSize 10, 20 rows are skipped and
						// 10 are taken. A PageSize of zero or less returns every sorted row, and
						// First is ignored in this branch.
						entity = filter.PageSize > 0 ?
							sortedContainers.Skip(filter.Page * filter.PageSize)
							  .Take(filter.PageSize)
							  .Select(c => c.container)
							: sortedContainers.Select(c => c.container);
					}
					else if (filter != null && filter.First > 0)
					{
						// Without an order field, First only limits the row count; no ordering is
						// applied, so which rows come back is up to the database.
						entity = entity.Take(filter.First);
					}

					using (new TimeMeasure(PsrTraceCategories.Database, "Include DataTags"))
					{
						// DataTags are included on the final query shape, after sorting and
						// paging.
						containers = entity.Include(c => c.DataTags).AsNoTracking().ToList();
					}

					//remove unwanted DataTags
					foreach (var container in containers)
					{
						// The include also brings soft-deleted tags, so they are removed in memory
						// here.
						container.DataTags.RemoveAll(dt => dt.DeletedInOfflineMode);
						container.EntityState = OmContainer.EntityStates.Unchanged;
					}

					if (includedItemWhere != null)
					{
						FillContainerItems(ref containers, includedItemWhere);
					}

					if (fillContainer)
					{
						FillContainer(ref containers);
					}

					return containers;
				}
				catch (Exception ex)
				{
					throw new JalrotorException($"GetContainerList: {ex.Message}", ex);
				}
			}
		}

		private void FillContainer(ref List<OmContainer> containers)
		{
			using (new TimeMeasure(PsrTraceCategories.Database))
			{
				var updatedContainer = new List<OmContainer>();
				var tagRepository = _tagRepository;

				// Looked up once per call by name; if it is missing, IsFavorite is left as loaded.
				var sysTagFavorite = tagRepository.GetSingle(t => t.Name == "SysTagFavorite");

				try
				{
					foreach (var container in containers)
					{
						//Favorites
						if (sysTagFavorite != null)
						{
							var favoriteSet = false;
							// ToList copies the matches so that DataTags can be changed inside the
							// loop. The container is a favorite if any of these tags belongs to
							// the current user, but every favorite tag is removed whatever its
							// owner.
							foreach (var tag in container.DataTags.Where(dt => dt.TagId == sysTagFavorite.Id).ToList())
							{
								if (favoriteSet == false && tag.OrganisationUnitId == _connection.User.Id) favoriteSet = true;
								container.DataTags.Remove(tag);
							}
							container.IsFavorite = favoriteSet;
						}

						//BaseContainer
						container.Info = new OmContainer.OmContainerInfo();
						//Fill also the container infos when container is not the based but a ContainerItem
						if (container.ContainerType == OmContainerBase.OmContainerType.ContainerItem)
						{
							if (container.BaseContainerId != null)
							{
								container.Info.ContainerName = GetContainerName(container);

								var currentContainer = container;
								// updatedContainer caches the base containers found during this
								// call, so items that share one base cost one GetSingle. A missing
								// base is not cached and is looked up again for each item.
								var baseContainer = updatedContainer.FirstOrDefault(c => c.Id == currentContainer.BaseContainerId);
								if (baseContainer == null)
								{
									baseContainer = GetSingle(c => c.Id == currentContainer.BaseContainerId);
									if (baseContainer != null)
									{
										//if no permission to use the Container
										if (baseContainer.Name == OfflineModeSyncResource.ContainerWithNoPermission)
										{
											// The name is changed on the cached instance, so every
											// item sharing this base sees the replacement.
											baseContainer.Name = OfflineModeSyncResource.UnknownForm;
										}
										updatedContainer.Add(baseContainer);
									}
								}
								if (baseContainer != null)
								{
									container.Info.BaseContainerName = baseContainer.Name;
									container.Info.ContainerInfo = GetContainerInfo(container, baseContainer);
									container.Info.ContainerInfoFields = GetContainerInfoFields(container, baseContainer);
								}
							}
						}
					}
				}
				catch (Exception ex)
				{
					throw new JalrotorException("FillContainer: Exception", ex);
				}
			}
		}

		/// <summary>
		/// Loads the items of all given containers in one query and assigns them to their owners.
		/// It also computes ContainerQuality, and for a single container it adds placeholders for
		/// the items that were filtered out.
		/// </summary>
		private void FillContainerItems(ref List<OmContainer> containers, Expression<Func<OmContainerItem, bool>> includedItemWhere)
		{
			using (new TimeMeasure(PsrTraceCategories.Database))
			{
				var containerItemRepository = OmDatabase.GetRepository<OmContainerItem>(_connection);
				try
				{
					var cids = containers.Select(c => c.Id).ToList();
					// Expand inlines the combined predicate so that the LINQ provider can
					// translate the invoked sub-expression.
					var whereExpression = PredicateBuilder.And<OmContainerItem>(x => cids.Contains(x.ContainerId), includedItemWhere).Expand();

					// Sorting by ContainerId and then Position keeps each container's items
					// consecutive and in order, so the loop only searches for a new owner when the
					// id changes.
					var items = containerItemRepository.GetList(whereExpression)
						  .OrderBy(g => g.ContainerId)
						  .ThenBy(g => g.Position).ToList();

					OmContainer container = null;
					foreach (var item in items)
					{
						if (container == null || container.Id != item.ContainerId)
						{
							container = containers.FirstOrDefault(i => i.Id == item.ContainerId);
							// -1 marks "no password item seen yet". For example, password items
							// with quality 3 and then 1 set it to 3 and then to min(3,1)=1. A
							// container that has items but no password item stays at -1.
							if (container != null) container.ContainerQuality = -1;
						}
						//if noPermission we do not have the container
						if (container != null)
						{
							if (container.Items == null) container.Items = new List<OmContainerItem>();
							container.Items.Add(item);

							if (item.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemMemo)
							{
								// Memo text always replaces Value; HTML text replaces it only when
								// the memo is not blank.
								item.Value = item.ValueMemo;
							}
							if (item.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemHtml && !string.IsNullOrWhiteSpace(item.ValueMemo))
							{
								item.Value = item.ValueMemo;
							}
							if (item.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemPassword)
							{
								if (container.ContainerQuality == -1) container.ContainerQuality = item.Quality;
								container.ContainerQuality = Math.Min(container.ContainerQuality, item.Quality);
							}
						}
					}

					//add items from container where user has no permission
					if (cids.Count != 1) return; //we take the items only from single container
					var containerForHiddenFields = containers.FirstOrDefault();
					if (containerForHiddenFields == null) return; // no container with permission

					var returnedItemIds = items.Select(i => i.Id);
					// Items of that container that are not deleted and were not returned by
					// includedItemWhere become text placeholders. They carry only Id, Position and
					// NoPermission and are appended after the real items, not merged by position.
					var noPermissionItems = containerItemRepository.GetList(i => i.ContainerId == containerForHiddenFields.Id && !i.DeletedInOfflineMode && !returnedItemIds.Contains(i.Id)).ToList();
					if (containerForHiddenFields.Items == null) containerForHiddenFields.Items = new List<OmContainerItem>();
					foreach (var noPermissionItem in noPermissionItems)
					{
						containerForHiddenFields.Items.Add(new OmContainerItem(OmContainerItem.OmContainerItemType.ContainerItemText) { Id = noPermissionItem.Id, NoPermission = true, Position = noPermissionItem.Position });
					}
				}
				catch (Exception ex)
				{
					throw new JalrotorException("FillContainerItems: " + ex.Message, ex);
				}
			}
		}

		/// <summary>
		/// Prefers a text item named "Name", then the first text item with a non-null Value;
		/// returns null if there are no items or no match.
		/// </summary>
		private string GetContainerName(OmContainer container)
		{
			if (container == null || container.Items == null) return null;

			//name
			var containerItemAttribute = container.Items.FirstOrDefault(i => i.Name == "Name" && i.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemText);
			if (containerItemAttribute == null)
			{
				//first string
				containerItemAttribute = container.Items.FirstOrDefault(i => i.Value != null && i.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemText);
			}
			return containerItemAttribute?.Value;
		}

		private string GetContainerInfo(OmContainer container, OmContainer baseContainer)
		{
			if (container == null || container.Items == null) return null;

			//found in Container
			if (container.ContainerInfoConfig != null)
			{
				// The config is a template: each non-protected item's {Name} is replaced by its
				// Value, so "{Host} - {User}" with Host=srv1 and User=admin becomes "srv1 -
				// admin". A null Value removes the placeholder, and placeholders without a
				// matching item stay as they are. The container's own template wins over the
				// base's.
				return container.Items.Where(item => item.IsProtected == false).Aggregate(container.ContainerInfoConfig, (current, item) => current.Replace("{" + item.Name + "}", item.Value));
			}

			//found in BaseContainer
			if (baseContainer != null && baseContainer.ContainerInfoConfig != null)
			{
				return container.Items.Where(item => item.IsProtected == false).Aggregate(baseContainer.ContainerInfoConfig, (current, item) => current.Replace("{" + item.Name + "}", item.Value));
			}

			return null;
		}

		/// <summary>
		/// Splits the info config on '|' and turns each part into a field. For example,
		/// "Login|field:User|run:rdp" gives the text "Login", a field built from item User, and an
		/// Rdp entry.
		/// </summary>
		private List<OmContainer.OmContainerInfoField> GetContainerInfoFields(OmContainer container, OmContainer baseContainer)
		{
			if (container == null || container.Items == null) return null;

			var containerInfoFields = new List<OmContainer.OmContainerInfoField>();
			// The container's own config wins; otherwise the base container's is used, and the
			// only caller passes a non-null base.
			var containerInfoConfig = container.ContainerInfoConfig ?? baseContainer.ContainerInfoConfig;
			if (containerInfoConfig == null) return null;
			var parts = containerInfoConfig.Split('|');
			foreach (var part in parts)
			{
				if (part.StartsWith("field:", StringComparison.CurrentCultureIgnoreCase))
				{
					// Takes the text between the first and second colon, so "field:a:b" gives "a".
					// A missing or protected item adds nothing.
					var fieldName = part.Split(':')[1];
					var containerItemAttribute = container.Items.FirstOrDefault(i => i.Name == fieldName && !i.IsProtected);
					if (containerItemAttribute != null)
					{
						var field = new OmContainer.OmContainerInfoField()
						{
							Text = containerItemAttribute.Name,
							Value = containerItemAttribute.Value,
							ContainerId = container.Id
						};

						switch (containerItemAttribute.ContainerItemType)
						{
							case OmContainerItem.OmContainerItemType.ContainerItemHtml:
								// HTML shows its memo when it is not blank, and Text repeats the
								// value.
								if (!string.IsNullOrWhiteSpace(containerItemAttribute.ValueMemo)) field.Value = containerItemAttribute.ValueMemo;
								field.FieldType = OmContainer.OmContainerInfoField.OmContainerInfoFieldType.InfoFieldTypeHtml;
								field.Text = field.Value;
								break;
							case OmContainerItem.OmContainerItemType.ContainerItemEmail:
								field.FieldType = OmContainer.OmContainerInfoField.OmContainerInfoFieldType.InfoFieldTypeEmail;
								// Email values are turned into a mailto link.
								field.Value = "mailto:" + field.Value;
								break;
							case OmContainerItem.OmContainerItemType.ContainerItemUrl:
								field.FieldType = OmContainer.OmContainerInfoField.OmContainerInfoFieldType.InfoFieldTypeUrl;
								break;
							case OmContainerItem.OmContainerItemType.ContainerItemDate:
								field.FieldType = OmContainer.OmContainerInfoField.OmContainerInfoFieldType.InfoFieldTypeDate;
								field.ValueDate = containerItemAttribute.ValueDate;
								break;
							case OmContainerItem.OmContainerItemType.ContainerItemInt:
								field.FieldType = OmContainer.OmContainerInfoField.OmContainerInfoFieldType.InfoFieldTypeText;
								// Int, decimal and bool values are turned into text with ToString.
								field.Value = containerItemAttribute.ValueInt.ToString();
								break;
							case OmContainerItem.OmContainerItemType.ContainerItemDecimal:
								field.FieldType = OmContainer.OmContainerInfoField.OmContainerInfoFieldType.InfoFieldTypeText;
								field.Value = containerItemAttribute.ValueDecimal.ToString();
								break;
							case OmContainerItem.OmContainerItemType.ContainerItemCheck:
								field.FieldType = OmContainer.OmContainerInfoField.OmContainerInfoFieldType.InfoFieldTypeText;
								field.Value = containerItemAttribute.ValueBool.ToString();
								break;
							case OmContainerItem.OmContainerItemType.ContainerItemMemo:
								field.FieldType = OmContainer.OmContainerInfoField.OmContainerInfoFieldType.InfoFieldTypeText;
								field.Value = containerItemAttribute.ValueMemo;
								break;
							case OmContainerItem.OmContainerItemType.ContainerItemCommand:
								field.FieldType = OmContainer.OmContainerInfoField.OmContainerInfoFieldType.InfoFieldTypeCommand;
								field.Text = field.Value;
								break;
							default:
								field.FieldType = OmContainer.OmContainerInfoField.OmContainerInfoFieldType.InfoFieldTypeText;
								break;

						}

						containerInfoFields.Add(field);
					}
				}
				else if (part.StartsWith("run:", StringComparison.CurrentCultureIgnoreCase))
				{
					// Only the prefix counts and case is ignored, so "run:SSHx" still adds an Ssh
					// entry; other run targets add nothing.
					var runPart = part.Split(':')[1];
					if (runPart.StartsWith("rdp", StringComparison.CurrentCultureIgnoreCase)) containerInfoFields.Add(new OmContainer.OmContainerInfoField() { FieldType = OmContainer.OmContainerInfoField.OmContainerInfoFieldType.InfoFieldTypeRdp, ContainerId = container.Id });
					if (runPart.StartsWith("ftp", StringComparison.CurrentCultureIgnoreCase)) containerInfoFields.Add(new OmContainer.OmContainerInfoField() { FieldType = OmContainer.OmContainerInfoField.OmContainerInfoFieldType.InfoFieldTypeFtp, ContainerId = container.Id });
					if (runPart.StartsWith("ssh", StringComparison.CurrentCultureIgnoreCase)) containerInfoFields.Add(new OmContainer.OmContainerInfoField() { FieldType = OmContainer.OmContainerInfoField.OmContainerInfoFieldType.InfoFieldTypeSsh, ContainerId = container.Id });
					if (runPart.StartsWith("sso", StringComparison.CurrentCultureIgnoreCase)) containerInfoFields.Add(new OmContainer.OmContainerInfoField() { FieldType = OmContainer.OmContainerInfoField.OmContainerInfoFieldType.InfoFieldTypeSso, ContainerId = container.Id });
				}
				else
				{
					// just text
					containerInfoFields.Add(new OmContainer.OmContainerInfoField()
					{
						FieldType = OmContainer.OmContainerInfoField.OmContainerInfoFieldType.InfoFieldTypeText,
						Text = part,
						Value = part,
						ContainerId = container.Id
					});

				}
			}
			return containerInfoFields;
		}
	}
}
