/*
 * Stores and resolves typed option entities through a repository bound to one connection. Each
 * value is held either for one data entity (its DataId) or globally (DataId null). Reads go
 * through InternalGetOption, which tries the entity's own row first. It then merges the rows of
 * the current user's roles or takes the first hit along an organisation path, and finally falls
 * back to the global row. Writes go through InternalUpdateOption, which creates or updates one
 * exact name/DataId row, while UpdateOption, DeleteOption and DeleteDataOptions run right and
 * group security checks first. Collections, stored filters and arbitrary objects are kept as JSON
 * in string options, and each collection's member names are kept as a JSON list option on the
 * current user.
 */
using System;
using System.Collections.Generic; // Für List
using System.Linq;
using System.Threading.Tasks; // Für Task.Run
using JalrotorExceptionLib;
using WelroDex; // Für FilterOptionName, OptionListDefaults
using PrisaRio; // Für PsrTrace, TimeMeasure
using ElnoTra; // Für OmDatabase, IGenericDataRepository
using ElnoTra.FilterObjects; // Für ListFilter

namespace DalvoFen.Manager
{
    /// <summary>
    /// Manager-Klasse zur Verwaltung von Optionen in Online- und Offline-Modus.
    /// </summary>
    internal class OmOptionManager : OmManagerBase
    {
        /// <summary>
        /// Repository for all option rows of this connection; every lookup, add, update and remove
        /// in this class goes through it.
        /// </summary>
        private readonly IGenericDataRepository<PelreTec.Structure.OmOption> _optionRepository;

        internal OmOptionManager(OmConnection connection)
            : base(connection) // Ruft Basiskonstruktor auf
        {
            // The repository is fetched once per manager, so all calls on this instance share the
            // connection passed here.
            _optionRepository = OmDatabase.GetRepository<PelreTec.Structure.OmOption>(connection);
        }

        /// <summary>
        /// Vergleicht und aktualisiert die Werte zweier Optionen.
        /// </summary>
        private void CompareOption(ref PelreTec.Structure.OmOption option, PelreTec.Structure.OmOption compareOption)
        {
            // A missing side leaves the accumulated option untouched, so callers can pass a role
            // that has no row for this name.
            if (option == null || compareOption == null) return;

            // Wenn beide Optionen boolsche Werte sind
            if (option is PelreTec.Structure.OmOptionBoolean optionBool && compareOption is PelreTec.Structure.OmOptionBoolean compareOptionBool)
            {
                // Holds the value before merging: booleans are combined with OR, so one true among
                // the merged options makes the result true.
                bool changed = optionBool.ValueBoolean;
                optionBool.ValueBoolean |= compareOptionBool.ValueBoolean;
                if (changed != optionBool.ValueBoolean) // Ändert sich Wert?
                {
                    // The DataId follows the option that flipped the value. Example: false from
                    // role A merged with true from role B gives true with B's DataId; true merged
                    // with anything keeps its own DataId.
                    optionBool.DataId = compareOption.DataId;
                }
                return;
            }

            // Spezieller Fall: Gruppensicherheit, die höchste Berechtigung gewinnt
            if (option.Name == "UserRightOptionGroupSecurity" && compareOption.Name == "UserRightOptionGroupSecurity")
            {
                // The security merge only applies when both rows are list options; otherwise the
                // accumulated option stays as it is.
                if (!(option is PelreTec.Structure.OmOptionList optionList && compareOption is PelreTec.Structure.OmOptionList compareOptionList))
                    return;

                // The higher level wins and all three fields are taken over together. Example:
                // level 2 against level 4 takes the level 4 row's selected item, DataId and item
                // list; equal levels keep the current one.
                int groupSecurityLevel = GetGroupSecurityLevel(optionList.ValueSelectedItem);
                if (GetGroupSecurityLevel(compareOptionList.ValueSelectedItem) > groupSecurityLevel)
                {
                    optionList.ValueSelectedItem = compareOptionList.ValueSelectedItem;
                    optionList.DataId = compareOptionList.DataId;
                    optionList.ValueItems = compareOptionList.ValueItems;
                }
            }
        }

        /// <summary>
        /// Ermittelt den Sicherheitslevel einer Benutzergruppe.
        /// </summary>
        private int GetGroupSecurityLevel(string securityLevelString)
        {
            // Parsing ignores case. A null or unknown text yields 0, which ranks below every
            // parsed level.
            if (Enum.TryParse(securityLevelString, true, out OptionListDefaults.UserRightOptionGroupSecurity securityLevel))
            {
                return (int)securityLevel;
            }
            return 0; // Kein Level
        }

        /// <summary>
        /// Gibt den Optionsnamen für die Speicherung des letzten Filters zurück.
        /// </summary>
        internal static string GetLastFilterOptionName(FilterOptionName type)
        {
            // The default enum value has no stored filter and gives null; any other type maps to
            // "Last" followed by the member name, for both saving and loading.
            return type != default(FilterOptionName) ? "Last" + type.ToString() : null;
        }

        /// <summary>
        /// Aktualisiert asynchron den letzten Filter in den Optionen.
        /// </summary>
        internal async void InternalUpdateLastFilterAsync(FilterOptionName filterType, ListFilter filter, Guid? dataId)
        {
            // The work runs on a thread pool task; because the method returns void, callers cannot
            // wait for it and only learn of errors through the trace report below.
            await Task.Run(() =>
            {
                try
                {
                    // Nothing is written when there is no filter, it is not marked for saving, or
                    // it has no groups, so an empty filter never overwrites a stored one.
                    if (filter?.FilterGroups == null || !filter.SaveFilter ||
                         !filter.FilterGroups.Any())
                        return;

                    using (new TimeMeasure(PsrTraceCategories.Data, filterType.ToString()))
                    {
                        string filterString = MtoSerializationLib.JsonSerializer.SerializeObject(filter);
                        string optionName = GetLastFilterOptionName(filterType);
                        // The serialized filter is stored as a string option in the system group
                        // with an empty category, under the given DataId or globally when it is
                        // null.
                        InternalUpdateOption<PelreTec.Structure.OmOptionString>(optionName, "", PelreTec.Structure.OmOptionGroup.OptionGroupSystem, filterString, dataId);
                    }
                }
                catch (Exception e)
                {
                    // Exceptions end here and are reported to the trace, so a failed save leaves
                    // the previously stored filter in place.
                    PsrTrace.ReportMessage(null, "InternalUpdateLastFilterAsync error", e, PsrTraceCategories.Data, EscalationLevels.ErrorMessage);
                }
            });
        }

        /// <summary>
        /// Ruft den letzten Filter aus den Optionen ab.
        /// </summary>
        internal T InternalGetLastFilter<T>(FilterOptionName filterType, PelreTec.Structure.OmDataEntity data)
        {
            using (new TimeMeasure(PsrTraceCategories.Data, filterType.ToString()))
            {
                // Reading mirrors InternalUpdateLastFilterAsync: same option name, JSON text
                // deserialized into T. It uses the full fallback of InternalGetOption, so a role,
                // organisation or global filter may be returned.
                string optionName = GetLastFilterOptionName(filterType);
                var option = InternalGetOption(optionName, data);
                if (option == null) return default(T);
                // A missing row, a row of another option type or a null text all yield default(T)
                // instead of an exception.
                if (!(option is PelreTec.Structure.OmOptionString optionString)) return default(T);
                if (optionString.ValueString == null) return default(T);
                return MtoSerializationLib.JsonSerializer.DeserializeObject<T>(optionString.ValueString);
            }
        }

        /// <summary>
        /// Erstellt den Datenbanknamen einer Collection.
        /// </summary>
        internal string GetCollectionDbName(string collection)
        {
            // Example: collection "c" becomes "collection_c", the option that holds the list of
            // member names.
            return "collection_" + collection;
        }

        /// <summary>
        /// Erstellt den Datenbanknamen einer Option.
        /// </summary>
        internal string GetOptionDbName(string collectionName, string optionName)
        {
            // Example: collection "c" and name "n" become "option_c_n", the option that holds that
            // member's value.
            return "option_" + collectionName + "_" + optionName;
        }

        /// <summary>
        /// Ermittelt den Sicherheitslevel einer Organisationseinheit.
        /// </summary>
        internal int InternalGetGroupSecurityLevel(PelreTec.Structure.OmDataEntity data)
        {
            // Enum.GetValues returns members sorted by value, so the first member that HasOption
            // confirms for data is returned. HasOption applies the role merge, which already keeps
            // the highest level.
            foreach (OptionListDefaults.UserRightOptionGroupSecurity sec in Enum.GetValues(typeof(OptionListDefaults.UserRightOptionGroupSecurity)))
            {
                if (HasOption("UserRightOptionGroupSecurity", sec.ToString(), data))
                    return (int)sec;
            }
            // No matching member means level 0; InternalHasGroupSecurityLevel then denies every
            // security group.
            return 0;
        }

        /// <summary>
        /// Ruft ein Objekt aus einer Option ab.
        /// </summary>
        internal T InternalGetObjectOption<T>(string name, PelreTec.Structure.OmDataEntity data)
        {
            // Same pattern as InternalGetLastFilter, but under any option name: the stored JSON
            // text is deserialized into T, and anything unreadable gives default(T).
            using (new TimeMeasure(PsrTraceCategories.Data, name))
            {
                var option = InternalGetOption(name, data);
                if (option == null) return default(T);
                if (!(option is PelreTec.Structure.OmOptionString optionString)) return default(T);
                if (optionString.ValueString == null) return default(T);
                return MtoSerializationLib.JsonSerializer.DeserializeObject<T>(optionString.ValueString);
            }
        }

        /// <summary>
        /// Ruft eine Option ab.
        /// </summary>
        internal PelreTec.Structure.OmOption InternalGetOption(string name, PelreTec.Structure.OmDataEntity data)
        {
            using (new TimeMeasure(PsrTraceCategories.Database, name))
            {
                // Without an entity only the global row counts; no role or organisation fallback
                // happens.
                if (data == null)
                    return _optionRepository.GetSingle(o => o.Name == name && o.DataId == null);

                // All rows with this name are loaded once; every later step picks from this list
                // by DataId.
                var allOptions = _optionRepository.GetList(o => o.Name == name);
                var option = allOptions.FirstOrDefault(o => o.DataId == data.Id);
                // A row stored directly on the entity always wins over role, organisation and
                // global rows.
                if (option != null)
                    return option;

                // Es wird die gleiche Option in allen Rollen des Benutzers gesucht
                if (data is PelreTec.Structure.OmOrganisationUnitUser)
                {
                    using (OmRoleManager rm = new OmRoleManager(CurrentConnection))
                    {
                        // Rows of all the current user's roles are folded into one via
                        // CompareOption. Example: roles R1 (no row), R2 (false), R3 (true) give
                        // null after R1, R2's row after R2, and true with R3's DataId after R3.
                        var roles = rm.GetCurrendUserRoles();
                        PelreTec.Structure.OmOption result = null;
                        foreach (var role in roles)
                        {
                            var roleOption = allOptions.FirstOrDefault(o => o.DataId == role.Id);
                            if (result == null)
                                result = roleOption;
                            else
                                CompareOption(ref result, roleOption);
                        }
                        // When no role has a row, the search goes on to the organisation path and
                        // the global row.
                        if (result != null)
                            return result;
                    }
                }

                // Suche entlang des Organisationspfads
                if (data is PelreTec.Structure.OmOrganisationUnit ou)
                {
                    using (OmOrganisationManager om = new OmOrganisationManager(CurrentConnection))
                    {
                        // The first row found along the path returned by GetOrganisationPath is
                        // taken; later entries on the path are not looked at.
                        foreach (var org in om.GetOrganisationPath(ou.Id))
                        {
                            var orgOption = allOptions.FirstOrDefault(o => o.DataId == org.Id);
                            if (orgOption != null)
                                return orgOption;
                        }
                    }
                }

                // Option im globalen Kontext ist immer mit DataId null gespeichert
                return allOptions.FirstOrDefault(o => o.DataId == null); // Statische Option
            }
        }

        /// <summary>
        /// Überprüft, ob ein Benutzer berechtigt ist eine Gruppe zu bearbeiten.
        /// </summary>
        internal bool InternalHasGroupSecurityLevel(PelreTec.Structure.OmDataEntity data, PelreTec.Structure.OmOptionGroup group)
        {
            // The level always comes from the connection's user and not from data. Example: level
            // 3 allows groups 1 to 3 and rejects groups 4 and 5.
            int securityLevel = InternalGetGroupSecurityLevel(CurrentConnection.User);
            switch (group)
            {
                case PelreTec.Structure.OmOptionGroup.OptionGroupSecurity1:
                    return securityLevel >= 1;
                case PelreTec.Structure.OmOptionGroup.OptionGroupSecurity2:
                    return securityLevel >= 2;
                case PelreTec.Structure.OmOptionGroup.OptionGroupSecurity3:
                    return securityLevel >= 3;
                case PelreTec.Structure.OmOptionGroup.OptionGroupSecurity4:
                    return securityLevel >= 4;
                case PelreTec.Structure.OmOptionGroup.OptionGroupSecurity5:
                    return securityLevel >= 5;
            }
            // Every group that is not one of the five security groups is open to all levels,
            // including 0.
            return true;
        }

        /// <summary>
        /// Aktuallisiert bzw. erzeugt eine Option.
        /// </summary>
        internal void InternalUpdateOption<T>(string name, string category, PelreTec.Structure.OmOptionGroup group, object value, Guid? dataId)
            where T : PelreTec.Structure.OmOption
        {
            // The lookup matches name and DataId exactly, without fallback. An existing row of
            // another option subtype makes the cast to T throw.
            var option = (T)_optionRepository.GetSingle(o => o.Name == name && o.DataId == dataId);

            // Option gibt es noch nicht? Dann erzeugen.
            if (option == null)
            {
                // A new row is only marked Added here; it reaches the repository through Add at
                // the end of the method.
                option = (T)Activator.CreateInstance(typeof(T));

                option.Name = name;
                option.EntityState = PelreTec.Structure.OmEntityWithStringId.EntityStates.Added;
                option.Category = category;
                option.Group = group;

                // Wenn die Option ein Listentyp ist
                if (typeof(T) == typeof(PelreTec.Structure.OmOptionList))
                {
                    // Wenn es eine entsprechende statische Option gibt
                    var staticOption = _optionRepository.GetSingle(o => o.Name == name && o.DataId == null);
                    // A new list option for an entity takes over the item list of the global row
                    // of the same name, so the selectable items match; without a global row the
                    // list stays as the type creates it.
                    if (staticOption != null)
                    {
                        // Übernimm die Itemliste von der statischen Option
                        if (option is PelreTec.Structure.OmOptionList optionList)
                        {
                            optionList.ValueItems = ((PelreTec.Structure.OmOptionList)staticOption).ValueItems;
                        }
                    }
                }
                // A null dataId leaves DataId unset, which makes the new row the global one.
                if (dataId.HasValue)
                    option.DataId = dataId;
            }

            // Bei einer globalen Option (ohne DataId) werden geänderte Kategorie und Gruppe
            // übernommen und die zugehörigen Optionen mit DataId entfernt.
            if (!dataId.HasValue)
            {
                // For a new global row this is always true, because its category and group were
                // just set from these arguments.
                if (option.Category != category || option.Group != group)
                {
                    option.Category = category;
                    option.Group = group;

                    // All entity rows with this name are removed in one call after being marked
                    // Deleted, so an option whose global category or group changes loses every
                    // per-entity value.
                    var userOptions = _optionRepository.GetList(o => o.Name == name && o.DataId != null);
                    foreach (var userOption in userOptions)
                    {
                        userOption.EntityState = PelreTec.Structure.OmEntityWithStringId.EntityStates.Deleted;
                    }
                    _optionRepository.Remove(userOptions.ToArray());
                }
            }

            // Only the branch matching the runtime subtype assigns. The value is bound
            // dynamically, so a value of the wrong type fails at runtime with a binder exception.
            if (option is PelreTec.Structure.OmOptionString optionString)
                optionString.ValueString = (dynamic)value;
            if (option is PelreTec.Structure.OmOptionPassword optionPassword)
                optionPassword.EncryptedPassword = (dynamic)value;
            if (option is PelreTec.Structure.OmOptionInteger optionInteger)
                optionInteger.ValueInteger = (dynamic)value;
            if (option is PelreTec.Structure.OmOptionDouble optionDouble)
                optionDouble.ValueDouble = (dynamic)value;
            if (option is PelreTec.Structure.OmOptionDateTime optionDateTime)
                optionDateTime.ValueDateTime = (dynamic)value;
            if (option is PelreTec.Structure.OmOptionBoolean optionBoolean)
                optionBoolean.ValueBoolean = (dynamic)value;
            if (option is PelreTec.Structure.OmOptionList optionListValue)
                optionListValue.ValueSelectedItem = (dynamic)value;
            if (option is PelreTec.Structure.OmOptionFile optionFile)
                optionFile.ValueFilePath = (dynamic)value;
            if (option is PelreTec.Structure.OmOptionFolder optionFolder)
                optionFolder.ValueFolderPath = (dynamic)value;
            if (option is PelreTec.Structure.OmOptionTime optionTime)
                optionTime.ValueTime = (dynamic)value;

            // Rows created above go to Add; rows found in the repository are marked Modified and
            // go to Update.
            if (option.EntityState == PelreTec.Structure.OmEntityWithStringId.EntityStates.Added)
            {
                _optionRepository.Add(option);
            }
            else
            {
                option.EntityState = PelreTec.Structure.OmEntityWithStringId.EntityStates.Modified;
                _optionRepository.Update(option);
            }
        }

        /// <summary>
        /// Aktuallisiert bzw. erzeugt eine Option.
        /// </summary>
        internal void InternalUpdateOptionObject(string name, object obj, Guid? dataId)
        {
            using (new TimeMeasure(PsrTraceCategories.Data, name))
            {
                // Any object is stored as its JSON text in a system string option.
                // InternalGetObjectOption reads it back with the same serializer.
                string convertedValue = MtoSerializationLib.JsonSerializer.SerializeObject(obj);
                InternalUpdateOption<PelreTec.Structure.OmOptionString>(name, "", PelreTec.Structure.OmOptionGroup.OptionGroupSystem, convertedValue, dataId);
            }
        }

        #region Public Methods

        /// <summary>
        /// Löscht eine Option aus einer Collection.
        /// </summary>
        public void DeleteCollectionOption(string name, string collection, Guid? dataId)
        {
            string collectionName = GetCollectionDbName(collection);
            string optionName = GetOptionDbName(collection, name);

            // The value row is removed first, with the right checks of DeleteOption, before the
            // member name is taken out of the list.
            DeleteOption(optionName, dataId);

            // The index of option names is always kept on the current user, whatever dataId the
            // caller passes. Removing the last name deletes that index under the user as well.
            var options = InternalGetObjectOption<List<string>>(collectionName, CurrentConnection.User);
            // Without a stored name list there is nothing more to update.
            if (options == null) return;

            // List.Remove drops only the first matching entry; a name that is not listed changes
            // nothing, but the list is still written back.
            options.Remove(name);

            if (options.Any())
                InternalUpdateOptionObject(collectionName, options, CurrentConnection.User.Id);
            else
                DeleteOption(collectionName, CurrentConnection.User.Id);
        }

        /// <summary>
        /// Löscht Nutzeroptions eines Nutzers.
        /// </summary>
        public void DeleteDataOptions(List<PelreTec.Structure.OmOptionGroup> groups, Guid dataId)
        {
            using (OmRightManager rights = new OmRightManager(CurrentConnection))
            {
                // The write right on dataId is checked before any group is looked at.
                rights.VerifyObjectRight(dataId, PelreTec.Structure.OmRights.RightWrite);
            }

            // Groups above the user's security level are left out silently instead of raising an
            // error. Example: at level 2, Security3 rows of dataId stay in place.
            var securityLevelCheckGroups = groups.Where(group => InternalHasGroupSecurityLevel(CurrentConnection.User, group)).ToList();

            // Only rows stored directly on dataId are affected; global rows and rows of other
            // entities with the same group stay. An empty group list removes nothing.
            var options = _optionRepository.GetList(o => o.DataId == dataId && securityLevelCheckGroups.Contains(o.Group));
            foreach (var option in options)
            {
                option.EntityState = PelreTec.Structure.OmEntityWithStringId.EntityStates.Deleted;
            }
            _optionRepository.Remove(options.ToArray());
        }

        /// <summary>
        /// Löscht eine Option.
        /// </summary>
        public void DeleteOption(string name, Guid? dataId)
        {
            // A write right is only required when a specific entity is named.
            if (dataId != null)
            {
                using (OmRightManager r = new OmRightManager(CurrentConnection))
                {
                    r.VerifyObjectRight((Guid)dataId, PelreTec.Structure.OmRights.RightWrite);
                }
            }

            // The lookup matches name and DataId exactly, so inherited rows are never deleted
            // through this method.
            var option = _optionRepository.GetSingle(o => o.Name == name && o.DataId == dataId);
            // A missing row is not an error; the method just returns.
            if (option == null) return;
            // Global rows cannot be removed here: finding one raises an insufficient-rights
            // exception.
            if (option.DataId == null)
                throw new JalrotorExceptionRight("VerifyObjectRight: Insufficient right", JalrotorExceptionCode.InsufficientRights);
            if (option.DataId != null)
            {
                // Ist die Option einer anderen Organisationseinheit zugeordnet, werden deren Rechte geprüft.
                if (!option.DataId.Equals(dataId))
                {
                    using (OmRightManager r = new OmRightManager(CurrentConnection))
                    {
                        r.VerifyObjectRight((Guid)option.DataId, PelreTec.Structure.OmRights.RightWrite);
                    }
                }
            }

            // Rows are marked Deleted before Remove, the same order used for bulk removals in this
            // class.
            option.EntityState = PelreTec.Structure.OmEntityWithStringId.EntityStates.Deleted;
            _optionRepository.Remove(option);
        }

        /// <summary>
        /// Gibt die Option aus einer Collection zurück.
        /// </summary>
        public PelreTec.Structure.OmOptionString GetCollectionOption(string name, string collection)
        {
            using (new TimeMeasure(PsrTraceCategories.Data, $"{name}({collection})"))
            {
                string optionName = GetOptionDbName(collection, name);
                // The lookup uses GetOption for the current user, so the value may come from a
                // role, organisation or global row; a non-string option gives null.
                return GetOption(optionName, CurrentConnection.User) as PelreTec.Structure.OmOptionString;
            }
        }

        /// <summary>
        /// Gibt eine Liste der Optionsnamen aus einer Collection zurück.
        /// </summary>
        public List<string> GetCollectionOptionList(string collection)
        {
            string collectionName = GetCollectionDbName(collection);
            // Returns null when the collection has never been written, not an empty list.
            return InternalGetObjectOption<List<string>>(collectionName, CurrentConnection.User);
        }

        /// <summary>
        /// Liest eine Option aus der Datenbank.
        /// </summary>
        public PelreTec.Structure.OmOption GetOption(string name, PelreTec.Structure.OmDataEntity data)
        {
            using (new TimeMeasure(PsrTraceCategories.Data, name))
            {
                // The full fallback of InternalGetOption applies, so the returned row may belong
                // to a role, an organisation or the global scope.
                var option = InternalGetOption(name, data);
                if (option == null)
                    return null;
                // ParentDataId records the entity that was asked for, while DataId still names the
                // row's owner. The change is made on the object InternalGetOption returned.
                if (data != null)
                    option.ParentDataId = data.Id;
                if (option is PelreTec.Structure.OmOptionList optionList)
                {
                    return optionList;
                }
                return option;
            }
        }

        /// <summary>
        /// Gibt die Optionen der Gruppen zurück, jeweils so wie GetOption sie für data liefert.
        /// </summary>
        public List<PelreTec.Structure.OmOption> GetOptions(List<PelreTec.Structure.OmOptionGroup> groups, PelreTec.Structure.OmDataEntity data)
        {
            // Names come from every row in the given groups, whatever its DataId, and each name is
            // listed once.
            var names = _optionRepository.GetList(o => groups.Contains(o.Group)).Select(o => o.Name).Distinct().ToList();
            // Each name is resolved as GetOption would resolve it for data. Rows that resolve to
            // nothing or into a group outside the list are dropped, so the result holds the rows
            // that apply to data.
            return names.Select(name => GetOption(name, data)).Where(o => o != null && groups.Contains(o.Group)).ToList();
        }

        /// <summary>
        /// Überprüft, ob eine Option den angegebenen Wert besitzt.
        /// </summary>
        public bool HasOption(string name, object value, PelreTec.Structure.OmDataEntity data)
        {
            // The check uses the resolved row, so a role, organisation or global value can make it
            // true.
            var option = InternalGetOption(name, data);
            if (option == null) return false;

            if (option is PelreTec.Structure.OmOptionString optionString)
                return optionString.ValueString != null && optionString.ValueString.Equals((dynamic)value);
            if (option is PelreTec.Structure.OmOptionInteger optionInteger)
                return optionInteger.ValueInteger.Equals((dynamic)value);
            if (option is PelreTec.Structure.OmOptionDouble optionDouble)
                return optionDouble.ValueDouble.Equals((dynamic)value);
            if (option is PelreTec.Structure.OmOptionPassword optionPassword)
                return optionPassword.EncryptedPassword != null && optionPassword.EncryptedPassword.Equals((dynamic)value);
            if (option is PelreTec.Structure.OmOptionDateTime optionDateTime)
                return optionDateTime.ValueDateTime.Equals((dynamic)value);
            if (option is PelreTec.Structure.OmOptionBoolean optionBoolean)
                return optionBoolean.ValueBoolean.Equals((dynamic)value);
            if (option is PelreTec.Structure.OmOptionList optionListValue)
                return optionListValue.ValueSelectedItem != null && optionListValue.ValueSelectedItem.Equals((dynamic)value);
            if (option is PelreTec.Structure.OmOptionFile optionFile)
                return optionFile.ValueFilePath != null && optionFile.ValueFilePath.Equals((dynamic)value);
            if (option is PelreTec.Structure.OmOptionFolder optionFolder)
                return optionFolder.ValueFolderPath != null && optionFolder.ValueFolderPath.Equals((dynamic)value);
            if (option is PelreTec.Structure.OmOptionTime optionTime)
                return optionTime.ValueTime.Equals((dynamic)value);

            // Option subtypes not listed above never match.
            return false;
        }

        /// <summary>
        /// Erstellt eine Collection-Option.
        /// </summary>
        public void UpdateCollectionOption(string name, string collection, string value, Guid? dataId)
        {
            // Names longer than 400 characters are rejected before anything is written.
            if (name.Length > 400)
            {
                throw new JalrotorException("The name must not exceed a length of 400 characters.",
                    JalrotorExceptionCode.InvalidOptionName);
            }

            string collectionName = GetCollectionDbName(collection);
            string optionName = GetOptionDbName(collection, name);

            // The value goes through UpdateOption, so right and group security checks apply, and
            // is stored under the given dataId.
            UpdateOption<PelreTec.Structure.OmOptionString>(optionName, "", PelreTec.Structure.OmOptionGroup.OptionGroupSystem, value, dataId);

            // The name list is read for the current user, whatever dataId was passed; a missing
            // list starts empty.
            var options = InternalGetObjectOption<List<string>>(collectionName, CurrentConnection.User) ?? new List<string>();

            // Wenn der Name schon vorhanden ist, dann sind wir fertig
            if (options.Any(s => s == name))
                return;

            // Option zur Collection hinzufügen
            options.Add(name);

            // The list is written under the current user's Id without further checks, which
            // matches the lookup in DeleteCollectionOption and GetCollectionOptionList.
            InternalUpdateOptionObject(collectionName, options, CurrentConnection.User.Id);
        }

        /// <summary>
        /// Erstellt bzw. aktualisiert eine Option.
        /// </summary>
        /// <typeparam name="T">Optionstyp.</typeparam>
        /// <param name="name">Ist der eindeutige Bezeichner der Option.</param>
        /// <param name="category">Gibt den Kategorienamen an in dem die Option im Optionsdialog angezeigt werden soll.</param>
        /// <param name="group">Gibt die Gruppe an in der die Option im Optionsdialog des Benutzers angezeigt werden soll.</param>
        /// <param name="value">Ist der Wert der Option.</param>
        /// <param name="dataId">Gibt die eindeutigen Referenz der Organisationseinheit an, welcher die Option zugeordnet werden soll. Ist die DataId null, so wird eine globale Option gesetzt, d.h. diese gilt für alle Organisationseinheiten.</param>
        public void UpdateOption<T>(string name, string category, PelreTec.Structure.OmOptionGroup group, object value, Guid? dataId) where T : PelreTec.Structure.OmOption
        {
            // Die Rechte werden generell geprüft
            if (dataId != null)
            {
                using (OmRightManager r = new OmRightManager(CurrentConnection))
                {
                    // The write right on the target entity must hold before any security level is
                    // looked at.
                    r.VerifyObjectRight((Guid)dataId, (group == PelreTec.Structure.OmOptionGroup.OptionGroupUserRights) ? PelreTec.Structure.OmRights.RightWrite : PelreTec.Structure.OmRights.RightWrite);
                }
            }

            // Wir prüfen, ob der Benutzer die notwendigen Zugangsrechte hat, um Optionen anzulegen bzw. zu verändern
            var option = InternalGetOption(name, CurrentConnection.User);
            // The existing option is resolved for the current user with fallback. Changing it
            // needs the level of its present group, and moving it to another group also needs the
            // level of the new group. Example: a user at level 2 cannot update a Security3 option.
            if (option != null)
            {
                if (!InternalHasGroupSecurityLevel(CurrentConnection.User, option.Group))
                    throw new JalrotorExceptionRight("VerifyObjectRight: Insufficient right", JalrotorExceptionCode.InsufficientRights);
                if (option.Group != group && !InternalHasGroupSecurityLevel(CurrentConnection.User, group))
                    throw new JalrotorExceptionRight("VerifyObjectRight: Insufficient right", JalrotorExceptionCode.InsufficientRights);
            }
            else if (!InternalHasGroupSecurityLevel(CurrentConnection.User, group))
            {
                // A new option can only be created in a group the user's level allows.
                throw new JalrotorExceptionRight("VerifyObjectRight: Insufficient right", JalrotorExceptionCode.InsufficientRights);
            }

            // Only after all checks does the exact name/DataId row get created or updated.
            InternalUpdateOption<T>(name, category, group, (dynamic)value, dataId);
        }
        #endregion
    }
}
