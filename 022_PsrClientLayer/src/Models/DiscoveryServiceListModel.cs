/*
 * Turns discovered account sources, fetched through the session's discovery handler, into rows of
 * dynamically typed cells for a list view, and exposes the filter, loading flag, row source and
 * selection that the view binds to. GetDiscoveredItems fetches with the current Filter, after
 * sizing it from ShowAllItems. It builds each row through GetDynamicBindingItem while registering
 * every column on the result collection. It then pads rows that lack a column with a typed default
 * and reorders the first row's cells by a fixed ranking. Column names are localized display texts,
 * looked up by enum name or by a 'type|property' key, with the raw name used when no text exists.
 * DeleteDiscoveredContainers removes containers through the handler and then updates the bound
 * rows and the selection on the UI thread.
 */
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Utils;
using QuaveVia.PsrService;
using AlleLio.Language;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.Handler;
using ValueType = QuaveVia.PsrService.ValueType;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Session, SetProperty and OnPropertyChanged are not declared here, so they come from the base
    /// class chain.
    /// </summary>
    public class DiscoveryServiceListModel : PsrDataListModelBase
    {
        /// <summary>
        /// One stopwatch is reused by every GetDiscoveredItems call; Restart clears the previous
        /// measurement, so loadingTime covers only the latest fetch.
        /// </summary>
        private readonly Stopwatch _watch;
        /// <summary>
        /// Maps a column display text to its rank. GetDiscoveredItems sorts the first row's cells
        /// by it, and any text not listed ranks after all of them. Keys are localized texts, so
        /// they match the column names from GetDynamicBindingItem only because both sides read the
        /// same resources.
        /// </summary>
        private readonly Dictionary<string, int> _defaultPropertyOrder;

        private ListFilter _filter;
        private bool _isLoading;
        private DynamicBindingCollection<DynamicBindingItem<JalrotorDiscoveredAccountSource>> _discoveredItemsSource;
        private bool _showAllItems;

        public DiscoveryServiceListModel()
        {
            _watch = new Stopwatch();
            // Created once and, with no setter, never replaced, so code may keep a reference to
            // this instance.
            SelectedDiscoveredItems = new DynamicBindingCollection<DynamicBindingItem<JalrotorDiscoveredAccountSource>>() { };

            // A collection initializer calls Add, so two headers that resolve to the same text
            // would throw ArgumentException here. The Service entries go through
            // GetRessourceTextForProperty so they equal the names Service items get in
            // GetDynamicBindingItem: key 'Service|FullName', or 'FullName' itself when no resource
            // exists.
            _defaultPropertyOrder = new Dictionary<string, int>
            {
                { DiscoveryServiceListViewResource.DiscoveredTypeColumnHeader, 0 },
                { DiscoveryServiceListViewResource.DataNameHeader, 1 },
                { GetRessourceTextForProperty(JalrotorDiscoveredAccountSourceType.Service, "FullName"), 2 },
                { GetRessourceTextForProperty(JalrotorDiscoveredAccountSourceType.Service, "StartName"), 3 },
                { DiscoveryServiceListViewResource.ComputerHostnameColumnHeader, 4 },
                { DiscoveryServiceListViewResource.ResetImportanceColumnHeader, 5 }
            };
        }

        public ListFilter Filter
        {
            get { return _filter; }
            // Goes through SetProperty, unlike IsLoading and ShowAllItems, which raise change
            // notification on every set even when the value is unchanged.
            set { SetProperty(ref _filter, value); }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                OnPropertyChanged(nameof(IsLoading));
            }
        }

        public DynamicBindingCollection<DynamicBindingItem<JalrotorDiscoveredAccountSource>> DiscoveredItemsSource
        {
            get { return _discoveredItemsSource; }
            set { SetProperty(ref _discoveredItemsSource, value); }
        }

        public DynamicBindingCollection<DynamicBindingItem<JalrotorDiscoveredAccountSource>> SelectedDiscoveredItems { get; }

        /// <summary>
        /// Read only when GetDiscoveredItems runs: changing it alters the record count placed in
        /// Filter.First on the next fetch, not the rows already shown.
        /// </summary>
        public bool ShowAllItems
        {
            get { return _showAllItems; }
            set
            {
                _showAllItems = value;
                OnPropertyChanged(nameof(ShowAllItems));
            }
        }

        /// <summary>
        /// Looks up the resource key '&lt;source type&gt;|&lt;property&gt;', e.g. Service and
        /// 'StartName' give 'Service|StartName'. A blank property name yields an empty string, and
        /// a missing or empty resource yields the property name unchanged, so the result is never
        /// null.
        /// </summary>
        public static string GetRessourceTextForProperty(JalrotorDiscoveredAccountSourceType accountSourceType, string propertyName)
        { 
            if (string.IsNullOrWhiteSpace(propertyName)) { return string.Empty; }

            string result;

            result = GetDiscoveryRessourceText(accountSourceType + "|" + propertyName);
            if (!string.IsNullOrEmpty(result)) { return result; }

            return propertyName; 
        }

        /// <summary>
        /// This and the next two helpers use the enum member name as the key in
        /// DiscoveryServiceResource through GetDisplayTextForEnumString, so a member without a text
        /// shows as its name.
        /// </summary>
        public static string GetDisplayTextOfWmiClass(WmiClass wmiClass)
        {
            return GetDisplayTextForEnumString(wmiClass.ToString());
        }

        public static string GetDisplayTextOfAdClass(AdClass adClass)
        {
            return GetDisplayTextForEnumString(adClass.ToString());
        }

        public static string GetDisplayTextOfAccountSource(JalrotorDiscoveredAccountSourceType accountSourceType)
        { 
            return GetDisplayTextForEnumString(accountSourceType.ToString());
        }

        /// <summary>
        /// Unlike the enum helpers above, this reads ListFilterViewResource through LanguageHelper,
        /// keyed by the member name.
        /// </summary>
        public static string GetDisplayTextOfResetImportance(ResetImportance resetImportance)
        {
            return LanguageHelper.GetStringResourceByName(resetImportance.ToString(), typeof(ListFilterViewResource));
        }

        /// <summary>
        /// Builds one grid row from an account source. When bindingCollection is given, each column
        /// name and type is also registered on it. Only JalrotorDiscoveredContainer instances get
        /// cells, so any other source yields an empty row. Because AddIfNotExists keeps the first
        /// value, an earlier column whose name collides with a later one wins.
        /// </summary>
        public static DynamicBindingItem<JalrotorDiscoveredAccountSource> GetDynamicBindingItem(JalrotorDiscoveredAccountSource accountSource, DynamicBindingCollection<DynamicBindingItem<JalrotorDiscoveredAccountSource>> bindingCollection = null)
        {
            // Every source gets a row object, even one that is not a container.
            DynamicBindingItem<JalrotorDiscoveredAccountSource> dynamicBindingItem = new DynamicBindingItem<JalrotorDiscoveredAccountSource>(accountSource);

            if (accountSource is JalrotorDiscoveredContainer discoveredContainer)
            {
                Type cellType;
                string columnName;

                // Fixed columns are added first, in this order; each block registers the column
                // type on the collection, if one was passed, before adding the cell.
                columnName = DiscoveryServiceListViewResource.DataNameHeader;
                cellType = typeof(String);
                bindingCollection?.AddProperty(columnName, cellType);
                dynamicBindingItem.AddIfNotExists(columnName, discoveredContainer.DataName());

                columnName = DiscoveryServiceListViewResource.DiscoveredTypeColumnHeader;
                cellType = typeof(String);
                bindingCollection?.AddProperty(columnName, cellType);
                // DataName is the only cell added before this point, so the check matters only if
                // both headers resolve to the same text; in that case it also skips computing the
                // display text.
                if (!dynamicBindingItem.ContainsKey(columnName))
                {
                    string value = GetDisplayTextOfAccountSource(discoveredContainer.DiscoveredType);
                    dynamicBindingItem.AddIfNotExists(columnName, value ?? string.Empty);
                }

                columnName = DiscoveryServiceListViewResource.TimeStampColumnHeader;
                // The column type is taken from the runtime value, so it matches whatever
                // TimeStamp holds; the two transfer columns below are typed the same way.
                cellType = discoveredContainer.TimeStamp.GetType();
                bindingCollection?.AddProperty(columnName, cellType);
                dynamicBindingItem.AddIfNotExists(columnName, discoveredContainer.TimeStamp);

                columnName = DiscoveryServiceListViewResource.TransferedToContainerColumnHeader;
                cellType = discoveredContainer.TransferedToContainer.GetType();
                bindingCollection?.AddProperty(columnName, cellType);
                dynamicBindingItem.AddIfNotExists(columnName, discoveredContainer.TransferedToContainer);

                columnName = DiscoveryServiceListViewResource.TransferedToPasswordResetColumnHeader;
                cellType = discoveredContainer.TransferedToPasswordReset.GetType();
                bindingCollection?.AddProperty(columnName, cellType);
                dynamicBindingItem.AddIfNotExists(columnName, discoveredContainer.TransferedToPasswordReset);

                columnName = DiscoveryServiceListViewResource.ResetImportanceColumnHeader;
                cellType = typeof(String);
                bindingCollection?.AddProperty(columnName, cellType);
                // Several cells exist by now, so the check skips the lookup when this header's
                // text equals one of theirs.
                if (!dynamicBindingItem.ContainsKey(columnName))
                {
                    string value = GetDisplayTextOfResetImportance(discoveredContainer.ResetImportance);
                    dynamicBindingItem.AddIfNotExists(columnName, value);
                }

                // Rows without a computer get none of these three columns. When a collection is
                // passed, GetDiscoveredItems later fills them with empty strings for such rows.
                if (discoveredContainer.Computer != null)
                {
                    columnName = DiscoveryServiceListViewResource.ComputerHostnameColumnHeader;
                    cellType = typeof(String);
                    bindingCollection?.AddProperty(columnName, cellType);
                    dynamicBindingItem.AddIfNotExists(columnName, discoveredContainer.Computer.Hostname ?? string.Empty);

                    columnName = DiscoveryServiceListViewResource.ComputerIpColumnHeader;
                    cellType = typeof(String);
                    bindingCollection?.AddProperty(columnName, cellType);
                    dynamicBindingItem.AddIfNotExists(columnName, discoveredContainer.Computer.Ip ?? string.Empty);

                    columnName = DiscoveryServiceListViewResource.ComputerMacAddressColumnHeader;
                    cellType = typeof(String);
                    bindingCollection?.AddProperty(columnName, cellType);
                    dynamicBindingItem.AddIfNotExists(columnName, discoveredContainer.Computer.MacAddress ?? string.Empty);
                }

                if (discoveredContainer.DiscoveredItems != null)
                {
                    foreach (JalrotorDiscoveredContainerItem discoveredItem in discoveredContainer.DiscoveredItems)
                    {
                        // The column is named by the localized text, so one item name may become
                        // different columns for different discovered types. Two names with the
                        // same text share one column, and the first value is kept.
                        string columnOrPropertyName = GetRessourceTextForProperty(discoveredContainer.DiscoveredType, discoveredItem.Name);
                        Type valueType;
                        // SerializedValue is a string converted per ValueType with Convert, which
                        // uses the current culture. Only the date case catches failures: TypeBool
                        // with '1' or TypeInt with '3.5' throws FormatException, an out-of-range
                        // number throws OverflowException, and the exception leaves the whole
                        // fetch. A null string converts to false or 0 in the bool and numeric
                        // cases.
                        switch (discoveredItem.ValueType)
                        {
                            case ValueType.TypeBool:
                                valueType = typeof(Boolean);
                                bindingCollection?.AddProperty(columnOrPropertyName, valueType);
                                dynamicBindingItem.AddIfNotExists(columnOrPropertyName, Convert.ToBoolean(discoveredItem.SerializedValue));
                                break;

                            case ValueType.TypeSByte:
                                valueType = typeof(SByte);
                                bindingCollection?.AddProperty(columnOrPropertyName, valueType);
                                dynamicBindingItem.AddIfNotExists(columnOrPropertyName, Convert.ToSByte(discoveredItem.SerializedValue));
                                break;

                            case ValueType.TypeShort:
                                valueType = typeof(Int16);
                                bindingCollection?.AddProperty(columnOrPropertyName, valueType);
                                dynamicBindingItem.AddIfNotExists(columnOrPropertyName, Convert.ToInt16(discoveredItem.SerializedValue));
                                break;

                            case ValueType.TypeInt:
                                valueType = typeof(Int32);
                                bindingCollection?.AddProperty(columnOrPropertyName, valueType);
                                dynamicBindingItem.AddIfNotExists(columnOrPropertyName, Convert.ToInt32(discoveredItem.SerializedValue));
                                break;

                            case ValueType.TypeLong:
                                valueType = typeof(Int64);
                                bindingCollection?.AddProperty(columnOrPropertyName, valueType);
                                dynamicBindingItem.AddIfNotExists(columnOrPropertyName, Convert.ToInt64(discoveredItem.SerializedValue));
                                break;

                            case ValueType.TypeByte:
                                valueType = typeof(Byte);
                                bindingCollection?.AddProperty(columnOrPropertyName, valueType);
                                dynamicBindingItem.AddIfNotExists(columnOrPropertyName, Convert.ToByte(discoveredItem.SerializedValue));
                                break;

                            case ValueType.TypeUShort:
                                valueType = typeof(UInt16);
                                bindingCollection?.AddProperty(columnOrPropertyName, valueType);
                                dynamicBindingItem.AddIfNotExists(columnOrPropertyName, Convert.ToUInt16(discoveredItem.SerializedValue));
                                break;

                            case ValueType.TypeUInt:
                                valueType = typeof(UInt32);
                                bindingCollection?.AddProperty(columnOrPropertyName, valueType);
                                dynamicBindingItem.AddIfNotExists(columnOrPropertyName, Convert.ToUInt32(discoveredItem.SerializedValue));
                                break;

                            case ValueType.TypeULong:
                                valueType = typeof(UInt64);
                                bindingCollection?.AddProperty(columnOrPropertyName, valueType);
                                dynamicBindingItem.AddIfNotExists(columnOrPropertyName, Convert.ToUInt64(discoveredItem.SerializedValue));
                                break;

                            case ValueType.TypeFloat:
                                valueType = typeof(Single);
                                bindingCollection?.AddProperty(columnOrPropertyName, valueType);
                                dynamicBindingItem.AddIfNotExists(columnOrPropertyName, Convert.ToSingle(discoveredItem.SerializedValue));
                                break;

                            case ValueType.TypeDouble:
                                valueType = typeof(Double);
                                bindingCollection?.AddProperty(columnOrPropertyName, valueType);
                                dynamicBindingItem.AddIfNotExists(columnOrPropertyName, Convert.ToDouble(discoveredItem.SerializedValue));
                                break;

                            // Convert.ToChar needs exactly one character: an empty or longer
                            // string throws FormatException, and null throws
                            // ArgumentNullException.
                            case ValueType.TypeChar:
                                valueType = typeof(Char);
                                bindingCollection?.AddProperty(columnOrPropertyName, valueType);
                                dynamicBindingItem.AddIfNotExists(columnOrPropertyName, Convert.ToChar(discoveredItem.SerializedValue));
                                break;

                            case ValueType.TypeString:
                                valueType = typeof(String);
                                bindingCollection?.AddProperty(columnOrPropertyName, valueType);
                                // Null becomes an empty string, so the column holds only strings.
                                dynamicBindingItem.AddIfNotExists(columnOrPropertyName, discoveredItem.SerializedValue ?? string.Empty);
                                break;

                            case ValueType.TypeDateTime:
                                // Typed as nullable DateTime so that a missing date can sit in the
                                // column as null.
                                valueType = typeof(DateTime?);
                                bindingCollection?.AddProperty(columnOrPropertyName, valueType);

                                // Both a null reference and the literal text 'null' mean no date.
                                if ((discoveredItem.SerializedValue == null) ||
                                    (discoveredItem.SerializedValue == "null"))
                                {
                                    dynamicBindingItem.AddIfNotExists(columnOrPropertyName, null);
                                }
                                else
                                {
                                    // Unparseable text becomes null instead of failing the row.
                                    // DateTime.Parse uses the current culture, so the same text
                                    // may parse differently, or fail, under another culture.
                                    try
                                    {
                                        DateTime dateTime = DateTime.Parse(discoveredItem.SerializedValue);
                                        dynamicBindingItem.AddIfNotExists(columnOrPropertyName, dateTime);
                                    }
                                    catch (Exception)
                                    {
                                        dynamicBindingItem.AddIfNotExists(columnOrPropertyName, null);
                                    }
                                }

                                break;

                            default:
                                // A ValueType not handled above aborts the row, and the member
                                // name is passed as the exception's parameter name.
                                throw new ArgumentOutOfRangeException(discoveredItem.ValueType.ToString());
                        }
                    }
                }
            }

            // For a non-container source this is the bare row with no cells.
            return dynamicBindingItem;
        }

        /// <summary>
        /// Lists the bindable property paths of one source, keyed by path such as
        /// 'Computer.Hostname' or 'DiscoveredItems.&lt;item name&gt;'. Each entry splits the path
        /// into prefix and name and carries the localized header. It covers DiscoveredType,
        /// TimeStamp, the computer fields when a computer exists, and one entry per distinct item
        /// name. Non-container sources give an empty dictionary.
        /// </summary>
        public static Dictionary<string, PropertyNameInfo> GetAllPropertyNamesOfDiscoveredItem(JalrotorDiscoveredAccountSource discoveredAccountSource)
        {
            Dictionary<string, PropertyNameInfo> dictionary = new Dictionary<string, PropertyNameInfo>();

            if (discoveredAccountSource is JalrotorDiscoveredContainer discoveredContainer)
            {
                dictionary.Add(nameof(JalrotorDiscoveredAccountSource.DiscoveredType), new PropertyNameInfo
                {
                    PropertyName = nameof(JalrotorDiscoveredAccountSource.DiscoveredType), 
                    PropertyDisplayName = DiscoveryServiceListViewResource.DiscoveredTypeColumnHeader
                });

                dictionary.Add(nameof(JalrotorData.TimeStamp), new PropertyNameInfo
                {
                    PropertyName = nameof(JalrotorData.TimeStamp),
                    PropertyDisplayName = DiscoveryServiceListViewResource.TimeStampColumnHeader
                });

                if (discoveredContainer.Computer != null)
                {
                    // nameof on a member access yields only the last name, so this key is
                    // 'Computer.Hostname' and PropertyName is 'Hostname'.
                    dictionary.Add(nameof(JalrotorDiscoveredAccountSourceOnComputer.Computer) + '.' + nameof(JalrotorDiscoveredAccountSourceOnComputer.Computer.Hostname), new PropertyNameInfo
                    {
                        PropertyName = nameof(JalrotorDiscoveredAccountSourceOnComputer.Computer.Hostname),
                        PropertyDisplayName = DiscoveryServiceListViewResource.ComputerHostnameColumnHeader,
                        PropertyPrefix = nameof(JalrotorDiscoveredAccountSourceOnComputer.Computer)
                    });

                    dictionary.Add(nameof(JalrotorDiscoveredAccountSourceOnComputer.Computer) + '.' + nameof(JalrotorDiscoveredAccountSourceOnComputer.Computer.Ip), new PropertyNameInfo
                    {
                        PropertyName = nameof(JalrotorDiscoveredAccountSourceOnComputer.Computer.Ip),
                        PropertyDisplayName = DiscoveryServiceListViewResource.ComputerIpColumnHeader,
                        PropertyPrefix = nameof(JalrotorDiscoveredAccountSourceOnComputer.Computer)
                    });

                    dictionary.Add(nameof(JalrotorDiscoveredAccountSourceOnComputer.Computer) + '.' + nameof(JalrotorDiscoveredAccountSourceOnComputer.Computer.MacAddress), new PropertyNameInfo
                    {
                        PropertyName = nameof(JalrotorDiscoveredAccountSourceOnComputer.Computer.MacAddress),
                        PropertyDisplayName = DiscoveryServiceListViewResource.ComputerMacAddressColumnHeader,
                        PropertyPrefix = nameof(JalrotorDiscoveredAccountSourceOnComputer.Computer)
                    });
                }

                if (discoveredContainer.DiscoveredItems != null)
                {
                    foreach (JalrotorDiscoveredContainerItem discoveredItem in discoveredContainer.DiscoveredItems)
                    {
                        string dictionaryKey = nameof(JalrotorDiscoveredContainer.DiscoveredItems) + '.' + discoveredItem.Name;

                        // Repeated item names keep their first entry. The fixed keys above use
                        // other prefixes, so they cannot collide with these.
                        if (!dictionary.ContainsKey(dictionaryKey))
                        {
                            dictionary.Add(dictionaryKey, new PropertyNameInfo()
                            {
                                PropertyName = discoveredItem.Name, 
                                PropertyDisplayName = GetRessourceTextForProperty(discoveredContainer.DiscoveredType, discoveredItem.Name),
                                PropertyPrefix = nameof(JalrotorDiscoveredContainer.DiscoveredItems)
                            });
                        }
                    }
                }
            }

            return dictionary;
        }

        /// <summary>
        /// Returns null, not an empty collection, when there is no session or the handler returns
        /// no items, so callers must test for null. loadingTime is 0 without a session; otherwise
        /// it covers only the handler call, not row building.
        /// </summary>
        public DynamicBindingCollection<DynamicBindingItem<JalrotorDiscoveredAccountSource>> GetDiscoveredItems(out long loadingTime)
        {
            var session = Session;
            if (session == null)
            {
                loadingTime = 0;
                return null;
            }

            if (Filter != null)
            {
                // Writes into the shared Filter object, so the chosen record count stays in Filter
                // after the call. With no Filter, the handler gets null and no count is set.
                Filter.First = ShowAllItems ? session.OptionHandler.RecordCountWhenDisplayAll : session.OptionHandler.InitialLoadedRecordCount;
            }

            _watch.Restart();
            var discoveredItems = session.DiscoveryHandler.GetDiscoveredAccountSources(Filter);
            _watch.Stop();
            loadingTime = _watch.ElapsedMilliseconds;

            if ((discoveredItems == null) || (discoveredItems.Count == 0))
            {
                return null;
            }

            var result = new DynamicBindingCollection<DynamicBindingItem<JalrotorDiscoveredAccountSource>>();

            foreach (var discoveredItem in discoveredItems)
            {
                // Passing result lets every row register its columns, so result.Properties ends as
                // the union of all rows' columns.
                DynamicBindingItem<JalrotorDiscoveredAccountSource> bindingItem = GetDynamicBindingItem(discoveredItem, result);
                result.Add(bindingItem);
            }

            // Add missing properties of non existing poperty names on instance level
            // happens since some instances does not use the same properties like a extened class of service then a services instance

            foreach (var item in result)
            {
                foreach (var keyValuePair in result.Properties)
                {
                    if (!item.ContainsKey(keyValuePair.Key))
                    {
                        // Each missing cell gets the default of its registered type: a row lacking
                        // a Boolean column gets false, one lacking a string column gets '', and
                        // DateTime? gets null. A registered type not in this chain gets no cell.
                        if (keyValuePair.Value == typeof(Boolean)) { item.AddIfNotExists(keyValuePair.Key, false); }
                        else if (keyValuePair.Value == typeof(SByte)) { item.AddIfNotExists(keyValuePair.Key, (sbyte)0); }
                        else if (keyValuePair.Value == typeof(Int16)) { item.AddIfNotExists(keyValuePair.Key, (short)0); }
                        else if (keyValuePair.Value == typeof(Int32)) { item.AddIfNotExists(keyValuePair.Key, 0); }
                        else if (keyValuePair.Value == typeof(Int64)) { item.AddIfNotExists(keyValuePair.Key, 0L); }
                        else if (keyValuePair.Value == typeof(Byte)) { item.AddIfNotExists(keyValuePair.Key, Byte.MinValue); }
                        else if (keyValuePair.Value == typeof(UInt16)) { item.AddIfNotExists(keyValuePair.Key, UInt16.MinValue); }
                        else if (keyValuePair.Value == typeof(UInt32)) { item.AddIfNotExists(keyValuePair.Key, UInt32.MinValue); }
                        else if (keyValuePair.Value == typeof(UInt64)) { item.AddIfNotExists(keyValuePair.Key, UInt64.MinValue); }
                        else if (keyValuePair.Value == typeof(Single)) { item.AddIfNotExists(keyValuePair.Key, 0f); }
                        else if (keyValuePair.Value == typeof(Double)) { item.AddIfNotExists(keyValuePair.Key, 0d); }
                        else if (keyValuePair.Value == typeof(Char)) { item.AddIfNotExists(keyValuePair.Key, Char.MinValue); }
                        else if (keyValuePair.Value == typeof(String)) { item.AddIfNotExists(keyValuePair.Key, String.Empty); }
                        else if (keyValuePair.Value == typeof(DateTime?)) { item.AddIfNotExists(keyValuePair.Key, null); }
                    }
                }
            }

            // Reorder property order to make some columns always show first
            
            if (result.Count > 1)
            {
                // Runs only with two or more rows, so a single row keeps its build order. Unlisted
                // keys rank 6, the map's count, so they follow the listed ones, and OrderBy is
                // stable, so ties keep their order. E.g. cells DataName(1), DiscoveredType(0),
                // TimeStamp(6), Hostname(4) become DiscoveredType, DataName, Hostname, TimeStamp.
                List<KeyValuePair<string, object>> reorderedPropertiesList = result[0].OrderBy(pair => _defaultPropertyOrder.ContainsKey(pair.Key) ? _defaultPropertyOrder[pair.Key] : _defaultPropertyOrder.Count).ToList();
                // The sorted copy is taken with ToList before Clear, because the query reads the
                // row lazily; clearing first would lose every cell.
                result[0].Clear();

                foreach (KeyValuePair<string, object> keyValuePair in reorderedPropertiesList)
                {
                    result[0].Add(keyValuePair.Key, keyValuePair.Value);
                }
            }
            
            return result;
        }

        public ListFilter LoadListFilter()
        {
            // Yields null when there is no session.
            return Session?.DiscoveryHandler.GetDiscoveryListFilter(false);
        }

        public int GetRecordsCount()
        {
            var session = Session;
            if (session == null) return 0;

            // Uses the same Filter object as the last fetch, including any First value
            // GetDiscoveredItems wrote into it.
            return session.DataHandler.GetRecordsCount(JalrotorEntityObjectType.EntityObjectTypeDiscoveredContainer, Filter);
        }

        public void DeleteDiscoveredContainers(IList<DynamicBindingItem<JalrotorDiscoveredAccountSource>> items)
        {
            // A null list throws before anything is deleted.
            if (items == null) { throw new ArgumentNullException(nameof(items)); }

            // Ids are collected before the handler call, so every item must wrap a source; a null
            // DynamicDataObject throws NullReferenceException here.
            List<Guid> list = items.Select(i => i.DynamicDataObject.Id).ToList();
            // Without a session the handler call is skipped, yet the UI update below still removes
            // the rows.
            Session?.DiscoveryHandler.DeleteDiscoveredContainers(list);

            // fire binding responses
            PsrBindableBase.RunOnUiThread(() =>
            {
                // Row removal runs inside the delegate handed to RunOnUiThread, after the handler
                // call has returned.
                foreach (DynamicBindingItem<JalrotorDiscoveredAccountSource> deletedItem in items)
                {
                    DiscoveredItemsSource.Remove(deletedItem);
                }

                // If the selection is empty at this point, the first remaining row that wraps a
                // source becomes the selection; with no such row, it stays empty.
                if (SelectedDiscoveredItems.Count == 0)
                {
                    DynamicBindingItem<JalrotorDiscoveredAccountSource> dynamicBindingItem = DiscoveredItemsSource.FirstOrDefault(i => i?.DynamicDataObject != null);
                    if (dynamicBindingItem != null)
                        SelectedDiscoveredItems.Add(dynamicBindingItem);
                }
            });
        }

        private static string GetDiscoveryRessourceText(string keyword)
        {
            // ResourceManager.GetString reads the current UI culture and returns null for a
            // missing key, which both callers treat as no text.
            return DiscoveryServiceResource.ResourceManager.GetString(keyword);
        }

        private static string GetDisplayTextForEnumString(string enumString)
        {
            // A resource text with a placeholder above {0} would make string.Format throw
            // FormatException, since only one argument is supplied.
            string stringResourceValue = GetDiscoveryRessourceText(enumString);

            // Missing resources fall back to the enum name itself. A text keyed by a class name may be the
            // format of a discovered item of that class ("User": "Running as '{0}'."): shown as a name, its
            // placeholder stays empty.
            return stringResourceValue != null ? string.Format(stringResourceValue, string.Empty) : enumString;
        }
    }
}
