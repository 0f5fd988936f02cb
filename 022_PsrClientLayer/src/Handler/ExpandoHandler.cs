/*
 * Turns server containers into dynamic ExpandoObject rows whose values are wrapper objects
 * carrying a display string and a type-specific comparison. Every row gets common fields such as
 * id, timestamps, organisation unit, tags and form name; password containers add one field per
 * item, forms and documents add their name. While filling rows the handler records a blank
 * instance for every field name it meets, and finally adds missing names to the first row, so that
 * row holds the union of all fields.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Dynamic;
using System.Linq;
using PsrClientLayer.Singletons;
using QuaveVia.PsrService;
using PsrServiceClientLayer.Service;
using JalrotorStringLib;
using System.Globalization;

namespace PsrClientLayer.Handler
{
    /// <summary>
    /// Common base: Value holds the display text and ToString returns it, which the comparisons
    /// below apply to their argument.
    /// </summary>
    public abstract class ExpandoBaseObject
    {
        public string Value { get; set; }

        public override string ToString()
        {
            return Value;
        }
    }

    public class ExpandoStringObject : ExpandoBaseObject, IComparable
    {
        public override string ToString()
        {
            return Value;
        }

        /// <summary>
        /// Ordinal, case-insensitive text comparison against the argument's ToString, with null on
        /// either side read as empty; Equals below builds on it, so "ABC" equals "abc".
        /// </summary>
        public int CompareTo(object obj)
        {
            var v = string.Compare(Value ?? string.Empty, obj?.ToString() ?? string.Empty, StringComparison.OrdinalIgnoreCase);

            return v;
        }

        public override bool Equals(object obj)
        {
            return this.CompareTo(obj) == 0 ? true : false;
        }

        public override int GetHashCode()
        {
            return Value?.GetHashCode() ?? 0;
        }
    }

    /// <summary>
    /// Numeric wrapper: when both sides parse as integers they compare as numbers, e.g. "10"
    /// against "9" gives 1 where text order would give a negative result.
    /// </summary>
    public class ExpandoIntObject : ExpandoBaseObject, IComparable
    {
        public int CompareTo(object obj)
        {
            // This value is compared with the argument, so the usual order is kept; e.g. Value "3"
            // against "5" gives -1.
            if (int.TryParse(obj?.ToString(), out int n))
            {
                if (int.TryParse(Value, out int m))
                {
                    var v = m.CompareTo(n);

                    return v;
                }

                // The argument is numeric but this value is not, so this value sorts after it.
                return 1;
            }
            else
            {
                // The argument is not an integer, so the comparison falls back to case-insensitive
                // text.
                var s = string.Compare(Value ?? string.Empty, obj?.ToString() ?? string.Empty, StringComparison.OrdinalIgnoreCase);

                return s;
            }
        }
    }

    /// <summary>
    /// Date wrapper: two blank values are equal and a blank own value sorts before anything;
    /// otherwise dates parsed with the current culture compare chronologically.
    /// </summary>
    public class ExpandoDateObject : ExpandoBaseObject, IComparable
    {
        public int CompareTo(object obj)
        {
            if (string.IsNullOrWhiteSpace(Value) && string.IsNullOrWhiteSpace(obj?.ToString()))
            {
                return 0;
            }

            if (string.IsNullOrWhiteSpace(Value))
            {
                return -1;
            }

            if (DateTime.TryParse(obj?.ToString(), out DateTime n))
            {
                if (DateTime.TryParse(Value, out DateTime m))
                {
                    // Own value compared against the argument, keeping the usual order as in the
                    // integer comparison.
                    var v = m.CompareTo(n);

                    return v;
                }

                // The argument is a date but this value is not, so this value sorts after it.
                return 1;
            }
            else
            {
                var s = string.Compare(Value ?? string.Empty, obj?.ToString() ?? string.Empty, StringComparison.OrdinalIgnoreCase);

                return s;
            }
        }
    }

    /// <summary>
    /// Holds a password item's quality number rather than the password, so it sorts numerically
    /// like an integer.
    /// </summary>
    public class ExpandoPasswordObject : ExpandoIntObject
    {
    }

    public class ExpandoHyperLinkObject : ExpandoStringObject
    {
    }

    public class ExpandoCheckBoxObject : ExpandoStringObject
    {
    }

    public class ExpandoDataTagsObject : ExpandoBaseObject, IComparable
    {
        public List<JalrotorDataTag> DataTags { get; set; }

        /// <summary>
        /// Only tag counts are compared, and more tags sort first: 3 tags against 1 gives -1. A
        /// non-tag argument gives 1, a null own list sorts after a non-null one, and equal counts
        /// are equal whatever the tags are.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (!(obj is ExpandoDataTagsObject dataTagsObject)) return 1;

            if (this.DataTags == null && dataTagsObject.DataTags == null)
                return 0;

            if (this.DataTags == null) return 1;

            if (dataTagsObject.DataTags == null) return -1;

            if (this.DataTags.Count == dataTagsObject.DataTags.Count)
                return 0;
            else if (this.DataTags.Count > dataTagsObject.DataTags.Count)
                return -1;
            else
                return 1;

        }
        /// <summary>
        /// Tag names are joined with no separator, and a tag without a Tag adds nothing.
        /// </summary>
        public override string ToString()
        {
            if (DataTags != null)
            {
                return DataTags.Aggregate(string.Empty, (current, dataTag) => current + dataTag.Tag?.Name);
            }

            return string.Empty;
        }
    }

    internal class ExpandoHandler : HandlerBase
    {
        #region Variables
        /// <summary>
        /// Field name mapped to a blank wrapper of the type first seen for it; filled across one
        /// ContainerToExpandoList call and cleared at its start.
        /// </summary>
        private readonly IDictionary<string, object> _allFields = new Dictionary<string, object>();
        #endregion

        public ExpandoHandler(SessionId sessionId, Connection connection) :
            base(sessionId, connection)
        {
        }
        /// <summary>
        /// Adds one entry per named container item; dots in names become {dot} and blank names are
        /// skipped. A later item with the same name overwrites the earlier entry.
        /// </summary>
        private void FillPasswordExpandoItem(ref IDictionary<string, object> expando, JalrotorContainer container)
        {
            if (container.Items == null)
            {
                return;
            }

            foreach (var containerItem in container.Items)
            {
                if (string.IsNullOrWhiteSpace(containerItem?.Name))
                {
                    continue;
                }

                var itemName = containerItem.Name.Replace(".", "{dot}");

                switch (containerItem.ContainerItemType)
                {
                    case JalrotorContainerItemType.ContainerItemText:
                    case JalrotorContainerItemType.File:
                    case JalrotorContainerItemType.ContainerItemList:
                    case JalrotorContainerItemType.ContainerItemUserName:
                    case JalrotorContainerItemType.ContainerItemPhone:
                    case JalrotorContainerItemType.ContainerItemIp:
                    case JalrotorContainerItemType.ContainerItemHostName:
                        expando[itemName] = new ExpandoStringObject { Value = containerItem.Value };
                        break;
                    case JalrotorContainerItemType.ContainerItemPassword:
                    case JalrotorContainerItemType.ContainerItemPasswordMemo:
                        expando[itemName] = new ExpandoPasswordObject
                        { Value = containerItem.Quality.ToString() };
                        break;
                    case JalrotorContainerItemType.ContainerItemDate:
                        expando[itemName] = new ExpandoDateObject
                        { Value = containerItem.ValueDate?.ToShortDateString() };
                        break;
                    case JalrotorContainerItemType.ContainerItemCheck:
                        expando[itemName] = new ExpandoCheckBoxObject
                        { Value = containerItem.ValueBool.ToString() };
                        break;
                    case JalrotorContainerItemType.ContainerItemUrl:
                    case JalrotorContainerItemType.ContainerItemEmail:
                        expando[itemName] = new ExpandoHyperLinkObject { Value = containerItem.Value };
                        break;
                    // Header items carry their own name as the value.
                    case JalrotorContainerItemType.ContainerItemHeader:
                        expando[itemName] = new ExpandoStringObject { Value = containerItem.Name };
                        break;
                    case JalrotorContainerItemType.ContainerItemMemo:
                        expando[itemName] = new ExpandoStringObject
                        { Value = containerItem.Value.ReplaceLineBreaks(" ") };
                        break;
                    case JalrotorContainerItemType.ContainerItemInt:
                        expando[itemName] = new ExpandoIntObject { Value = containerItem.ValueInt.ToString() };
                        break;
                    case JalrotorContainerItemType.ContainerItemDecimal:
                        expando[itemName] = new ExpandoStringObject { Value = containerItem.ValueDecimal.ToString() };
                        break;
                    // One-time password items get no entry, so the registration below skips them.
                    case JalrotorContainerItemType.ContainerItemOtp:
                        break;
                    default:
                        // Any item type not listed here aborts the whole conversion.
                        throw new ArgumentOutOfRangeException();
                }

                // Only the first type met for a name is recorded; Activator uses the parameterless
                // constructor, so the recorded instance has a null Value.
                if (!_allFields.ContainsKey(itemName) && expando.ContainsKey(itemName))
                {
                    _allFields[itemName] = Activator.CreateInstance(expando[itemName].GetType());
                }
            }
        }

        /// <summary>
        /// Builds one row per container in list order; an empty list returns an empty list.
        /// </summary>
        public List<ExpandoObject> ContainerToExpandoList(List<JalrotorContainer> containerList)
        {
            var returnedContainer = new List<ExpandoObject>();

            var organisationUnitHandler = new OrganisationUnitHandler(SessionId, Connection);

            // The session's organisation unit node list is passed to the name lookup for every
            // row.
            var orgUnitCache = SingletonOrganisationUnitNodesList.GetInstance(SessionId);

            // Clearing here keeps field names from an earlier call out of this result.
            _allFields.Clear();

            foreach (var container in containerList)
            {
                IDictionary<string, object> expListContainer = new ExpandoObject();

                // Fixed key holding the container id as text.
                expListContainer["bc2a41d46f494f23bdd9421a97da8df8"] = new ExpandoStringObject { Value = Convert.ToString(container.Id) };
                expListContainer["psrDataTimeStamp"] =
                    new ExpandoDateObject
                    { Value = container.TimeStamp.ToString("d", CultureInfo.CurrentCulture) };
                expListContainer["psrDataChangedOrganisationUnit"] =
                    new ExpandoStringObject
                    {
                        Value = organisationUnitHandler.GetCachedOrganisationUnitName(
                            container.ChangedOrganisationUnitId ?? Guid.Empty, orgUnitCache)
                    };
                // Stays null when there is no valid timestamp; otherwise the UTC value is shown as
                // a local short date.
                expListContainer["psrDataValidTimeStampUtc"] = container.ValidTimeStampUtc==null? null:
                    new ExpandoDateObject
                    { Value = container.ValidTimeStampUtc.Value.ToLocalTime().ToString("d", CultureInfo.CurrentCulture) };
                expListContainer["psrDataTags"] = new ExpandoDataTagsObject
                { DataTags = container.DataTags };
                expListContainer["psrFormular"] =
                    new ExpandoStringObject { Value = container.Info?.BaseContainerName };

                // Other container types get only the common fields above.
                switch (container.ContainerType)
                {
                    case JalrotorContainerType.ContainerPassword:
                        FillPasswordExpandoItem(ref expListContainer, container);
                        break;
                    case JalrotorContainerType.ContainerFormular:
                    case JalrotorContainerType.ContainerDocument:
                        expListContainer["psrDataName"] =
                            new ExpandoStringObject { Value = container.DataName() };
                        // Registered on every such container, unlike password items, which are
                        // registered once per name.
                        _allFields["psrDataName"] = new ExpandoStringObject();
                        break;
                }

                returnedContainer.Add((ExpandoObject)expListContainer);
            }

            // Only the first row is padded, and missing names receive the shared blank instances
            // from the map rather than copies.
            var firstExpando = returnedContainer.FirstOrDefault() as IDictionary<string, object>;
            if (firstExpando == null)
            {
                return returnedContainer;
            }

            foreach (var field in _allFields.Where(field => !firstExpando.ContainsKey(field.Key)))
            {
                firstExpando[field.Key] = field.Value;
            }

            return returnedContainer;
        }
    }
}
