/*
 * Converts data entities and containers into lists of ExpandoObject rows whose values are typed
 * cell objects; each cell keeps its text in Value and compares in its own way. DataToExpandoList
 * builds a fixed set of columns for each entity. ContainerToExpandoList adds columns by container
 * type, calls FillPasswordExpandoItem for password containers, and records in _allFields an empty
 * cell of each optional column's type. Once all rows are built, the first row gets those empty
 * cells for any keys it lacks, so it carries every column key seen in that call.
 */
using JalrotorStringLib;
using PelreTec;
using PelreTec.Structure;
using DalvoFen;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.Linq;

namespace TelneNia.Handler
{
    public class ExpandoStringObject : ExpandoBaseObject, IComparable
    {
        public override string ToString()
        {
            return Value;
        }

        /// <summary>
        /// A null argument compares as an empty string, and case is ignored, so "abc" and "ABC"
        /// compare as 0.
        /// </summary>
        public int CompareTo(object obj)
        {
            string toCompare = obj?.ToString() ?? string.Empty;
            return string.Compare(Value ?? string.Empty, toCompare, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            // Equality follows CompareTo, so it ignores case as well.
            return CompareTo(obj) == 0;
        }

        public override int GetHashCode()
        {
            return Value?.GetHashCode() ?? 0;
        }
    }

    public class ExpandoIntObject : ExpandoBaseObject, IComparable
    {
        public int CompareTo(object obj)
        {
            // A numeric comparison is used only when both sides parse as int. For example, "10"
            // against "9" gives 1 here, where an ordinal string comparison would put "10" first.
            if (int.TryParse(obj?.ToString(), out var intObjValue))
            {
                if (int.TryParse(Value, out var intValue))
                {
                    // This value is compared to the argument, so 3 against 5 gives -1 when 5 is
                    // the argument, which keeps the usual order.
                    return intValue.CompareTo(intObjValue);
                }

                // The argument is numeric but this value is not, so this value sorts after it. For
                // example, "abc" against "5" gives 1.
                return 1;
            }

            // If the argument is not an int, both sides fall back to a case-insensitive text
            // comparison, even when this value is numeric.
            var toCompare = obj?.ToString() ?? string.Empty;
            return string.Compare(Value ?? string.Empty, toCompare, StringComparison.OrdinalIgnoreCase);
        }
    }

    public class ExpandoDateObject : ExpandoBaseObject, IComparable
    {
        public int CompareTo(object obj)
        {
            // An empty or whitespace value equals an empty argument and sorts before any other
            // argument.
            if (string.IsNullOrWhiteSpace(Value))
            {
                if (string.IsNullOrWhiteSpace(obj?.ToString()))
                {
                    return 0;
                }

                return -1;
            }

            // DateTime.TryParse uses the current culture, which matches how ContainerToExpandoList
            // and DataToExpandoList format the time stamps.
            if (DateTime.TryParse(obj?.ToString(), out var dtObj))
            {
                if (DateTime.TryParse(Value, out var dt))
                {
                    // As with the integer cell, this value is compared to the argument, so the
                    // usual order is kept.
                    return dt.CompareTo(dtObj);
                }

                // The argument is a date but this non-empty value is not, so this value sorts
                // after it.
                return 1;
            }

            var toCompare = obj?.ToString() ?? string.Empty;
            return string.Compare(Value ?? string.Empty, toCompare, StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// Password cells hold the item's quality number (see FillPasswordExpandoItem), so they sort
    /// numerically through the integer comparison.
    /// </summary>
    public class ExpandoPasswordObject : ExpandoIntObject
    {
    }

    /// <summary>
    /// Differs from a string cell only by its type; it compares and prints the same way.
    /// </summary>
    public class ExpandoHyperLinkObject : ExpandoStringObject
    {
    }

    /// <summary>
    /// Holds the check state as text, for example "True", and compares as a string.
    /// </summary>
    public class ExpandoCheckBoxObject : ExpandoStringObject
    {
    }

    public class ExpandoDataTagsObject : ExpandoBaseObject, IComparable
    {
        public List<OmDataTag> DataTags { get; set; }

        /// <summary>
        /// Compares the current object to another object of the same type.
        /// </summary>
        /// <param name="obj">An object to compare with this object.</param>
        /// <remarks>A value that indicates the relative order of the objects being compared. The return value has the following meanings: Value Meaning  Less than zero This object is less than the obj parameter.  Zero This object is equal to obj.  Greater than zero This object is greater than obj.  </remarks>
        public int CompareTo(object obj)
        {
            // Any argument that is not a tag cell, null included, sorts this cell after it.
            if (obj is not ExpandoDataTagsObject comparingObject)
            {
                return 1;
            }

            // A null list sorts after any list, and two null lists are equal.
            if ((DataTags == null) && (comparingObject.DataTags == null))
            {
                return 0;
            }

            if (DataTags == null)
            {
                return 1;
            }

            if (comparingObject.DataTags == null)
            {
                return -1;
            }

            // Only the number of tags is compared, never the tags themselves. More tags sort
            // first: 3 tags against 1 gives -1, and 1 against 3 gives 1.
            if (DataTags.Count == comparingObject.DataTags.Count)
            {
                return 0;
            }

            return DataTags.Count > comparingObject.DataTags.Count ? -1 : 1;
        }

        public override string ToString()
        {
            // Tag names are joined with no separator, and a missing name adds nothing. For
            // example, tags "a" and "b" give "ab".
            return DataTags != null ? DataTags.Aggregate(string.Empty, (current, dataTag) => current + dataTag.Tag?.Name) : string.Empty;
        }
    }

    internal class ExpandoHandler : HandlerBase
    {
        /// <summary>
        /// Maps each optional column key to an empty cell of the type first seen for it.
        /// ContainerToExpandoList clears and refills it on every call, so overlapping calls on one
        /// handler would mix their column sets.
        /// </summary>
        private readonly IDictionary<string, object> _allFields = new Dictionary<string, object>();

        public ExpandoHandler(OmSessionId sessionId, OmConnection connection)
            : base(sessionId, connection)
        {
        }

        /// <summary>
        /// Builds one row per entity with the same keys each time, except that the valid time stamp
        /// key appears only when the entity has one. This method leaves _allFields untouched.
        /// </summary>
        public List<ExpandoObject> DataToExpandoList(List<OmDataEntity> dataList)
        {
            var result = new List<ExpandoObject>();
            var ouHandler = new OuHandler(SessionId, Connection);
            foreach (var data in dataList)
            {
                IDictionary<string, object> expando = new ExpandoObject();
                expando["bc2a41d46f494f23bdd9421a97da8df8"] = new ExpandoStringObject { Value = Convert.ToString(data.Id) };
                expando["psrDataTimeStamp"] = new ExpandoDateObject { Value = data.TimeStamp?.ToString(CultureInfo.CurrentCulture) };
                // A missing organisation unit id is looked up as Guid.Empty.
                expando["psrDataChangedOrganisationUnit"] = new ExpandoStringObject { Value = ouHandler.GetCachedOrganisationUnitName(data.ChangedOrganisationUnitId ?? Guid.Empty) };
                expando["psrDataName"] = new ExpandoStringObject { Value = data.DataName() };
                if (data.ValidTimeStamp != null)
                {
                    expando["psrDataValidTimeStampUtc"] = new ExpandoDateObject { Value = data.ValidTimeStamp.ToString() };
                }
                result.Add((ExpandoObject)expando);
            }

            return result;
        }

        /// <summary>
        /// Adds one cell per named container item to the row, choosing the cell type from the item
        /// type. An item whose name is null or blank is skipped.
        /// </summary>
        private void FillPasswordExpandoItem(ref IDictionary<string, object> expando, OmContainer container)
        {
            if (container?.Items == null)
            {
                return;
            }

            foreach (var item in container.Items)
            {
                if (string.IsNullOrWhiteSpace(item?.Name))
                {
                    continue;
                }

                // Dots in item names become "{dot}" in the key, so "a.b" is stored under
                // "a{dot}b". If two items share a name, the later one overwrites the earlier cell.
                var name = item.Name.Replace(".", "{dot}");
                switch (item.ContainerItemType)
                {
                    case OmContainerItem.OmContainerItemType.ContainerItemText:
                    case OmContainerItem.OmContainerItemType.ContainerItemEmail:
                    case OmContainerItem.OmContainerItemType.ContainerItemUserName:
                    case OmContainerItem.OmContainerItemType.ContainerItemPhone:
                    case OmContainerItem.OmContainerItemType.ContainerItemList:
                    case OmContainerItem.OmContainerItemType.ContainerItemIp:
                    case OmContainerItem.OmContainerItemType.ContainerItemHostName:
                    case OmContainerItem.OmContainerItemType.ContainerItemMemo:
                        {
                            expando[name] = new ExpandoStringObject { Value = item.Value };
                            break;
                        }
                    case OmContainerItem.OmContainerItemType.ContainerItemPassword:
                    case OmContainerItem.OmContainerItemType.ContainerItemPasswordMemo:
                        {
                            // Password cells store the item's quality, not its value.
                            expando[name] = new ExpandoPasswordObject { Value = item.Quality.ToString() };
                            break;
                        }
                    case OmContainerItem.OmContainerItemType.ContainerItemDate:
                        {
                            // The date is formatted as a short date in the current culture; a
                            // missing date leaves Value null.
                            expando[name] = new ExpandoDateObject
                            {
                                Value = item.ValueDate?.ToShortDateString()
                            };
                            break;
                        }
                    case OmContainerItem.OmContainerItemType.ContainerItemCheck:
                        {
                            expando[name] = new ExpandoCheckBoxObject { Value = item.ValueBool.ToString() };
                            break;
                        }
                    case OmContainerItem.OmContainerItemType.ContainerItemUrl:
                        {
                            expando[name] = new ExpandoHyperLinkObject { Value = item.Value };
                            break;
                        }
                    case OmContainerItem.OmContainerItemType.ContainerItemHeader:
                        {
                            // Header cells hold the item's original name, dots included, rather
                            // than its value.
                            expando[name] = new ExpandoStringObject { Value = item.Name };
                            break;
                        }
                    case OmContainerItem.OmContainerItemType.ContainerItemHtml:
                        {
                            expando[name] = new ExpandoStringObject { Value = item.Value.ReplaceLineBreaks(" ") };
                            break;
                        }
                    case OmContainerItem.OmContainerItemType.ContainerItemInt:
                        {
                            expando[name] = new ExpandoIntObject { Value = item.ValueInt.ToString() };
                            break;
                        }
                    case OmContainerItem.OmContainerItemType.ContainerItemDecimal:
                        {
                            expando[name] = new ExpandoStringObject { Value = item.ValueDecimal.ToString() };
                            break;
                        }
                    // These item types add no cell, so the check below does not register a column
                    // for them.
                    case OmContainerItem.OmContainerItemType.ContainerItemOtp:
                    case OmContainerItem.OmContainerItemType.ContainerItemCommand:
                        {
                            break;
                        }
                    default:
                        // Any other item type throws, which aborts the whole
                        // ContainerToExpandoList call.
                        throw new ArgumentOutOfRangeException();
                }

                // Only the first cell type seen for a name is registered. Activator.CreateInstance
                // builds an empty cell of that type, whose Value is left unset.
                if (!_allFields.ContainsKey(name) && expando.ContainsKey(name))
                {
                    dynamic toAddField = expando[name];
                    _allFields.Add(name, Activator.CreateInstance(toAddField.GetType()));
                }
            }
        }

        /// <summary>
        /// Builds one row per container and then fills in the first row's missing optional columns.
        /// Password containers without items are left out of the result entirely.
        /// </summary>
        public List<ExpandoObject> ContainerToExpandoList(List<OmContainer> containerList)
        {
            var result = new List<ExpandoObject>();
            var ouHandler = new OuHandler(SessionId, Connection);
            // Clearing ensures that only columns seen in this call are added to the first row.
            _allFields.Clear();

            foreach (var data in containerList)
            {
                IDictionary<string, object> expando = new ExpandoObject();
                expando["bc2a41d46f494f23bdd9421a97da8df8"] = new ExpandoStringObject { Value = Convert.ToString(data.Id) };
                expando["psrDataTimeStamp"] = new ExpandoDateObject { Value = data.TimeStamp?.ToString(CultureInfo.CurrentCulture) };
                expando["psrDataChangedOrganisationUnit"] = new ExpandoStringObject { Value = ouHandler.GetCachedOrganisationUnitName(data.ChangedOrganisationUnitId ?? Guid.Empty) };
                if (data.ValidTimeStamp != null)
                {
                    expando["psrDataValidTimeStampUtc"] = new ExpandoDateObject { Value = data.ValidTimeStamp.ToString() };
                }
                expando["psrDataTags"] = new ExpandoDataTagsObject { DataTags = data.DataTags };
                expando["psrFormular"] = new ExpandoStringObject { Value = data.Info?.BaseContainerName };

                switch (data.ContainerType)
                {
                    case OmContainerBase.OmContainerType.ContainerPassword:
                        {
                            if ((data.Items == null) || (data.Items.Count == 0))
                            {
                                // This continue moves to the next container, so the row is never
                                // added to the result.
                                continue;
                            }

                            FillPasswordExpandoItem(ref expando, data);
                            break;
                        }
                    case OmContainerBase.OmContainerType.ContainerDocument:
                    case OmContainerBase.OmContainerType.ContainerFormular:
                        {
                            // Only document and formular containers get a name column; other
                            // container types skip the switch without adding anything.
                            expando["psrDataName"] = new ExpandoStringObject { Value = data.DataName() };
                            break;
                        }
                }
                // Only these two keys and the password item columns are optional. The other fixed
                // keys are set on every row, so they need no placeholder.
                foreach (var key in new[] { "psrDataName", "psrDataValidTimeStampUtc" }.Where(key => expando.ContainsKey(key) && !_allFields.ContainsKey(key)))
                {
                    _allFields.Add(key, Activator.CreateInstance(expando[key].GetType()));
                }
                result.Add((ExpandoObject)expando);
            }

            IDictionary<string, object> firstExpando = result.FirstOrDefault();
            if (firstExpando == null)
            {
                return result;
            }

            // For example, if the first row is a password container and a later row is a formular,
            // the first row receives an empty psrDataName string cell.
            foreach (var field in _allFields.Where(field => !firstExpando.ContainsKey(field.Key)))
            {
                firstExpando[field.Key] = field.Value;
            }

            return result;
        }
    }
}
