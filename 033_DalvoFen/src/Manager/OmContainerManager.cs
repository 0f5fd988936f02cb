/*
 * Manages password, form and document containers and their items for the current connection's
 * user, on top of repositories and helper managers that share that connection. Save paths (add,
 * update, duplicate, delete) run inside a TransactionScope with a fresh offline-mode context;
 * CheckContainer and CheckContainerItem validate first. Memo, URL and secret item values move
 * between Value and ValueMemo on the way in (AddContainer, PrepareContainerItem) and back out
 * (CloneContainer, DuplicateContainer, GetContainerItemWithSecretValue). Reads restrict items to
 * those the user may read through an expression built from data rights, user id and roles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Transactions;
using LinqKit;
using JalrotorExceptionLib;
using AlleRo;
using WelroDex;
using JalriZa;
using JalrotorStringLib;
using PrisaRio;
using ElnoTra;
using ElnoTra.FilterObjects;
using ElnoTra.Repositories;
using PelreTec;
using PelreTec.Structure;
using DalvoFen.DataObjects;
using DalvoFen.FilterObjects;
using AlleLio.Language;

namespace DalvoFen.Manager
{
    internal class OmContainerManager : OmManagerBase
    {
        /// <summary>
        /// Item repository without its own right filtering; checks, clones, deletes and secret
        /// reads use it after rights have been verified separately or inside the query expression.
        /// </summary>
        private readonly IGenericDataRepository<OmContainerItem> _containerItemRepository;

        /// <summary>
        /// Must be the container-specific repository because GetContainerList and GetContainerCount
        /// are only on IContainerRepository; the constructor refuses to build the manager
        /// otherwise.
        /// </summary>
        private readonly IContainerRepository _containerRepository;

        /// <summary>
        /// Item types whose full text is kept in ValueMemo; for these, Value is null or, for URLs,
        /// a truncated copy. This is why they are exempt from the 450-character Value limit in
        /// CheckContainerItem.
        /// </summary>
        private readonly OmContainerItem.OmContainerItemType[] ValueMemoTypes =
        {
            OmContainerItem.OmContainerItemType.ContainerItemMemo, OmContainerItem.OmContainerItemType.ContainerItemUrl
        };

        internal OmContainerManager(OmConnection connection) : base(connection)
        {
            // The cast with "as" yields null rather than throwing when the returned repository
            // lacks the interface; the null check below turns that into a clear error.
            _containerRepository = OmDatabase.GetRepository<OmContainer>(connection) as IContainerRepository;

            if (_containerRepository == null)
            {
                throw new InvalidOperationException(
                    "OmDatabase.GetRepository did not return a IContainerRepository");
            }

            _containerItemRepository = OmDatabase.GetRepository<OmContainerItem>(connection);
        }

        /// <summary>
        /// Builds the item predicate used when loading a container's items: the item needs at least
        /// one data right with the read bit, currently within ValidFrom/ValidTo, granted to
        /// everyone (Guid.Empty), the current user or one of the user's roles. Without a filter
        /// only items not deleted offline pass; with one, the group-right handler adds its own
        /// conditions.
        /// </summary>
        private Expression<Func<OmContainerItem, bool>> GetContainerItemExpression(
            ContainerListFilter filter)
        {
            // Fails before building anything, because the predicate captures
            // CurrentConnection.User.Id.
            if (CurrentConnection.User == null)
            {
                throw new JalrotorExceptionNull("GetContainerExpression: No Current OrganisationUnit.");
            }

            // Starting from a true predicate lets every condition be appended with And; a false
            // seed would make the whole result false.
            Expression<Func<OmContainerItem, bool>> expression = PredicateBuilder.New<OmContainerItem>(true);

            var roleManager = new OmRoleManager(CurrentConnection);

            // Left as a lazy sequence of role ids; it is captured in the expression as
            // roles.Contains and evaluated by the query provider.
            var roles = roleManager.GetCurrendUserRoles().Select(r => r.Id);

            // Example: a right with Rights including RightRead, ValidFrom yesterday, ValidTo null
            // and LegitimateId equal to one of the user's role ids passes; the same right with
            // ValidTo yesterday does not, so the item is left out.
            expression = PredicateBuilder.And(expression,
                c => c.DataRights.Any(r =>
                    (r.Rights & OmRights.RightRead) == OmRights.RightRead &&
                    (r.ValidFrom == null || r.ValidFrom <= DateTime.Now) &&
                    (r.ValidTo == null || r.ValidTo >= DateTime.Now) &&
                    (r.LegitimateId == Guid.Empty || r.LegitimateId == CurrentConnection.User.Id ||
                     roles.Contains(r.LegitimateId))));

            if (filter == null)
            {
                // The deleted-offline condition is added only on the null path; when a filter is
                // given, the group-right handler alone decides the remaining conditions.
                expression = PredicateBuilder.And(expression, c => c.DeletedInOfflineMode == false);
                return expression;
            }

            ListFilterHandler.FillGroupRightExpression(filter, CurrentConnection, ref expression);

            return expression;
        }

        /// <summary>
        /// Throws on the first rule a container breaks: name present and at most 255 characters
        /// (not required for password containers), at least one text item for password and form
        /// containers, unique item names, unique item positions, then per-item field checks.
        /// Item-level errors are gathered into one plausibility exception rather than thrown one by
        /// one.
        /// </summary>
        private void CheckContainer(OmContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // Password containers are exempt because they are named through their title item, as
            // DuplicateContainer shows.
            if (container.ContainerType != OmContainer.OmContainerType.ContainerPassword &&
                (string.IsNullOrWhiteSpace(container.Name)))
            {
                throw new JalrotorExceptionNull("CheckContainer: Empty names are not allowed.");
            }

            if (container.ContainerType != OmContainer.OmContainerType.ContainerPassword &&
                container.Name.Length > 255)
            {
                throw new JalrotorExceptionPlausibility(
                    "CheckContainer: The name must not exceed the maximum length of 255 chars.",
                    JalrotorExceptionCode.Plausibility255Violation)
                {
                    PlausibilityField = "name",
                    PlausibilityObjectType = typeof(OmContainer),
                    PlausibilityType = JalrotorExceptionPlausibilityType.TooLong
                };
            }

            // A text item marked DeletedInOfflineMode does not count, so a form whose only text
            // item was deleted offline is rejected.
            if (container.ContainerType == OmContainer.OmContainerType.ContainerPassword ||
                container.ContainerType == OmContainer.OmContainerType.ContainerFormular
            )
            {
                if (container.Items == null ||
                    !container.Items.Any(
                        i =>
                            i.DeletedInOfflineMode == false &&
                            i.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemText))
                {
                    throw new JalrotorExceptionPlausibility("CheckContainer: Container with no text-item not allowed.",
                        JalrotorExceptionCode.ContainerNoTextItem)
                    {
                        PlausibilityField = "items",
                        PlausibilityObjectType = typeof(OmContainer),
                        PlausibilityType = JalrotorExceptionPlausibilityType.NotAllowed
                    };
                }
            }

            // With no item list the duplicate and field checks cannot run, so the container passes
            // once its name and text-item rules hold.
            if (container.Items == null)
            {
                return;
            }

            // Combines the items already stored for this container with the ones being added in
            // memory, then drops NoPermission items before grouping by name. ToList forces the
            // database query first, so the NoPermission filter and grouping run in memory.
            // Example: stored "Login" and "Password" plus a new "Login" give a "Login" group of
            // two; Skip(1) leaves one item and Any is true.
            if (
                _containerItemRepository.GetList(
                        i => i.ContainerId == container.Id && i.DeletedInOfflineMode == false)
                    .Concat(container.Items.Where(i => i.EntityState == OmContainerItem.EntityStates.Added))
                    .ToList()
                    .Where(i => !i.NoPermission)
                    .GroupBy(i => i.Name)
                    .SelectMany(g => g.Skip(1))
                    .Any())
            {
                throw new JalrotorExceptionPlausibility("CheckContainer: Dublicated Container Item Names not allowed.",
                    JalrotorExceptionCode.ContainerDublicatedItemName)
                {
                    PlausibilityField = "name",
                    PlausibilityObjectType = typeof(OmContainerItem),
                    PlausibilityType = JalrotorExceptionPlausibilityType.Dublicated
                };
            }

            // Position uniqueness is checked only on the in-memory list, ignoring items marked
            // Deleted; unlike the name check, NoPermission items are included here.
            if (container.Items
                .Where(i => i.EntityState != OmContainerItem.EntityStates.Deleted)
                .GroupBy(i => i.Position)
                .SelectMany(g => g.Skip(1))
                .Any())
            {
                throw new JalrotorExceptionPlausibility("CheckContainer: Dublicated Container Item Position not allowed.",
                    JalrotorExceptionCode.ContainerDublicatedItemPosition)
                {
                    PlausibilityField = "position",
                    PlausibilityObjectType = typeof(OmContainerItem),
                    PlausibilityType = JalrotorExceptionPlausibilityType.Dublicated
                };
            }

            // Built with code OK and thrown only if at least one item produced an error; values
            // are validated only for password containers.
            var exception = new JalrotorExceptionPlausibility("CheckContainer: Field Plausibility check PlausibilityFields",
                JalrotorExceptionCode.OK)
            {
                PlausibilityObjectType = typeof(OmContainerItem),
                PlausibilityFields =
                    CheckContainerItems(container, container.ContainerType == OmContainer.OmContainerType.ContainerPassword)
            };

            if (exception.PlausibilityFields.Any())
            {
                throw exception;
            }
        }

        /// <summary>
        /// Collects one error entry per failing item; items marked Deleted are skipped and null
        /// results (passing or NoPermission items) are filtered out, so an empty list means every
        /// item passed.
        /// </summary>
        private List<JalrotorExceptionPlausibilityItem> CheckContainerItems(OmContainer container, bool checkValue)
        {
            return
                container.Items.Where(item => item.EntityState != OmContainerItem.EntityStates.Deleted)
                    .Select(item => CheckContainerItem(item, checkValue))
                    .Where(errorItem => errorItem != null)
                    .ToList();
        }

        /// <summary>
        /// Returns null when the item passes or must not be checked, otherwise a plausibility item
        /// describing the first failure.
        /// </summary>
        private JalrotorExceptionPlausibilityItem CheckContainerItem(OmContainerItem item, bool checkValue)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            // Items the user cannot read are not validated, since their content is not available
            // to this user.
            if (item.NoPermission)
            {
                return null;
            }

            // The 450-character limit applies only to values stored directly in Value; memo and
            // URL types, secrets and OTP items are skipped here. Example: a plain text item with
            // 451 characters returns the error, a URL item with 451 characters continues to the
            // shared validator.
            if (!ValueMemoTypes.Contains(item.ContainerItemType) &&
                !item.IsSecret() && !item.IsOtpItem())
            {
                if (item.Value?.Length > 450)
                {
                    return new JalrotorExceptionPlausibilityItem(
                        "CheckContainerItem: Value too much Chars.", JalrotorExceptionCode.Tmp);
                }
            }

            // The remaining rules (mandatory, length, allowed chars, regex and so on) come from
            // the shared validator, fed with a copy of the item.
            return ContainerItemValidate.CheckContainerItem(ConvertContainerItem(item), checkValue);
        }

        /// <summary>
        /// Copies the fields the shared validator reads into its own item type; the type is
        /// converted by a direct enum cast, so both enums must keep the same numeric values.
        /// </summary>
        private static ValidateContainerItem ConvertContainerItem(OmContainerItem item)
        {
            return new ValidateContainerItem
            {
                AllowedChars = item.AllowedChars,
                ContainerItemType = (ValidateContainerItemType)item.ContainerItemType,
                Description = item.Description,
                Mandatory = item.Mandatory,
                MaxLength = item.MaxLength,
                MinLength = item.MinLength,
                Name = item.Name,
                Position = item.Position,
                Regex = item.Regex,
                Value = item.Value,
                ValueMemo = item.ValueMemo,
                ValueBool = item.ValueBool,
                ValueDate = item.ValueDate,
                ValueDecimal = item.ValueDecimal,
                ValueInt = item.ValueInt
            };
        }

        /// <summary>
        /// Saves a new container with its items, binds it under the given organisation unit and
        /// gives the current user creator rights on the container and each item, all in one
        /// transaction. Returns the reloaded container, filtered by the user's read rights, unless
        /// reloadContainer is false, in which case the passed object itself, with its rewritten
        /// item values and new ids, is returned.
        /// </summary>
        public OmContainer AddContainer(OmContainer container, Guid? parentOrganisationUnitId, bool reloadContainer = true)
        {
            // Read access on the parent unit is verified before the null check of the container;
            // Guid.Empty skips this check.
            if (parentOrganisationUnitId != null && parentOrganisationUnitId != Guid.Empty)
            {
                using (var manager = new OmRightManager(CurrentConnection))
                {
                    manager.VerifyObjectRight(parentOrganisationUnitId.Value, OmRights.RightRead);
                }
            }

            if (container == null)
            {
                throw new JalrotorExceptionNull("AddContainer: container must not be null");
            }

            if (container.Items != null)
            {
                // Items the user could not read are dropped before validation and saving, so they
                // are never written as part of the new container.
                container.Items = container.Items.Where(i => i.NoPermission == false).ToList();
            }

            CheckContainer(container);

            using (var manager = new OmDataManager(CurrentConnection))
            {
                manager.SetDataModeAdded(container, CurrentConnection.User);
            }

            if (container.Items != null)
            {
                foreach (OmContainerItem item in container.Items)
                {
                    // Memo, URL, secret and password-memo items receive their text in Value and
                    // store it in ValueMemo. Secrets and password memos then get a new random GUID
                    // string in Value, memo items get null, and URLs keep a copy passed through
                    // Truncate(450), matching the 450 limit checked for Value.
                    if (ValueMemoTypes.Contains(item.ContainerItemType) || item.IsSecret() || item.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemPasswordMemo)
                    {
                        item.ValueMemo = item.Value;

                        if (item.ContainerItemType != OmContainerItem.OmContainerItemType.ContainerItemUrl)
                        {
                            item.Value = item.IsSecret() || item.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemPasswordMemo
                                ? Guid.NewGuid().ToString()
                                : null;
                        }
                        else
                        {
                            item.Value = item.ValueMemo.Truncate(450);
                        }
                    }

                    // Cleared so that the item is tied to the container only through the save
                    // below, which gets a new id.
                    item.ContainerId = Guid.Empty;

                    // Every item is marked as new, including items copied from another container
                    // by CloneContainer or DuplicateContainer.
                    item.EntityState = OmContainerItem.EntityStates.Added;
                }
            }

            try
            {
                // NOT including repository and transaction into same using-block
                // execptions will occur!
                using (var scope = new TransactionScope())
                {
                    using (OfflineModeDbContext.GetNewContext(CurrentConnection.OdbcConnectionString))
                    {
                        //Fixing EF inconsistency, where the OmContainerItems Ids are overwritten when saving
                        //by the ValueTag's DatTags' Ids
                        var tags = container.DataTags;
                        // The tags are set aside here and handed to the tag manager after the
                        // container is added; the finally block puts them back on the object
                        // whether or not the save succeeds.
                        container.DataTags = null;
                        try
                        {
                            // The base container reference is cleared so only BaseContainerId is
                            // saved, and a new id is assigned so the same object can be saved
                            // again, as DuplicateContainer does with a loaded container.
                            container.BaseContainer = null;
                            container.Id = Guid.NewGuid();
                            container.EntityState = OmEntityWithStringId.EntityStates.Added;
                            _containerRepository.Add(container);

                            // Unlike the right check above, this runs for Guid.Empty as well, only
                            // null skips the binding.
                            if (parentOrganisationUnitId != null)
                            {
                                using (var manager = new OmBindingManager(CurrentConnection))
                                {
                                    manager.AddOrganisationUnitDataBinding(container.Id, container.DataType(),
                                        parentOrganisationUnitId.Value);
                                }
                            }

                            using (var manager = new OmRightManager(CurrentConnection))
                            {
                                // Each item gets its own data right in addition to the
                                // container's, because item reads are filtered by item rights in
                                // GetContainerItemExpression and CloneContainer.
                                manager.AddInternalCurrentConnectionDataRight(container);
                                if (container.Items != null)
                                {
                                    foreach (OmContainerItem item in container.Items)
                                    {
                                        manager.AddInternalCurrentConnectionDataRight(item);
                                    }
                                }
                            }

                            using (var manager = new OmTagManager(CurrentConnection))
                            {
                                manager.InternalCheckDataTags(tags, container);
                            }

                            // Only reached when every step succeeded; any exception leaves the
                            // scope uncompleted, so container, binding, rights and tags are rolled
                            // back together.
                            scope.Complete();
                        }
                        finally
                        {
                            container.DataTags = tags;
                        }
                    }
                }
            }
            catch (JalrotorException)
            {
                // Library exceptions pass through unchanged so callers keep their specific codes,
                // such as plausibility errors from CheckContainer.
                throw;
            }
            catch (System.Data.Entity.Validation.DbEntityValidationException e)
            {
                // Entity validation errors are flattened into one message of "Property=Error"
                // pairs joined by commas.
                throw new Exception("Error while updating the database for items of type OmContainer: " +
                                    string.Join(", ",
                                        e.EntityValidationErrors.Select(ee =>
                                            string.Join(", ",
                                                ee.ValidationErrors.Select(v => v.PropertyName + "=" + v.ErrorMessage)))));
            }
            catch (Exception e)
            {
                // Any other failure is reported to the trace under the container's data name and
                // rethrown as a transaction exception with the original as inner exception.
                PsrTrace.ReportMessage(null, container.DataName(),
                    e,
                    PsrTraceCategories.ClientOfflineMode, EscalationLevels.ErrorMessage);
                throw new JalrotorExceptionTransaction("AddContainer: Transaction Complete Exception", JalrotorExceptionCode.Exception,
                    e);
            }

            if (reloadContainer == false)
            {
                return container;
            }

            // Reloading applies the read filters, so items the user cannot read are left out of
            // the returned object.
            return GetContainer(container.Id);
        }

        /// <summary>
        /// Builds, in memory, a new password container based on an existing container:
        /// BaseContainerId points to the source and each readable item is copied with its settings
        /// and BaseContainerItemId set to the source item id.
        /// </summary>
        public OmContainer CloneContainer(Guid baseContainerId)
        {
            using (var manager = new OmRightManager(CurrentConnection))
            {
                manager.VerifyObjectRight(baseContainerId, OmRights.RightRead);
            }

            try
            {
                var roleManager = new OmRoleManager(CurrentConnection);

                IEnumerable<Guid> roles = roleManager.GetCurrendUserRoles().Select(r => r.Id);

                // Uses the same read-right predicate as GetContainerItemExpression, with
                // DataRights included, so only items the user may read are copied, ordered by
                // Position.
                IOrderedEnumerable<OmContainerItem> items = _containerItemRepository.GetList(i => i.ContainerId == baseContainerId && i.DeletedInOfflineMode == false
                        && i.DataRights.Any(r => (r.Rights & OmRights.RightRead) == OmRights.RightRead &&
                                (r.ValidFrom == null || r.ValidFrom <= DateTime.Now) &&
                                (r.ValidTo == null || r.ValidTo >= DateTime.Now) &&
                                (r.LegitimateId == Guid.Empty || r.LegitimateId == CurrentConnection.User.Id ||
                                 roles.Contains(r.LegitimateId))),
                        i => i.DataRights)
                    .OrderBy(i => i.Position);

                // if GetList couldnt load the items, there might be no rigths, then throw exception
                if (!items.Any())
                {
                    // A base container without any stored items also ends here, because an empty
                    // result cannot be told apart from missing rights.
                    throw new JalrotorExceptionRight("CloneContainer: On Items no rights",
                        JalrotorExceptionCode.RightOnItemsMissing);
                }

                // The clone is always a password container, whatever the type of the base
                // container.
                OmContainer newCont = InitContainer(OmContainer.OmContainerType.ContainerPassword);

                newCont.BaseContainerId = baseContainerId;

                newCont.Items = new List<OmContainerItem>();

                foreach (OmContainerItem item in items)
                {
                    OmContainerItem newItem = InitContainerItem(item.ContainerItemType);

                    newItem.Name = item.Name;
                    newItem.Description = item.Description;
                    newItem.Value = item.Value;
                    newItem.ValueMemo = item.ValueMemo;
                    newItem.ValueDate = item.ValueDate;
                    newItem.ValueBool = item.ValueBool;
                    newItem.ValueInt = item.ValueInt;
                    newItem.ValueDecimal = item.ValueDecimal;
                    newItem.Position = item.Position;
                    newItem.BaseContainerItemId = item.Id;
                    newItem.AllowOnlyGeneratedPasswords = item.AllowOnlyGeneratedPasswords;
                    newItem.SecretValueRequiredReason = item.SecretValueRequiredReason;
                    newItem.AllowedChars = item.AllowedChars;
                    newItem.Mandatory = item.Mandatory;
                    newItem.MaxLength = item.MaxLength;
                    newItem.MinLength = item.MinLength;
                    newItem.Regex = item.Regex;
                    newItem.PolicyId = item.PolicyId;
                    newItem.Policy = item.Policy;
                    newItem.CheckPolicy = item.CheckPolicy;

                    if (item.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemList)
                    {
                        // The list entries are copied into a new list so the clone does not share
                        // the source's list object; a null list stays null.
                        newItem.ListItems = item.ListItems == null ? null : new List<string>(item.ListItems);
                    }
                    else if (ValueMemoTypes.Contains(item.ContainerItemType) || item.IsSecret())
                    {
                        // Memo, General and secret items put their full ValueMemo text back into
                        // Value, which is what AddContainer expects as input.
                        newItem.Value = item.ValueMemo;
                    }

                    newCont.Items.Add(newItem);
                }

                return newCont;
            }
            catch (JalrotorException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Unexpected errors are wrapped as a library exception, while library exceptions
                // such as the right error above pass through unchanged.
                throw new JalrotorException("CloneContainer: Exception", e);
            }
        }

        /// <summary>
        /// Deletes the container and all its stored items in one transaction, including items
        /// already marked deleted offline. On failure, the relations cleared before the transaction
        /// are restored on the passed object; on success they stay null.
        /// </summary>
        public void DeleteContainer(OmContainer container)
        {
            if (container == null)
            {
                throw new JalrotorExceptionNull("DeleteContainer: no Container");
            }

            // backup some relations

            OmContainer baseCont = container.BaseContainer;
            // Held in locals so the catch blocks can put them back if deleting fails.
            List<OmDataRight> rights = container.DataRights;
            List<OmDataBinding> rel = container.ParentDataBindings;

            // prevent ef to update references
            container.BaseContainer = null;
            container.DataRights = null;
            container.ParentDataBindings = null;

            using (var manager = new OmDataManager(CurrentConnection))
            {
                try
                {
                    using (var scope = new TransactionScope())
                    {
                        using (OfflineModeDbContext dbContext =
                            OfflineModeDbContext.GetNewContext(CurrentConnection.OdbcConnectionString))
                        {
                            // Items are read from the repository rather than from container.Items,
                            // so stored items missing from the in-memory list are deleted too.
                            List<OmContainerItem> items =
                                _containerItemRepository.GetList(i => i.ContainerId == container.Id);

                            foreach (OmContainerItem item in items)
                            {
                                manager.DeleteData(item);
                            }

                            // Matches by id and removes the deleted items from the in-memory list;
                            // a null list gives index -1 and is left alone.
                            foreach (OmContainerItem item in items)
                            {
                                int index = container.Items?.FindIndex(i => i.Id == item.Id) ?? -1;

                                if (index >= 0)
                                {
                                    // ReSharper disable once PossibleNullReferenceException
                                    container.Items.RemoveAt(index);
                                }
                            }

                            // The container is deleted only after all its items.
                            manager.DeleteData(container);
                            scope.Complete();
                        }
                    }
                }
                catch (JalrotorException)
                {
                    container.BaseContainer = baseCont;
                    container.DataRights = rights;
                    container.ParentDataBindings = rel;
                    throw;
                }
                catch (Exception)
                {
                    container.BaseContainer = baseCont;
                    container.DataRights = rights;
                    container.ParentDataBindings = rel;
                    // The original exception is not attached; callers see only the transaction
                    // exception.
                    throw new JalrotorExceptionTransaction("DeleteContainer: Transaction Complete Exception", JalrotorExceptionCode.Exception);
                }
            }
        }

        /// <summary>
        /// Copies an existing container, with its items, bindings, rights and tags, under a new id
        /// and returns the reloaded copy. The loaded container object is changed in place into the
        /// new one and saved through AddContainer, all within one transaction.
        /// </summary>
        public OmContainer DuplicateContainer(Guid containerId, string containerName)
        {
            if (containerId == Guid.Empty)
            {
                throw new JalrotorExceptionNull("DuplicateContainer: Empty Container ID");
            }

            // Spans the AddContainer call and the right and tag copies below, so a failure in any
            // of them leaves nothing behind.
            using (var scope = new TransactionScope())
            {
                using (var context = OfflineModeDbContext.GetNewContext(CurrentConnection.OdbcConnectionString))
                {
                    using (var manager = new OmRightManager(CurrentConnection))
                    {
                        manager.VerifyObjectRight(containerId, OmRights.RightRead);
                    }

                    // Loaded with the current user's read filters, so only items the user can read
                    // are copied.
                    OmContainer original = GetContainer(containerId);

                    if (string.IsNullOrEmpty(containerName))
                    {
                        // A missing name throws for the three known types; any other container
                        // type returns null without saving anything.
                        switch (original.ContainerType)
                        {
                            case OmContainer.OmContainerType.ContainerDocument:
                                throw new JalrotorExceptionPlausibility("Document Name is empty", JalrotorExceptionCode.DocumentNameEmpty);
                            case OmContainer.OmContainerType.ContainerFormular:
                                throw new JalrotorExceptionPlausibility("Formular Name is Empty", JalrotorExceptionCode.FormularNameEmpty);
                            case OmContainer.OmContainerType.ContainerPassword:
                                throw new JalrotorExceptionPlausibility("Password Name is Empty", JalrotorExceptionCode.PasswordNameEmpty);
                        }

                        return null;
                    }

                    List<OmDataTag> tags = original.DataTags;

                    // The new id, timestamp, changing user and Added state turn the loaded object
                    // into a new entity; AddContainer assigns yet another id when saving.
                    original.Id = Guid.NewGuid();
                    original.TimeStamp = DateTime.Now;
                    original.ChangedOrganisationUnitId = CurrentConnection.User.Id;
                    original.EntityState = OmContainer.EntityStates.Added;

                    // Tags are held in the local and added to the copy by id after saving.
                    original.DataTags = null;

                    if (original.ContainerType != OmContainer.OmContainerType.ContainerPassword)
                    {
                        // Names over 50 characters are rejected for documents and forms; other
                        // non-password types take the name at any length here.
                        if (containerName.Length > 50)
                        {
                            switch (original.ContainerType)
                            {
                                case OmContainer.OmContainerType.ContainerDocument:
                                    throw new JalrotorExceptionPlausibility("Document Name is too long", JalrotorExceptionCode.DocumentNameTooLong);
                                case OmContainer.OmContainerType.ContainerFormular:
                                    throw new JalrotorExceptionPlausibility("Formular Name is too long", JalrotorExceptionCode.FormularNameTooLong);
                            }
                        }

                        original.Name = containerName;
                    }

                    // The title item is the one named exactly "Name", otherwise the first text
                    // item by Position; for password containers its value receives the new name.
                    OmContainerItem titleItem = original.Items.FirstOrDefault(i => i.Name == "Name");

                    Guid? titleItemId = titleItem?.Id ?? (original.Items.OrderBy(i => i.Position)
                                                              .FirstOrDefault(i => i.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemText)?.Id);

                    // Old item ids, collected in the order of original.Items, later paired by
                    // index with the new items to copy rights.
                    var itemIds = new List<Guid>();

                    foreach (OmContainerItem item in original.Items)
                    {
                        itemIds.Add(item.Id);

                        // Secret values are read through GetContainerItemWithSecretValue, which
                        // verifies the read right and records a GetSecret event; AddContainer then
                        // stores the plain value again as a new secret.
                        if (item.IsSecret())
                        {
                            //for History Entry (set to changed) without reason
                            item.Value = GetContainerItemWithSecretValue(item.Id, "DuplicateContainer")?.Value;
                        }
                        else if (ValueMemoTypes.Contains(item.ContainerItemType))
                        {
                            // Moves the full text back into Value because AddContainer reads the
                            // input from Value for these types.
                            item.Value = item.ValueMemo;
                        }

                        item.Id = Guid.NewGuid();
                        item.TimeStamp = DateTime.Now;
                        item.ChangedOrganisationUnitId = CurrentConnection.User.Id;
                        item.EntityState = OmContainerItem.EntityStates.Added;

                        // itemIds.Last() is this item's old id, added just above, so the
                        // comparison detects whether the current item is the title item although
                        // its Id was already replaced.
                        if (titleItemId != null && original.ContainerType == OmContainer.OmContainerType.ContainerPassword &&
                            itemIds.Last().Equals(titleItemId))
                        {
                            item.Value = containerName;
                        }
                    }

                    Guid? organisationUnit = null;

                    using (var manager = new OmBindingManager(CurrentConnection))
                    {
                        // Only the first binding is used as the parent; with no binding the copy
                        // is added without one.
                        OmDataBinding organisationUnitBinding = manager.GetDataBindingByData(containerId).FirstOrDefault();

                        if (organisationUnitBinding != null)
                        {
                            organisationUnit = organisationUnitBinding.ParentDataId;
                        }
                    }

                    OmContainer newContainer = AddContainer(original, organisationUnit);
                    // Saves the context opened here after AddContainer has stored the copy and
                    // before rights are copied onto it.
                    context.SaveChanges();

                    using (var manager = new OmRightManager(CurrentConnection))
                    {
                        // Legitimate rights are copied from the old container to the new one;
                        // items follow below.
                        manager.CopyLegitimateDataRights(containerId, newContainer.Id, true);

                        // Pairs itemIds[i] with newContainer.Items[i] by list index, so the
                        // reloaded item list must keep the count and order of original.Items;
                        // items the reload leaves out would shift this pairing.
                        for (int i = 0; i < newContainer.Items.Count; i++)
                        {
                            manager.CopyLegitimateDataRights(itemIds[i], newContainer.Items[i].Id, true);

                            //Creator Rights aren't in TDB_DataRightLegitimates.

                            IEnumerable<OmDataRight> creatorRights = manager.GetInternalLegitimateDataRights(itemIds[i]);

                            if (creatorRights != null)
                            {
                                foreach (OmDataRight creatorRight in creatorRights)
                                {
                                    // Creator rights are carried over per legitimate id by copying
                                    // the internal right key from the old item to the new item.
                                    manager.CopyInternalRightKey(itemIds[i], newContainer.Items[i].Id,
                                        creatorRight.LegitimateId);
                                }
                            }
                        }
                    }

                    if (tags != null)
                    {
                        foreach (OmDataTag tag in tags)
                        {
                            // One tag manager per tag; each tag is attached to the new container
                            // by its TagId.
                            using (var manager = new OmTagManager(CurrentConnection))
                            {
                                manager.AddDataTag(tag.TagId, newContainer.Id);
                            }
                        }
                    }

                    // Read before Complete so the returned object reflects the copied rights and
                    // tags within the same transaction.
                    OmContainer result = GetContainer(newContainer.Id);

                    scope.Complete();

                    return result;
                }
            }
        }

        /// <summary>
        /// Returns null when no container has this id; otherwise reloads it through the filtered
        /// container list so items and data follow the user's rights. For password containers with
        /// a base container, the base is attached through a read-right-checking repository.
        /// </summary>
        public OmContainer GetContainer(Guid id)
        {
            // This first lookup only confirms the container exists and reads its type; the
            // filtered query below provides the actual result.
            OmContainer container = _containerRepository.GetSingle(c => c.Id == id);

            if (container == null)
            {
                return null;
            }

            // The filter narrows the list query to this one container id and its type.
            var filter = new ContainerListFilter();

            using (var manager = new OmDataManager(CurrentConnection))
            {
                filter.DataId = id;
                filter.ContainerType = container.ContainerType;

                // Document containers get no item predicate; for other types items are limited by
                // GetContainerItemExpression. If the user may not read the container, the list is
                // empty and null is returned.
                List<OmContainer> containers = _containerRepository.GetContainerList(
                    manager.GetListExpression<OmContainer>(filter).Expand(), filter,
                    container.ContainerType == OmContainer.OmContainerType.ContainerDocument ? null : GetContainerItemExpression(filter).Expand(),
                    true);

                container = containers.FirstOrDefault();
            }

            if (container == null || container.ContainerType != OmContainer.OmContainerType.ContainerPassword ||
                container.BaseContainerId == null)
            {
                return container;
            }
            
            // Read-right-checked repository, so a base container the user may not read is not
            // attached.
            var containerRepository = new OmDataRightCheckRepository<OmContainer>(CurrentConnection, OmRights.RightRead);

            container.BaseContainer =
                containerRepository.GetSingle(c => c.Id == container.BaseContainerId);

            // A base container carrying the no-permission placeholder name is shown under the
            // "unknown form" resource text instead.
            if (container?.BaseContainer != null && container.BaseContainer.Name ==
                OfflineModeSyncResource.ContainerWithNoPermission)
            {
                container.BaseContainer.Name = OfflineModeSyncResource.UnknownForm;
            }
            return container;
        }

        /// <summary>
        /// Builds one browser single-sign-on entry per container the user may read that has at
        /// least one URL item: its URLs, a display name, a login value and three flags.
        /// </summary>
        public List<ContainerBrowserSsoData> GetContainerBrowserSsoList()
        {
            var list = new List<ContainerBrowserSsoData>();

            var containerItemRepository = new OmDataRightCheckRepository<OmContainerItem>(CurrentConnection, OmRights.RightRead);

            // Items are filtered in the repository to those not deleted offline, then secrets and
            // empty values are dropped. A URL counts when its ValueMemo is filled, since its full
            // text lives there. The ordering by container and position is materialised with ToList
            // before grouping, so each group keeps its items in Position order.
            foreach (
                IGrouping<Guid, OmContainerItem> grouping in
                containerItemRepository.GetList(i => i.DeletedInOfflineMode == false)
                    .Where(
                        // no secrets
                        i => i.IsSecret() == false &&
                             // not null or empty values
                             (!string.IsNullOrWhiteSpace(i.Value) || (i.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemUrl && !string.IsNullOrWhiteSpace(i.ValueMemo))))
                    .OrderBy(i => i.ContainerId)
                    .ThenBy(i => i.Position)
                    .ToList()
                    .GroupBy(i => i.ContainerId))
            {
                List<string> urls = (grouping.Where(ci => ci.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemUrl)
                    .Select(i => i.ValueMemo)).ToList();

                // Containers without a URL item produce no entry.
                if (urls.Count >= 1)
                {
                    // Name lookup ignores case through ToLower; without an item named "name", the
                    // first text item by Position is used.
                    OmContainerItem itemName = grouping.FirstOrDefault(ci => ci.Name.ToLower() == "name") ?? grouping.FirstOrDefault(ci => ci.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemText);

                    // The login shown is the Value of the first password-type item that passed the
                    // secret filter above.
                    OmContainerItem itemPassword = grouping.FirstOrDefault(ci => ci.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemPassword) ?? grouping.FirstOrDefault(ci => ci.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemPassword);
                    
                    bool autoFill;
                    bool autoSubmit;
                    bool subdomainMatching;

                    // Options are read once for each container that has URLs.
                    using (var om = new OmOptionManager(CurrentConnection))
                    {
                        bool? autoFillDef = (om.InternalGetOption("SsoAutofill", CurrentConnection.User) as OmOptionBoolean)?.ValueBoolean;
                        bool? autoSubmitDef = (om.InternalGetOption("SsoAutosubmit", CurrentConnection.User) as OmOptionBoolean)?.ValueBoolean;
                        bool? subdomainMatchingDef = (om.InternalGetOption("SsoSubdomainMatching", CurrentConnection.User) as OmOptionBoolean)?.ValueBoolean;
                        // An item of check type named autofill, autosubmit or subdomainmatching in
                        // the container wins over the user option, which wins over the fixed
                        // default. Example: no autosubmit item and no option set gives false;
                        // subdomain matching in the same case defaults to true.
                        autoFill = grouping.FirstOrDefault(ci => ci.Name.ToLower() == "autofill" && ci.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemCheck)?.ValueBool ?? autoFillDef ?? false;
                        autoSubmit = grouping.FirstOrDefault(ci => ci.Name.ToLower() == "autosubmit" && ci.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemCheck)?.ValueBool ?? autoSubmitDef ?? false;
                        subdomainMatching = grouping.FirstOrDefault(ci => ci.Name.ToLower() == "subdomainmatching" && ci.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemCheck)?.ValueBool ?? subdomainMatchingDef ?? true;
                    }

                    string containerName = itemName?.Value;
                    string itemLogin = itemPassword?.Value;

                    list.Add(new ContainerBrowserSsoData
                    {
                        ContainerId = grouping.Key, Urls = urls, ContainerName = containerName, ContainerUserName = itemLogin, Autofill = autoFill, Autosubmit = autoSubmit, MatchSubdomain = subdomainMatching
                    });
                }
            }

            return list;
        }

        /// <summary>
        /// Returns the item with its secret in Value, after verifying read access and recording a
        /// GetSecret event with the reason. Items flagged to require a reason throw when the reason
        /// is empty or whitespace. Returns null if the item does not exist.
        /// </summary>
        public OmContainerItem GetContainerItemWithSecretValue(Guid itemId, string reason = "")
        {
            using (var manager = new OmRightManager(CurrentConnection))
            {
                manager.VerifyObjectRight(itemId, OmRights.RightRead);
            }

            OmContainerItem container = _containerItemRepository.GetSingle(i => i.Id == itemId);

            if (container == null)
            {
                return null;
            }

            if (container.SecretValueRequiredReason && string.IsNullOrWhiteSpace(reason))
            {
                throw new JalrotorExceptionPlausibility("GetContainerItemWithSecretValue: No Reason",
                    JalrotorExceptionCode.NoReasonForSecret);
            }

            // The event is recorded before the value is exposed, so every successful secret read
            // leaves an entry.
            using (var manager = new OmEventManager(CurrentConnection))
            {
                manager.AddEvent(OmSavedEvent.EventTypes.GetSecret, container, reason);
            }

            // The stored Value of a secret is a random placeholder; the real value is in ValueMemo
            // and is copied over on the returned object only.
            container.Value = container.ValueMemo;
            return container;
        }

        /// <summary>
        /// Saves the filter as the user's last filter for the container type when asked to, then
        /// returns the matching containers with their readable items.
        /// </summary>
        public List<OmContainer> GetContainerList(OmContainer.OmContainerType containerType,
            ContainerListFilter filter)
        {
            using (new TimeMeasure(PsrTraceCategories.ClientOfflineMode, "Save Filter"))
            {
                // Only filters that have groups and ask to be saved are stored; an empty filter
                // never replaces the saved one.
                if (filter.FilterGroups != null && filter.FilterGroups.Any() && filter.SaveFilter)
                {
                    using (var manager = new OmOptionManager(CurrentConnection))
                    {
                        switch (containerType)
                        {
                            case OmContainer.OmContainerType.ContainerPassword:
                                manager.InternalUpdateLastFilterAsync(FilterOptionName.PasswordFilter, filter,
                                    CurrentConnection.User.Id);
                                break;
                            case OmContainer.OmContainerType.ContainerFormular:
                                manager.InternalUpdateLastFilterAsync(FilterOptionName.FormularFilter, filter,
                                    CurrentConnection.User.Id);
                                break;
                            case OmContainer.OmContainerType.ContainerDocument:
                                manager.InternalUpdateLastFilterAsync(FilterOptionName.DocumentFilter, filter,
                                    CurrentConnection.User.Id);
                                break;
                        }
                    }
                }
            }

            var dataManager = new OmDataManager(CurrentConnection);

            // The caller's filter object is changed so the list expression and repository see the
            // requested type.
            filter.ContainerType = containerType;

            // Documents get no item predicate, as in GetContainer; other types load only items
            // passing GetContainerItemExpression.
            return _containerRepository.GetContainerList(dataManager.GetListExpression<OmContainer>(filter).Expand(), filter,
                containerType == OmContainer.OmContainerType.ContainerDocument ? null : GetContainerItemExpression(filter).Expand(),
                true);
        }

        public int GetContainerCount(OmContainer.OmContainerType containerType, ContainerListFilter filter)
        {
            filter.ContainerType = containerType;
            using (var manager = new OmDataManager(CurrentConnection))
            {
                // Counts with the container expression only; no item predicate is involved.
                return _containerRepository.GetContainerCount(manager.GetListExpression<OmContainer>(filter).Expand());
            }
        }

        /// <summary>
        /// The items the user may read of the containers the filter finds.
        /// </summary>
        public List<OmContainerItem> GetContainerItems(OmContainer.OmContainerType containerType, ContainerListFilter filter)
        {
            return GetContainerList(containerType, filter).Where(c => c.Items != null).SelectMany(c => c.Items).ToList();
        }

        /// <summary>
        /// The list filter the user saved last for the container type, or a new one when there is
        /// none or the default filter is asked for.
        /// </summary>
        public ContainerListFilter GetContainerListFilter(OmContainer.OmContainerType containerType, bool defaultFilter)
        {
            ContainerListFilter filter = null;
            if (!defaultFilter)
            {
                using (var manager = new OmOptionManager(CurrentConnection))
                {
                    // Types other than password and form fall back to the document filter option
                    // name.
                    FilterOptionName name = containerType == OmContainer.OmContainerType.ContainerPassword ? FilterOptionName.PasswordFilter
                        : containerType == OmContainer.OmContainerType.ContainerFormular ? FilterOptionName.FormularFilter : FilterOptionName.DocumentFilter;
                    filter = manager.InternalGetLastFilter<ContainerListFilter>(name, CurrentConnection.User);
                }
            }

            return filter ?? new ContainerListFilter { ContainerType = containerType };
        }

        /// <summary>
        /// The stored content of a document container; an empty stream when it has none.
        /// </summary>
        public System.IO.Stream GetContainerFile(Guid containerId)
        {
            using (var manager = new OmRightManager(CurrentConnection))
            {
                manager.VerifyObjectRight(containerId, OmRights.RightRead);
            }

            // The document data is loaded with the container so its bytes are available; a missing
            // container or missing data yields an empty stream.
            OmContainer container = _containerRepository.GetSingle(c => c.Id == containerId, c => c.DocumentData);
            return new System.IO.MemoryStream(container?.DocumentData?.Data ?? new byte[0]);
        }

        /// <summary>
        /// Stores the file fileHandle names as the content of the document container.
        /// </summary>
        public void UpdateContainerFileHandle(OmContainer container, string fileHandle)
        {
            // Write access is required because the container's document is replaced.
            using (var manager = new OmRightManager(CurrentConnection))
            {
                manager.VerifyObjectRight(container.Id, OmRights.RightWrite);
            }

            // The whole file is read into memory and stored as a new document data record before
            // the container points to it.
            var data = new OmDocumentData { Data = System.IO.File.ReadAllBytes(fileHandle) };
            OmDatabase.GetRepository<OmDocumentData>(CurrentConnection).Add(data);

            OmContainer stored = _containerRepository.GetSingle(c => c.Id == container.Id);
            // Both the stored entity and the passed container get the new data id and size, so the
            // caller's object matches what is saved; size is the byte count.
            stored.DocumentDataId = container.DocumentDataId = data.Id;
            stored.DocumentSize = container.DocumentSize = data.Data.Length;
            stored.EntityState = OmEntityWithStringId.EntityStates.Modified;
            _containerRepository.Update(stored);
        }

        /// <summary>
        /// Creates a new container object registered by the data manager for the current user, then
        /// sets its type; nothing else is filled in.
        /// </summary>
        public OmContainer InitContainer(OmContainer.OmContainerType containerType)
        {
            try
            {
                OmContainer container;

                using (var manager = new OmDataManager(CurrentConnection))
                {
                    container = new OmContainer();

                    manager.AddData(container, CurrentConnection.User.Id);
                }

                container.ContainerType = containerType;

                return container;
            }
            catch (JalrotorException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new JalrotorException("InitContainer: Exception", e);
            }
        }

        /// <summary>
        /// Creates an item of the given type and registers it for the current user the same way
        /// InitContainer does.
        /// </summary>
        public OmContainerItem InitContainerItem(OmContainerItem.OmContainerItemType containerItemType)
        {
            var item = new OmContainerItem(containerItemType);

            using (var manager = new OmDataManager(CurrentConnection))
            {
                manager.AddData(item, CurrentConnection.User.Id);
            }

            return item;
        }

        /// <summary>
        /// Brings the stored container in line with the passed one: stored items missing from the
        /// new list are deleted, known readable items updated, unknown readable items added, then
        /// the container itself updated. Throws when nothing changed; returns the reloaded
        /// container otherwise.
        /// </summary>
        public OmContainer UpdateContainer(OmContainer container, bool checkRight = true)
        {
            OmContainer currentContainer =
                _containerRepository.GetSingle(c => c.Id == container.Id, c => c.Items);

            if (currentContainer == null)
            {
                throw new JalrotorExceptionPlausibility(
                    "UpdateContainer: Container not found", JalrotorExceptionCode.Plausibility02);
            }

            // items to be inserted, that have read permissions
            IEnumerable<OmContainerItem> updItems = container.Items
                .Where(i => i.NoPermission == false &&
                            currentContainer.Items.All(c => c.Id != i.Id));

            // items to be updated, that have read permissions
            IEnumerable<OmContainerItem> insItems = container.Items
                .Where(i => i.NoPermission == false &&
                            currentContainer.Items.Any(c => c.Id == i.Id));

            // items to be deleted (all further selective deletes happen in the clients)
            IEnumerable<OmContainerItem> delItems = currentContainer.Items.Where(c =>
                c.DeletedInOfflineMode == false &&
                container.Items.All(i => i.Id != c.Id));

            using (var dm = new OmDataManager(CurrentConnection))
            {
                using (var scope = new TransactionScope())
                {
                    using (OfflineModeDbContext dataContext = OfflineModeDbContext.GetNewContext(CurrentConnection.OdbcConnectionString))
                    {
                        bool updated = false;

                        // Deletes run before CheckContainer, so the duplicate-name check no longer
                        // sees the removed items in the repository.
                        foreach (OmContainerItem item in delItems)
                        {
                            updated |= dm.DeleteData(item);
                        }

                        CheckContainer(container);

                        foreach (OmContainerItem item in insItems)
                        {
                            // Existing items go through the update path of PrepareContainerItem,
                            // which can keep a stored secret unchanged.
                            PrepareContainerItem(dm, item, true);

                            updated |= dm.UpdateData(item, checkRight);
                        }

                        foreach (OmContainerItem item in updItems)
                        {
                            // New items always get fresh secret handling, then are tied to this
                            // container, stamped and stored with a creator right for the current
                            // user.
                            PrepareContainerItem(dm, item, false);

                            item.ContainerId = container.Id;
                            item.TimeStamp = DateTime.Now;
                            item.ChangedOrganisationUnitId = CurrentConnection.User.Id;

                            _containerItemRepository.Add(item);

                            using (var manager = new OmRightManager(CurrentConnection))
                            {
                                manager.AddInternalCurrentConnectionDataRight(item);
                            }

                            updated = true;
                        }

                        // Cleared so the container update below does not carry the item list;
                        // items were already written individually.
                        container.Items = null;

                        // A changed item alone bumps the container's timestamp, so item edits mark
                        // the container as changed too.
                        if (updated)
                        {
                            container.TimeStamp = DateTime.Now;
                        }

                        updated |= dm.UpdateData(container, checkRight);

                        scope.Complete();

                        // Thrown when no item was deleted, updated or added and the container
                        // itself reported no change.
                        if (updated == false)
                        {
                            throw new JalrotorException(
                                "UpdateContainer: No changes to the container. Update not possible",
                                JalrotorExceptionCode.NoChange);
                        }
                    }
                }
            }

            // The returned container is loaded again with read filters, not the passed object
            // whose Items is now null.
            return GetContainer(container.Id);
        }

        /// <summary>
        /// Moves input values into their storage form before saving. Memo and URL text goes to
        /// ValueMemo, with Value null or, for URLs, a truncated copy. Secrets and password memos
        /// store the real value in ValueMemo and a random GUID string in Value; when updating, an
        /// unchanged or missing value keeps the stored pair.
        /// </summary>
        private void PrepareContainerItem(OmDataManager dm, OmContainerItem item, bool updateItem)
        {
            if (item.ContainerItemType != OmContainerItem.OmContainerItemType.ContainerItemList &&
                ValueMemoTypes.Contains(item.ContainerItemType))
            {
                item.ValueMemo = item.Value;
                item.Value = item.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemUrl ? item.ValueMemo.Truncate(450) : null;
            }

            if (item.IsSecret() || item.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemPasswordMemo)
            {
                if (updateItem)
                {
                    // The stored item is needed to tell whether the client sent a new secret or
                    // returned the placeholder it received.
                    var securedContainerItem = dm.GetData<OmContainerItem>(item.Id);

                    // Example: the client got Value "G" (a placeholder GUID) and sends "G" back,
                    // or sends null: the stored ValueMemo and "G" are kept. Any other value counts
                    // as a new secret and gets a new placeholder.
                    if (securedContainerItem != null && (item.Value == null || item.Value == securedContainerItem.Value))
                    {
                        // restore/keep old value
                        item.ValueMemo = securedContainerItem.ValueMemo;
                        item.Value = securedContainerItem.Value;
                    }
                    else
                    {
                        item.ValueMemo = item.Value;
                        item.Value = Guid.NewGuid().ToString();
                    }
                }
                else
                {
                    // New items have nothing stored to compare with, so the given value always
                    // becomes the secret.
                    item.ValueMemo = item.Value;
                    item.Value = Guid.NewGuid().ToString();
                }
            }
        }
    }
}
