/*
 * Imports form containers from CSV data. Each data row becomes a JalrotorContainer of type
 * ContainerFormular. Its Items column holds an encoded string that is split into rows and fields,
 * then mapped by position onto JalrotorContainerItem properties. Initialize loads the tag right
 * and the ids of existing policies from the session. GetContainerItems reads those ids, so policy
 * links only survive if Initialize has finished before the rows are parsed. RunCsvImport then adds
 * each container through the session's container handler and records a per-container error instead
 * of stopping the run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalrotorExceptionLib;
using PsrClientLayer.Base;
using PsrClientLayer.Extensions;
using PsrClientLayer.Handler;
using PsrClientLayer.Singletons;
using PrisaRio;
using AlleLio;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public class FormularImportWizardModel : ImportWizardModelBase<JalrotorContainer>
    {
        /// <summary>
        /// Stays false until Initialize reads the option. It becomes true only when the loaded
        /// option is non-null and true.
        /// </summary>
        private bool _userCanAddTag;
        /// <summary>
        /// Ids of the session's policies as loaded by Initialize, compared against each item's
        /// policy id while parsing.
        /// </summary>
        private List<Guid> _existingPolicyIds;

        public override string ImportTaskName => DynamicImportWizardViewResource.FormularImportTaskName;

        public override bool ConfigureParentOrganisationUnitId => false;

        public override bool UseDataRightTemplates => false;

        public override bool UserCanAddTag => _userCanAddTag;

        /// <summary>
        /// Runs as async void, so callers cannot await it, and any exception from either load is
        /// caught and traced rather than thrown. The loads run in order, so a failure in the
        /// tag-option load leaves _existingPolicyIds unset.
        /// </summary>
        public override async void Initialize()
        {
            try
            {
                var userCanAddTag = await LoadAsync(() => Session?.OptionHandler.GetBoolOption("UserRightOptionCanAddTag"));
                _userCanAddTag = userCanAddTag.HasValue && userCanAddTag.Value;
                // Raised by hand because UserCanAddTag has no setter that would notify on its own.
                OnPropertyChanged(nameof(UserCanAddTag));

                var currentPolicies = await LoadAsync(() =>
                {
                    var policies = Session?.PolicyHandler.GetPolicies();
                    return policies?.Select(p => p.Id).ToList();
                });
                _existingPolicyIds = currentPolicies;
            }
            catch (Exception e)
            {
                PsrTrace.ReportMessage(null, "Exception on UserCanAddTag", e, PsrTraceCategories.WpfAndUi);
            }
        }

        /// <summary>
        /// Throws a plausibility exception carrying the item name when the type text does not
        /// parse. That exception aborts parsing of the whole Items value, not just this item.
        /// </summary>
        private static JalrotorContainerItemType GetContainerItemType(string containerItemName, string plainText)
        {
            if (Enum.TryParse<JalrotorContainerItemType>(plainText, out var itemType))
            {
                return itemType;
            }

            throw new JalrotorExceptionPlausibility("The containerItem has no type!", JalrotorExceptionCode.PlausibilityTypeFalsePlausible)
            {
                PlausibilityField = nameof(JalrotorContainerItemType),
                PlausibilityObjectType = typeof(JalrotorContainerItemType),
                PlausibilityFieldValue = containerItemName
            };
        }

        /// <summary>
        /// Unlike the item type, an unparsable highlight is not an error and falls back to
        /// ContainerItemDescHighlightNone.
        /// </summary>
        private static MtoContainerItemDescHighlight GetContainerItemDescHighlight(string plainText)
        {
            return Enum.TryParse<MtoContainerItemDescHighlight>(plainText, out var desc) ? desc : MtoContainerItemDescHighlight.ContainerItemDescHighlightNone;
        }

        /// <summary>
        /// Splits the encoded Items text into rows of field strings: U+FD3E opens a row, U+FD3F
        /// closes it and U+058F separates fields at depth 1. Marks at deeper levels belong to the
        /// field text. With S, E and | for the three marks, S a | S x | y E E gives one row ["a",
        /// "x|y"], keeping the inner separator for list values.
        /// </summary>
        private static List<List<string>> GetContainerStringItems(string plainText)
        {
            var containerItemStarts = plainText.Count(c => c == '\uFD3E');
            var containerItemEnds = plainText.Count(c => c == '\uFD3F');
            // Only the totals of the two marks are compared before parsing starts.
            if (containerItemStarts != containerItemEnds)
            {
                throw new JalrotorException("The containeritems begin and end signs are of different count, therefore it is impossible to parse the containeritems!", JalrotorExceptionCode.ContainerItemLengthDifferent);
            }

            var result = new List<List<string>>();
            var containerElement = new List<string>();
            var loopElement = string.Empty;
            var loopDeepness = 0;
            foreach (var character in plainText)
            {
                switch (character)
                {
                    case '\uFD3E': loopDeepness++; break;
                    case '\uFD3F': //next element or next line
                        // Only the end mark that closes a depth-1 row flushes the pending field.
                        // Nested end marks are dropped like nested start marks, so only the
                        // separators stay in the field text.
                        if (loopDeepness == 1)
                        {
                            containerElement.Add(loopElement);
                            loopElement = string.Empty;
                        }
                        loopDeepness--;
                        // Clamped at zero so that a later start mark still opens depth 1.
                        if (loopDeepness < 0) loopDeepness = 0;
                        // A depth still above zero means a nested level closed, so the current row
                        // continues.
                        if (loopDeepness != 0) break;
                        result.Add(containerElement);
                        containerElement = new List<string>();
                        break;
                    case '\u058F': //containerItemSplit
                        // At depth 1 the separator ends a field. Inside a nested level it is kept
                        // as text.
                        if (loopDeepness == 1)
                        {
                            containerElement.Add(loopElement);
                            loopElement = string.Empty;
                            break;
                        }
                        loopElement += character;
                        break;
                    default: loopElement += character; break;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns an empty list for blank input or when no rows are found. Each row becomes one
        /// item whose Position is its row index, so the first row gets 0. Any row with a bad field
        /// count or item type throws, and no items are returned.
        /// </summary>
        private List<JalrotorContainerItem> GetContainerItems(string plainText)
        {
            var result = new List<JalrotorContainerItem>();
            if (string.IsNullOrWhiteSpace(plainText)) return result;
            var stringContainerItems = GetContainerStringItems(plainText);
            if (!stringContainerItems.Any()) return result;

            for (var i = 0; i < stringContainerItems.Count; i++)
            {
                var containerFieldRow = stringContainerItems[i];
                // The accepted counts are 20 (base fields), 21 (adds ValidTimeStamp at index 20)
                // and 26 (adds the typed default values at 21–25). ValidTimeStamp is read when
                // the count is 21 or 26.
                if ((containerFieldRow.Count != 20) &&
                    (containerFieldRow.Count != 21) &&
                    (containerFieldRow.Count != 26))
                    throw new JalrotorException("The Container-Item-Field-Count is invalid!", JalrotorExceptionCode.ContainerItemFieldCountInvalid);

                // Indexes 5, 13, 14, 15 and 18 are not read by this mapping.
                var containerItem = new JalrotorContainerItem { Name = containerFieldRow[0], Position = i };
                containerItem.ContainerItemType = GetContainerItemType(containerItem.Name, containerFieldRow[1]);
                containerItem.AllowOnlyGeneratedPasswords = GetBoolValue(containerFieldRow[2]);
                containerItem.AllowedChars = containerFieldRow[3];
                containerItem.CheckPolicy = GetBoolValue(containerFieldRow[4]);
                containerItem.ContainerItemDescHighlightType = GetContainerItemDescHighlight(containerFieldRow[6]);
                containerItem.Description = containerFieldRow[7];
                // List values arrive as the nested field at index 8, whose kept separators split
                // it into one entry per value, so x|y gives ["x", "y"]. Other item types leave
                // ListItems unset.
                if (containerItem.ContainerItemType == JalrotorContainerItemType.ContainerItemList)
                {
                    containerItem.ListItems = new List<string>();
                    containerItem.ListItems.AddRange(containerFieldRow[8].Split(new [] { '\u058F' }));
                }
                containerItem.Mandatory = GetBoolValue(containerFieldRow[9]);
                containerItem.MinLength = GetIntValue(containerFieldRow[10]);
                containerItem.MaxLength = GetIntValue(containerFieldRow[11]);
                // Policy links are kept only if the id is among the policies loaded in Initialize.
                // Unknown ids are dropped silently, not reported as errors. If Initialize failed
                // or has not finished, _existingPolicyIds is null and every policy id is dropped.
                var policyId = GetNullableGuidValue(containerFieldRow[12]);
                if (policyId != null && _existingPolicyIds != null && _existingPolicyIds.Contains(policyId.Value))
                {
                    containerItem.PolicyId = policyId;
                }
                containerItem.Regex = containerFieldRow[16];
                containerItem.SecretValueRequiredReason = GetBoolValue(containerFieldRow[17]);
                containerItem.TimeStamp = GetDateTimeValue(containerFieldRow[19]);
                if (containerFieldRow.Count >= 21)
                {
                    containerItem.ValidTimeStamp = GetNullableDateTimeValue(containerFieldRow[20]);
                }

                // Only the 26-field form carries the typed value fields, read from indexes 21 to
                // 25.
                if (containerFieldRow.Count == 26)
                {
                    containerItem.Value = containerFieldRow[21];
                    containerItem.ValueBool = GetBoolValue(containerFieldRow[22]);
                    containerItem.ValueDate = GetNullableDateTimeValue(containerFieldRow[23]);
                    containerItem.ValueDecimal = GetDecimalValue(containerFieldRow[24]);
                    containerItem.ValueInt = GetIntValue(containerFieldRow[25]);
                }

                result.Add(containerItem);
            }

            return result;
        }

        protected override string[] GetImportPropertyNames()
        {
            return new[] { nameof(JalrotorContainer.Name), nameof(JalrotorContainer.Description), nameof(JalrotorContainer.ContainerInfoConfig), nameof(JalrotorContainer.TimeStamp), nameof(JalrotorContainer.ValidTimeStamp), nameof(JalrotorContainer.Items) };
        }

        /// <summary>
        /// Maps one parsed data row by attribute name onto a new form container, and a null row
        /// yields null. Exceptions from parsing the Items value propagate to the caller.
        /// </summary>
        protected override JalrotorContainer AssignData(IDictionary<string, string> dataItem)
        {
            if (dataItem == null) return null;
            // The container type is fixed here, whatever the data holds.
            var container = new JalrotorContainer { ContainerType = JalrotorContainerType.ContainerFormular };
            container.Name = dataItem.ParseAttributeValue(nameof(JalrotorContainer.Name), s => s);
            container.Description = dataItem.ParseAttributeValue(nameof(JalrotorContainer.Description), s => s);
            container.ContainerInfoConfig =
                dataItem.ParseAttributeValue(nameof(JalrotorContainer.ContainerInfoConfig), s => s);
            container.TimeStamp = dataItem.ParseAttributeValue(nameof(JalrotorContainer.TimeStamp), GetDateTimeValue);
            container.ValidTimeStamp =
                dataItem.ParseAttributeValue(nameof(JalrotorContainer.ValidTimeStamp), GetNullableDateTimeValue);
            var items = dataItem.ParseAttributeValue(nameof(JalrotorContainer.Items), s => s);
            container.Items = GetContainerItems(items);
            return container;
        }

        /// <summary>
        /// Each container is handled in its own try block. A failure is recorded with the
        /// container's name and id, and the loop goes on with the next container.
        /// </summary>
        protected override void RunCsvImport(ProgressTask task, IList<JalrotorContainer> items)
        {
            foreach (var container in items)
            {
                try
                {
                    task.SetProgressInfo(string.Format(DynamicImportWizardViewResource.ProgressImportUser, container.ExtendedDataName()));
                    // Tags are set on the container before it is sent to the session.
                    SetDataTags(container);
                    var newContainer = Session?.ContainerHandler.AddContainer(container);
                    // The add event is published through RunOnUiThread so that subscribers receive
                    // it on the UI thread.
                    PsrBindableBase.RunOnUiThread(() => CurrentSession.Aggregators?.PublishAddEvent(SessionId, newContainer));
                }
                catch (Exception e)
                {
                    task.AddError(ExceptionHelper.GetExceptionText(e), container.ExtendedDataName(), container.Id);
                }
            }
        }
    }
}
