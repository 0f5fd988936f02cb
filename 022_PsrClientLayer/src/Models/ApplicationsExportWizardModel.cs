/*
 * Exports application records: it shows a sample preview of the delimited output, fetches
 * applications through the session, and writes the items passed to RunCsvExport into one CSV file.
 * RunCsvExport checks the target folder, the user's export option and the item list. It then fills
 * a two-dimensional string grid with one row per application and one column per field from
 * GetImportFields, mapped through GetCsvColumnHeaders. The Convert* helpers flatten typed settings
 * (SSO, RDP, SSH, web fill scripts, SAML) into nested delimited strings through the inherited
 * WriteProperty, and ConvertApplicationSettings is their entry point. Formatting depends on the
 * inherited TextQualifier and SelectedSeparator, which RefreshPreview also reads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using JalrotorClipboardLib;
using JalrotorExceptionLib;
using AlleRo;
using WelroDex;
using IxleTia;
using PsrClientLayer.Base;
using PsrClientLayer.Extensions;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia;
using QuaveVia.PsrService;
using PsrSsoLib;
using PsrSsoLib.BrowserExtensions;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Specialises the generic export wizard for JalrotorApplication records filtered by
    /// ListFilter. The export path, the formatting settings, the preview list and the CSV helpers
    /// used here are all inherited members.
    /// </summary>
    public class ApplicationsExportWizardModel
        : ExportWizardModelBase<JalrotorApplication, ListFilter>
    {
        /// <summary>
        /// Both texts come from the application export resource class; as overrides, where they are
        /// displayed is decided by the base.
        /// </summary>
        public override string ExportFilesDescription => ApplicationsExportWizardViewRessource.ExportFilesDescription;
        public override string ExportTaskName => ApplicationsExportWizardViewRessource.OrganisationUnitExportTaskName;

        /// <summary>
        /// Creates the preview strings list
        /// </summary>
        public override void RefreshPreview()
        {
            // Clearing first means repeated refreshes replace the preview instead of adding more
            // lines to it.
            PreviewItems.Clear();

            // The captions use the same field list that defines the CSV columns, so the preview
            // header lists the fields in the same order as the export.
            var headerItems = GetImportFields();

            // add the text qualifier around the headers
            if (TakeColumnCaption)
            {
                var text = string.Empty;

                for (var i = 0; i < headerItems.Length; i++)
                {
                    var headerItem = headerItems[i];
                    // The caption is looked up by the resource name "Column_" plus the field name,
                    // e.g. Column_ApplicationType, in the application export resource type.
                    var header = LanguageHelper.GetStringResourceByName(
                        "Column_" + headerItem,
                        typeof(ApplicationsExportWizardViewRessource)
                    );

                    // The separator is left off after the last header, so the six fields give six
                    // qualified captions joined by five separators.
                    if (i == headerItems.Length - 1)
                        text += TextQualifier + header + TextQualifier;
                    else
                        text += TextQualifier + header + TextQualifier + SelectedSeparator;
                }

                // The header line is added only when TakeColumnCaption is set; otherwise the
                // preview starts directly with the sample rows.
                PreviewItems.Add(text);
            }
// @formatter:off
            PreviewItems.Add(TextQualifier + "Remote Server 001"    + TextQualifier + SelectedSeparator + TextQualifier + "Remote Host - 001" + TextQualifier + SelectedSeparator + TextQualifier + "JalrotorApplicationRdp" + TextQualifier + SelectedSeparator + TextQualifier + "{\"$type\":\"QuaveVia.MtoRdpSettings, QuaveVia...}"      + TextQualifier + SelectedSeparator + TextQualifier + "03.05.2017 16:35" + TextQualifier);
            // These fixed sample rows, together with the one above, are not read from data. Only
            // the qualifier and separator around their values follow the current settings, so the
            // preview reflects the chosen format.
            PreviewItems.Add(TextQualifier + "Remote Shell 002"     + TextQualifier + SelectedSeparator + TextQualifier + "Remote Host - 002" + TextQualifier + SelectedSeparator + TextQualifier + "JalrotorApplicationSsh" + TextQualifier + SelectedSeparator + TextQualifier + "{\"$type\":\"QuaveVia.MtoSshSettings, QuaveVia...}"      + TextQualifier + SelectedSeparator + TextQualifier + "03.05.2017 16:36" + TextQualifier);
            PreviewItems.Add(TextQualifier + "App 003"              + TextQualifier + SelectedSeparator + TextQualifier + "Single Sign On App - 003" + TextQualifier + SelectedSeparator + TextQualifier + "JalrotorApplicationSso" + TextQualifier + SelectedSeparator + TextQualifier + "{\"$type\":\"PsrSsoLib.SsoConfig, PsrSsoLib...}"      + TextQualifier + SelectedSeparator + TextQualifier + "03.05.2017 16:37" + TextQualifier);
            PreviewItems.Add(TextQualifier + "Google.de"            + TextQualifier + SelectedSeparator + TextQualifier + "Google.de Login" + TextQualifier + SelectedSeparator + TextQualifier + "JalrotorApplicationWeb" + TextQualifier + SelectedSeparator + TextQualifier + "{\"$type\":\"PsrSsoLib.BrowserExtensions.FillScript, PsrSsoLib...}"      + TextQualifier + SelectedSeparator + TextQualifier + "03.05.2017 16:38" + TextQualifier);
            PreviewItems.Add(TextQualifier + "Web.de"               + TextQualifier + SelectedSeparator + TextQualifier + "Web.de Login" + TextQualifier + SelectedSeparator + TextQualifier + "JalrotorApplicationWeb" + TextQualifier + SelectedSeparator + TextQualifier + "{\"$type\":\"PsrSsoLib.BrowserExtensions.FillScript, PsrSsoLib...}"      + TextQualifier + SelectedSeparator + TextQualifier + "03.05.2017 16:39" + TextQualifier);
// @formatter:on
        }

        #region GetData

        /// <summary>
        /// Counts application records through the data handler with the same filter type GetList
        /// uses. With no session the count is 0 rather than an exception.
        /// </summary>
        protected override int GetCount(ListFilter listFilter) => Session?.DataHandler.GetRecordsCount(JalrotorEntityObjectType.EntityObjectTypeApplication, listFilter) ?? 0;

        /// <summary>
        /// Returns null when there is no session or when the handler returns null. Otherwise the
        /// sequence is materialised with ToList.
        /// </summary>
        protected override IList<JalrotorApplication> GetList(ListFilter listFilter) => Session?.ApplicationHandler.GetApplicationList(listFilter)?.ToList();

        /// <summary>
        /// Only the application entity type is registered; the getter-only property is initialised
        /// once per instance.
        /// </summary>
        protected override JalrotorEntityObjectType[] EntityObjectTypes { get; } =
        {
            JalrotorEntityObjectType.EntityObjectTypeApplication
        };
        #endregion

        #region Ex-/Import

        /// <summary>
        /// This fixed order defines the CSV columns: Name is column 0, ApplicationSettings column 3
        /// and ValidTimeStamp column 5. RunCsvExport finds columns by these names via nameof, so
        /// each entry must equal the matching property name.
        /// </summary>
        private static string[] GetImportFields()
        {
            return new[]
            {
                "Name",
                "Description",
                "ApplicationType",
                "ApplicationSettings",
                "TimeStamp",
                "ValidTimeStamp"
            };
        }

        /// <summary>
        /// Maps each field name to its column index, e.g. ApplicationType to 2. ToDictionary throws
        /// on a duplicate name, and Array.IndexOf returns the first match, so the names must stay
        /// unique.
        /// </summary>
        private static Dictionary<string, int> GetCsvColumnHeaders()
        {
            var importFields = GetImportFields();
            return importFields.ToDictionary(d => d, d => Array.IndexOf(importFields, d));
        }

        /// <summary>
        /// Flattens SSO execute items into one string by writing each item's six properties through
        /// WriteProperty. Null or empty input gives an empty string, which the caller embeds
        /// unchanged.
        /// </summary>
        private string ConvertSsoExecuteItems(IReadOnlyCollection<SsoExecuteItem> ssoExecuteItems)
        {
            if (ssoExecuteItems == null || ssoExecuteItems.Count == 0)
                return string.Empty;

            var strBUilder = new StringBuilder();

            foreach (var ssoExecuteItem in ssoExecuteItems)
            {
                // Each item's first property is written with the second argument true, and its
                // last with the third argument true. Every item therefore opens and closes with
                // the same flag pattern, not only the first and last items of the collection.
                WriteProperty(strBUilder, ssoExecuteItem.DisplayText, true, false, true);
                WriteProperty(strBUilder, ssoExecuteItem.Mode.ToString());
                WriteProperty(strBUilder, ssoExecuteItem.ExecuteType.ToString());
                WriteProperty(strBUilder, ssoExecuteItem.ItemGuid.ToString());
                WriteProperty(strBUilder, ssoExecuteItem.ItemValue);
                WriteProperty(strBUilder, ssoExecuteItem.ItemType.ToString(), false, true, true);
            }

            return strBUilder.ToString();
        }

        /// <summary>
        /// Flattens SSO config items. Each item's nested execute items are converted first by
        /// ConvertSsoExecuteItems and then appended as that item's final property.
        /// </summary>
        private string ConvertSsoConfigItems(IReadOnlyCollection<SsoConfigItem> ssoConfigItems)
        {
            if (ssoConfigItems == null || ssoConfigItems.Count == 0)
                return string.Empty;

            var strBuilder = new StringBuilder();

            foreach (var ssoConfigitem in ssoConfigItems)
            {
                WriteProperty(strBuilder, ssoConfigitem.DisplayText, true, false, true);
                WriteProperty(strBuilder, ssoConfigitem.Mode.ToString());
                WriteProperty(strBuilder, ssoConfigitem.ClickPosition.ToString());
                // The null-conditional calls turn a missing optional member into a null value
                // instead of throwing.
                WriteProperty(strBuilder, ssoConfigitem.ClickPositionBitmap?.ToString());
                WriteProperty(strBuilder, ssoConfigitem.LastExecute?.ToString());
                WriteProperty(strBuilder, ssoConfigitem.Tag?.ToString());
                WriteProperty(strBuilder, ssoConfigitem.Window?.ToString());

                var executeItems = ConvertSsoExecuteItems(ssoConfigitem.ExecuteItems);
                // The already composed execute-items string is written with the last-position flag
                // true and the qualifier flag false, unlike the scalar fields above it.
                WriteProperty(strBuilder, executeItems, false, true, false);
            }

            return strBuilder.ToString();
        }

        /// <summary>
        /// Writes the DOM element's fields in a fixed order, so a reader of the export must use the
        /// same order. A null element yields an empty string.
        /// </summary>
        private string ConvertDomElement(DomElement domElement)
        {
            if (domElement == null)
                return string.Empty;

            var strBuilder = new StringBuilder();

            WriteProperty(strBuilder, domElement.Index.ToString(), true, false, true);
            WriteProperty(strBuilder, domElement.Tag);
            WriteProperty(strBuilder, domElement.Id);
            WriteProperty(strBuilder, domElement.Text);
            WriteProperty(strBuilder, domElement.Name);
            WriteProperty(strBuilder, domElement.ClassName);
            WriteProperty(strBuilder, domElement.Href);
            WriteProperty(strBuilder, domElement.Type);
            WriteProperty(strBuilder, domElement.FormName);
            WriteProperty(strBuilder, domElement.FormId);
            WriteProperty(strBuilder, domElement.FormIndex.ToString());
            WriteProperty(strBuilder, domElement.ParentFormIndex.ToString());
            WriteProperty(strBuilder, domElement.TagIndex.ToString());
            WriteProperty(strBuilder, domElement.Url);
            WriteProperty(strBuilder, domElement.Host);
            WriteProperty(strBuilder, domElement.Value);
            // Screen coordinates are formatted with the current culture, so their text follows the
            // exporting machine's regional settings rather than an invariant format.
            WriteProperty(
                strBuilder,
                domElement.ScreenLeft.ToString(CultureInfo.CurrentCulture)
            );
            WriteProperty(
                strBuilder,
                domElement.ScreenTop.ToString(CultureInfo.CurrentCulture)
            );
            WriteProperty(strBuilder, domElement.Alt);
            WriteProperty(strBuilder, domElement.Title);
            WriteProperty(strBuilder, domElement.DefaultValue, false, true, true);

            return strBuilder.ToString();
        }

        /// <summary>
        /// Flattens the templates of a web fill script. Each template contributes its value,
        /// command, delay, HTML element text and a nested string built by ConvertDomElement.
        /// </summary>
        private string ConvertFillTemplates(FillTemplate[] fillTemplates)
        {
            if (fillTemplates == null || fillTemplates.Length == 0)
                return string.Empty;

            var strBuilder = new StringBuilder();

            try
            {
                foreach (var fillTemplate in fillTemplates)
                {
                    WriteProperty(strBuilder, fillTemplate.Value, true, false, true);
                    WriteProperty(strBuilder, fillTemplate.Command);
                    WriteProperty(strBuilder, fillTemplate.Delay.ToString());
                    // This call passes false for both position flags and leaves the qualifier
                    // parameter at its default.
                    WriteProperty(strBuilder, fillTemplate.HtmlElement?.ToString(), false, false);
                    var domElement = ConvertDomElement(fillTemplate.PsrElement);
                    WriteProperty(strBuilder, domElement, false, true, false);
                }
            }
            catch (Exception e)
            {
                // Any exception is printed to the console and then rethrown unchanged. The caller
                // still sees the failure, and the partly built string is discarded.
                Console.WriteLine(e);
                throw;
            }

            return strBuilder.ToString();
        }

        /// <summary>
        /// Converts an application's typed settings into one delimited string: each type case
        /// collects name/value pairs, and the loop at the end writes them. If GetSettings returns
        /// null the list stays empty and the result is an empty string. An application type not
        /// handled by the switch throws ArgumentOutOfRangeException.
        /// </summary>
        private string ConvertApplicationSettings(JalrotorApplication application)
        {
            // The first tuple item is a field name. The loop below reads it only to decide on
            // escaping, so names never appear in the output, only values.
            var propertyValues = new List<Tuple<string, string>>();
            switch (application.ApplicationType)
            {
                case JalrotorApplicationType.MtoApplicationSso:
                    var ssoConfig = application.GetSettings<PsrSsoLib.SsoConfig>();
                    if (ssoConfig != null)
                    {
                        propertyValues.Add(new Tuple<string, string>("Application", ssoConfig.Application));
                        propertyValues.Add(new Tuple<string, string>("Title", ssoConfig.Title));
                        propertyValues.Add(new Tuple<string, string>("ExecuteApplication", ssoConfig.ExecuteApplication));
                        propertyValues.Add(new Tuple<string, string>("ExecuteParameters", ssoConfig.ExecuteParameters));
                        // Items holds a string already formatted by ConvertSsoConfigItems, which
                        // the final loop writes without escaping or qualifier.
                        var items = ConvertSsoConfigItems(ssoConfig.Items);
                        propertyValues.Add(new Tuple<string, string>("Items", items));
                    }
                    break;
                case JalrotorApplicationType.MtoApplicationRdp:
                    var jalrotorRdpSettings = application.GetSettings<QuaveVia.MtoRdpSettings>();
                    if (jalrotorRdpSettings != null)
                    {
                        // Numeric, boolean and enum settings are turned into text with ToString,
                        // so enums appear by member name and booleans as True or False.
                        propertyValues.Add(new Tuple<string, string>("Server", jalrotorRdpSettings.Server));
                        propertyValues.Add(new Tuple<string, string>("IpAddress", jalrotorRdpSettings.IpAddress));
                        propertyValues.Add(new Tuple<string, string>("Port", jalrotorRdpSettings.Port.ToString()));
                        propertyValues.Add(new Tuple<string, string>("Domain", jalrotorRdpSettings.Domain));
                        propertyValues.Add(new Tuple<string, string>("UserName", jalrotorRdpSettings.UserName));
                        propertyValues.Add(new Tuple<string, string>("Password", jalrotorRdpSettings.Password));
                        propertyValues.Add(new Tuple<string, string>("WindowStartMode", jalrotorRdpSettings.WindowStartMode.ToString()));
                        propertyValues.Add(new Tuple<string, string>("AudioRedirectionMode", jalrotorRdpSettings.AudioRedirectionMode.ToString()));
                        propertyValues.Add(new Tuple<string, string>("AuthenticationLevel", jalrotorRdpSettings.AuthenticationLevel.ToString()));
                        propertyValues.Add(new Tuple<string, string>("ColorDepth", jalrotorRdpSettings.ColorDepth.ToString()));
                        propertyValues.Add(new Tuple<string, string>("ConnectToAdministerServer", jalrotorRdpSettings.ConnectToAdministerServer.ToString()));
                        propertyValues.Add(new Tuple<string, string>("DesktopHeight", jalrotorRdpSettings.DesktopHeight.ToString()));
                        propertyValues.Add(new Tuple<string, string>("DesktopWidth", jalrotorRdpSettings.DesktopWidth.ToString()));
                        propertyValues.Add(new Tuple<string, string>("DisplayConnectionBar", jalrotorRdpSettings.DisplayConnectionBar.ToString()));
                        propertyValues.Add(new Tuple<string, string>("EnableAutoReconnect", jalrotorRdpSettings.EnableAutoReconnect.ToString()));
                        propertyValues.Add(new Tuple<string, string>("EnableCredSspSupport", jalrotorRdpSettings.EnableCredSspSupport.ToString()));
                        propertyValues.Add(new Tuple<string, string>("AudioRedirectionMode", jalrotorRdpSettings.AudioRedirectionMode.ToString()));
                        propertyValues.Add(new Tuple<string, string>("EnableWindowsKey", jalrotorRdpSettings.EnableWindowsKey.ToString()));
                        propertyValues.Add(new Tuple<string, string>("KeyboardHookMode", jalrotorRdpSettings.KeyboardHookMode.ToString()));
                        propertyValues.Add(new Tuple<string, string>("RecordSession", jalrotorRdpSettings.RecordSession.ToString()));
                        propertyValues.Add(new Tuple<string, string>("RedirectDrives", jalrotorRdpSettings.RedirectDrives.ToString()));
                        propertyValues.Add(new Tuple<string, string>("RedirectPorts", jalrotorRdpSettings.RedirectPorts.ToString()));
                        propertyValues.Add(new Tuple<string, string>("RedirectPrinters", jalrotorRdpSettings.RedirectPrinters.ToString()));
                        propertyValues.Add(new Tuple<string, string>("RedirectSmartCards", jalrotorRdpSettings.RedirectSmartCards.ToString()));
                        propertyValues.Add(new Tuple<string, string>("SmartSizing", jalrotorRdpSettings.SmartSizing.ToString()));
                        propertyValues.Add(new Tuple<string, string>("GatewayUsageMethod", jalrotorRdpSettings.GatewayUsageMethod.ToString()));
                        propertyValues.Add(new Tuple<string, string>("GatewayHostName", jalrotorRdpSettings.GatewayHostName));
                        propertyValues.Add(new Tuple<string, string>("GatewayBypassLocalAddresses", jalrotorRdpSettings.GatewayBypassLocalAddresses.ToString()));
                        propertyValues.Add(new Tuple<string, string>("GatewayProfileUsageMethod", jalrotorRdpSettings.GatewayProfileUsageMethod.ToString()));
                        propertyValues.Add(new Tuple<string, string>("GatewayCredsSource", jalrotorRdpSettings.GatewayCredsSource.ToString()));
                        propertyValues.Add(new Tuple<string, string>("GatewayDomain", jalrotorRdpSettings.GatewayDomain));
                        propertyValues.Add(new Tuple<string, string>("GatewayUsername", jalrotorRdpSettings.GatewayUsername));
                        propertyValues.Add(new Tuple<string, string>("GatewayPassword", jalrotorRdpSettings.GatewayPassword));
                    }
                    break;
                case JalrotorApplicationType.MtoApplicationSsh:
                    var jalrotorSshSettings = application.GetSettings<MtoSshSettings>();
                    if (jalrotorSshSettings != null)
                    {
                        propertyValues.Add(new Tuple<string, string>("IsTelnetConnection", jalrotorSshSettings.IsTelnetConnection.ToString()));
                        propertyValues.Add(new Tuple<string, string>("Password", jalrotorSshSettings.Password));
                        propertyValues.Add(new Tuple<string, string>("Port", jalrotorSshSettings.Port.ToString()));
                        propertyValues.Add(new Tuple<string, string>("PrivateKeyFilePath", jalrotorSshSettings.PrivateKeyFilePath));
                        propertyValues.Add(new Tuple<string, string>("RecordSession", jalrotorSshSettings.RecordSession.ToString()));
                        propertyValues.Add(new Tuple<string, string>("Server", jalrotorSshSettings.Server));
                        propertyValues.Add(new Tuple<string, string>("Username", jalrotorSshSettings.Username));
                        propertyValues.Add(new Tuple<string, string>("WindowStartMode", jalrotorSshSettings.WindowStartMode.ToString()));
                    }
                    break;
                case JalrotorApplicationType.MtoApplicationWeb:
                    var jalrotorFillScript = application.GetSettings<FillScript>();
                    if (jalrotorFillScript != null)
                    {
                        propertyValues.Add(new Tuple<string, string>("Title", jalrotorFillScript.Title));
                        propertyValues.Add(new Tuple<string, string>("Url", jalrotorFillScript.Url));
                        propertyValues.Add(new Tuple<string, string>("Url", jalrotorFillScript.IsUrlRegex.ToString()));
                        // A null Templates value is still added as an entry, which keeps the
                        // number of written values the same. Otherwise the collection is cast with
                        // as, which yields null for any type other than an array, and
                        // ConvertFillTemplates then returns an empty string.
                        if (jalrotorFillScript.Templates == null)
                        {
                            propertyValues.Add(new Tuple<string, string>("Templates", null));
                        }
                        else
                        {
                            var fillTemplates = jalrotorFillScript.Templates as FillTemplate[];
                            var fillTemplatesString = ConvertFillTemplates(fillTemplates);
                            propertyValues.Add(new Tuple<string, string>("Templates", fillTemplatesString));
                        }
                    }
                    break;
                case JalrotorApplicationType.MtoApplicationSaml:
                    var jalrotorSamlSettings = application.GetSettings<MtoSamlSettings>();
                    if (jalrotorSamlSettings != null)
                    {
                        propertyValues.Add(new Tuple<string, string>("ConfigContent", jalrotorSamlSettings.ConfigContent));
                    }
                    break;
                default:
                    // Any application type not listed above stops the conversion with this
                    // exception instead of returning an empty string.
                    throw new ArgumentOutOfRangeException(
                        nameof(application.ApplicationType),
                        application.ApplicationType,
                        null
                    );
            }

            var result = new StringBuilder();
            // The position flags come from the list index: with three entries, i=0 is first and
            // i=2 is last. With the single SAML entry, both flags are true on the same call.
            var lastIndex = propertyValues.Count - 1;
            for (var i = 0; i < propertyValues.Count; i++)
            {
                var propertyValue = propertyValues[i];
                var isFirst = i == 0;
                var isLast = i == lastIndex;
                // Only Templates and Items carry nested strings built above, so only they skip
                // escaping and qualifiers. Every other value goes through EscapeTextQualifier
                // first.
                var hasTextQualifier = propertyValue.Item1 != "Templates" && propertyValue.Item1 != "Items";
                var value = hasTextQualifier ? EscapeTextQualifier(propertyValue.Item2) : propertyValue.Item2;
                WriteProperty(result, value, isFirst, isLast, hasTextQualifier);
            }

            return result.ToString();
        }


        /// <summary>
        /// Runs through all selected applications and builds the exportdata output for the exportfile.
        /// </summary>
        /// <param name="items">A list of applications</param>
        /// <param name="task"> </param>
        protected override void RunCsvExport(IList<JalrotorApplication> items, ProgressTask task)
        {
            // These checks run before any work, in this order: the folder exists, the folder is
            // writable, the user's export option is enabled (false when unset), and at least one
            // item was passed. Each failed check throws a JalrotorException.
            if (!DoesDirectoryExists(ExportPath))
                throw new JalrotorException("Invalid export path!", JalrotorExceptionCode.InvalidCleanupPath);

            if (!HasWriteAccessToFolder(ExportPath))
                throw new JalrotorException("Not write access to the export path!", JalrotorExceptionCode.NoWriteAccessToFolder);

            if (!Session.OptionHandler.GetBoolOption("UserRightOptionExport", false))
                throw new JalrotorException(
                    "No right to export!",
                    JalrotorExceptionCode.DoesNotHasRightForOperation
                );

            if (items == null || items.Count == 0)
                throw new JalrotorException("RunCsvExport - No Items", JalrotorExceptionCode.NullOrEmptyEntity);

            task.SetProgressInfo(ApplicationsExportWizardViewRessource.ProgressPrepareOrganisationUnits, true);

            // The column map holds six entries: its count sets the grid width, and its keys become
            // the header list passed to GetCsvExportText.
            var headersHashSet = GetCsvColumnHeaders();

            // handle the applications
            var exportData = new string[items.Count, headersHashSet.Count];
            // The row counter is shared by all callbacks and advanced in finally. A failing item
            // therefore still uses up its row, and the following rows keep their positions in the
            // order the callbacks run.
            var index = 0;
            task.Foreach(
                items,
                (application, handle) => {
                    try
                    {
                        // An item without the per-object export right throws here. The catch below
                        // records the failure and blanks the row instead of stopping the whole
                        // export.
                        if (!application.CheckRights(SessionId, Rights.RightExport))
                            throw new JalrotorExceptionRight("VerifyObjectRight: No export right", JalrotorExceptionCode.DoesNotHasObjectRight);

                        // Each value goes to the column whose name equals the property name given
                        // by nameof. For example, ApplicationType goes to column 2 as the enum
                        // name, both timestamps use the current culture, and a null ValidTimeStamp
                        // leaves column 5 null.
                        var strProperties = new List<Tuple<string, string>>
                        {
                            new Tuple<string, string>(nameof(application.Name), application.Name),
                            new Tuple<string, string>(nameof(application.Description), application.Description),
                            new Tuple<string, string>(nameof(application.ApplicationType), application.ApplicationType.ToString()),
                            new Tuple<string, string>(nameof(application.TimeStamp), application.TimeStamp.ToString(CultureInfo.CurrentCulture)),
                            new Tuple<string, string>(nameof(application.ValidTimeStamp), application.ValidTimeStamp?.ToString(CultureInfo.CurrentCulture))
                        };
                        // The settings column takes the application's stored ApplicationSettings
                        // string as it is, without further formatting here.
                        strProperties.Add(new Tuple<string, string>(nameof(application.ApplicationSettings), application.ApplicationSettings));
                        foreach (var propValue in strProperties)
                        {
                            var header = propValue.Item1;
                            var value = propValue.Item2;
                            // A header missing from the map would throw KeyNotFoundException,
                            // which the catch turns into a blank row.
                            exportData[index, headersHashSet[header]] = value;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The handle records the failure for this application. Every cell of the
                        // row is then set back to null, so values written before the failure are
                        // not exported.
                        handle.ExceptionHappened(application, ex);
                        for (var i = 0; i < headersHashSet.Count; i++)
                            exportData[index, i] = null;
                    }
                    finally
                    {
                        index++;
                    }

                    // The logbook entry comes after the try block, so it is written for failed
                    // items too, unless ExceptionHappened itself throws.
                    LogbookHelper.AddLogbookEntry(
                        SessionId,
                        JalrotorLogbookEvent.MtoLogbookEventExport,
                        application.Id,
                        application.DataType(),
                        string.Empty
                    );
                },
                new ProgressLoopBehaviour<JalrotorApplication>
                {
                    DataProgressInfoSelector =
                        application => string.Format(
                            ApplicationsExportWizardViewRessource.ProgressOrganisationUnitItem,
                            application.DataName()
                        ),
                    DataNameSelector = application => string.Format(
                        ApplicationsExportWizardViewRessource.ErrorText,
                        application.DataName()
                    )
                },
                false
            );

            // create and write the export string
            var csvExportPath = ExportPath + @"\" + ApplicationsExportWizardViewRessource.CSVExportFilename;
            // The text is built from the header keys and the whole grid, including rows left null
            // by failures. It is written to the export path, joined with the resource file name by
            // a backslash, once after all items are processed.
            var csvContent = GetCsvExportText(headersHashSet.Keys.ToList(), exportData);

            WriteCsvTextToFile(csvExportPath, csvContent);
        }

        #endregion
    }
}
