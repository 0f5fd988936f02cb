using System;
using System.Collections.Generic;
using System.Linq;
using PsrClientLayer.Base;
using QuaveVia.PsrService;
using AlleLio;
using AlleLio.Language;
using MtoSerializationLib;
using System.Collections.ObjectModel;
using PsrSsoLib;
using PsrClientLayer.Singletons;
using PrisaRio;
using static QuaveVia.MtoSshSettings;
using static QuaveVia.MtoRdpSettings;
using JalrotorExceptionLib;
using System.Drawing;
using PsrClientLayer.Extensions;
using System.Runtime.Serialization.Json;
using PsrSsoLib.BrowserExtensions;
using QuaveVia;

namespace PsrClientLayer.Models
{
    /// <summary>
    ///     The csv import wizard model
    /// </summary>
    public class ApplicationImportWizardModel : ImportWizardModelBase<JalrotorApplication>
    {
        #region Privates

        /// <summary>
        /// Backs UserCanAddTag; stays false until Initialize has read the session option, and
        /// Initialize raises the property change after setting it.
        /// </summary>
        private bool _userCanAddTag;

        #endregion

        #region Override Properties

        /// <inheritdoc />
        public override string ImportTaskName => DynamicImportWizardViewResource.ApplicationImportTaskName;

        /// <inheritdoc />
        public override bool ConfigureParentOrganisationUnitId => true;

        /// <inheritdoc />
        public override bool ParentOrganisationUnitIdRequired => true;

        /// <inheritdoc />
        public override bool UseDataRightTemplates => true;

        /// <inheritdoc />
        public override bool UserCanAddTag => _userCanAddTag;

        #endregion

        #region Public Methods

        /// <inheritdoc />
        public override async void Initialize()
        {
            // Initialize is async void, so an exception would otherwise escape to the
            // synchronization context; the catch reports it through PsrTrace and leaves the tag
            // flag and parent unit as they were at that point.
            try
            {
                // A missing session yields false, so tags stay disabled.
                var canUseTags = await LoadAsync(() =>
                {
                    return Session?.OptionHandler.GetBoolOption("UserRightOptionCanAddTag") ?? false;
                });
                _userCanAddTag = canUseTags;
                // Raised by hand because UserCanAddTag is computed from the field and does not
                // notify by itself.
                OnPropertyChanged(nameof(UserCanAddTag));

                // private applications
                if (Session.OptionHandler.GetBoolOption("UserRightOptionCanUsePrivateData") &&
                    ParentOrganisationUnitId == Guid.Empty)
                {
                    // With private data allowed and no parent chosen yet, the current user's id
                    // becomes the parent; a parent set earlier is left untouched.
                    ParentOrganisationUnitId = CurrentSession.User.Id;
                }
            }
            catch (Exception ex)
            {
                PsrTrace.ReportMessage(null, $"Exception on {nameof(UserCanAddTag)}", ex);
            }
        }

        #endregion

        #region Override Methods

        /// <inheritdoc />
        protected override string[] GetImportPropertyNames()
        {
            // Column names that AssignData reads; TimeStamp is named through JalrotorData but is
            // read into the same application object.
            return new[]
            {
                nameof(JalrotorApplication.Name),
                nameof(JalrotorApplication.Description),
                nameof(JalrotorApplication.ApplicationType),
                nameof(JalrotorApplication.ApplicationSettings),
                nameof(JalrotorData.TimeStamp),
                nameof(JalrotorApplication.ValidTimeStamp),
            };
        }

        /// <summary>
        /// The type text must parse as a JalrotorApplicationType. Otherwise the row fails with a
        /// plausibility error that carries the application name.
        /// </summary>
        private static JalrotorApplicationType GetApplicationType(string applicationName, string plainText)
        {
            // Enum.TryParse also accepts numeric text such as "2" even when no member has that
            // value, and this overload matches member names case-sensitively.
            if (Enum.TryParse(plainText, out JalrotorApplicationType result))
            {
                return result;
            }

            throw new JalrotorExceptionPlausibility("The application has no type!", JalrotorExceptionCode.E3B2D92E_9183_4F5D_B488_266E38E8F92F)
            {
                PlausibilityField = nameof(JalrotorApplicationType),
                PlausibilityObjectType = typeof(JalrotorApplicationType),
                PlausibilityFieldValue = applicationName
            };
        }

        /// <summary>
        /// Reads a point in System.Drawing.Point's text form: "{X=12,Y=40}" loses its braces and
        /// labels to become "12,40", giving Point(12, 40). Any malformed text, including a missing
        /// Y part, lands in the catch and yields (0, 0) instead of failing the row.
        /// </summary>
        private static Point GetClickPositionValue(string plainText)
        {
            try
            {
                var data = plainText
                    .Replace("{X=", "")
                    .Replace("Y=", "")
                    .Replace("}", "")
                    .Split(',');
                return new Point(int.Parse(data[0]), int.Parse(data[1]));
            }
            catch (Exception)
            {
                return new Point(0, 0);
            }
        }

        /// <summary>
        /// Parses one execute item block: both markers are stripped, and the rest must split into
        /// exactly six fields mapped in order. Any other count returns null rather than throwing,
        /// and that null is what GetSsoConfigItems adds to the item.
        /// </summary>
        private SsoExecuteItem GetSsoExecuteItem(string plainText)
        {
            var result = new SsoExecuteItem();
            var lines = plainText
                .Replace('\uFD3E'.ToString(), string.Empty)
                .Replace('\uFD3F'.ToString(), string.Empty)
                .Split('\u058F');
            if (lines.Length != 6)
                return null;

            result.DisplayText = lines[0];
            result.Mode = GetEnumTypeValue(lines[1], SsoConfigMode.SsoConfigModeAssignByElement);
            result.ExecuteType = GetEnumTypeValue(lines[2], SsoExecuteItemType.SsoExecuteItemTypeScript);
            result.ItemGuid = GetGuidValue(lines[3]);
            result.ItemValue = lines[4];
            result.ItemType = GetEnumTypeValue(lines[5], JalrotorContainerItemType.ContainerItemText);
            return result;
        }

        /// <summary>
        /// Same block format as GetSsoExecuteItem, but with exactly 21 fields mapped in order to
        /// DomElement properties; a wrong count returns null, which GetWebFillTemplates stores as
        /// the template's PsrElement.
        /// </summary>
        private DomElement GetWebDomElement(string plainText)
        {
            var result = new DomElement();
            var lines = plainText
                .Replace('\uFD3E'.ToString(), string.Empty)
                .Replace('\uFD3F'.ToString(), string.Empty)
                .Split('\u058F');
            if (lines.Length != 21)
                return null;

            result.Index = GetIntValue(lines[0]);
            result.Tag = lines[1];
            result.Id = lines[2];
            result.Text = lines[3];
            result.Name = lines[4];
            result.ClassName = lines[5];
            result.Href = lines[6];
            result.Type = lines[7];
            result.FormName = lines[8];
            result.FormId = lines[9];
            result.FormIndex = GetIntValue(lines[10]);
            result.ParentFormIndex = GetIntValue(lines[11]);
            result.TagIndex = GetIntValue(lines[12]);
            result.Url = lines[13];
            result.Host = lines[14];
            result.Value = lines[15];
            result.ScreenLeft = GetDoubleValue(lines[16]);
            result.ScreenTop = GetDoubleValue(lines[17]);
            result.Alt = lines[18];
            result.Title = lines[19];
            result.DefaultValue = lines[20];
            return result;
        }

        /// <summary>
        /// Each depth-1 block is one config item. Its own characters are collected in normalText,
        /// while everything deeper, markers included, goes to currentExecuteText and becomes an
        /// execute item when its closing marker arrives.
        /// </summary>
        private ObservableCollection<SsoConfigItem> GetSsoConfigItems(string plainText)
        {
            var level = 0;
            var normalText = string.Empty;
            var currentConfigItem = new SsoConfigItem();
            
            var currentExecuteText = string.Empty;
            var configItems = new ObservableCollection<SsoConfigItem>();
            foreach (var c in plainText)
            {
                // begin of config item
                if (c == '\uFD3E')
                {
                    // Depth rises before the checks, so the item's own opening marker at depth 1
                    // is dropped while deeper opening markers are kept for the execute item
                    // parser.
                    level++;
                    if (level >= 2)
                    {
                        currentExecuteText += c.ToString();
                    }

                    // start new sso config item
                    if (level == 1)
                    {
                        // A fresh item gets an empty ExecuteItems list, so nested execute items
                        // can be added before the item itself is closed.
                        currentConfigItem = new SsoConfigItem
                                            {
                                                ExecuteItems = new ObservableCollection<SsoExecuteItem>()
                                            };
                        normalText = string.Empty;
                    }

                    continue;
                }

                // end of config item
                if (c == '\uFD3F')
                {
                    // The marker is appended before the depth drops, so the execute text holds its
                    // own closing marker; GetSsoExecuteItem strips both markers again.
                    if (level >= 2)
                    {
                        currentExecuteText += c.ToString();
                    }

                    if (level == 1)
                    {
                        var lines = normalText.Split('\u058F');
                        // At least five fields are required, and fewer abort the whole row with
                        // code 100007; mode, click position and last-execute time come from fields
                        // 1, 2 and 4.
                        if (lines.Length < 5)
                        {
                            throw new JalrotorException("The SsoConfig-Count is invalid!", (JalrotorExceptionCode)100007);
                        }

                        currentConfigItem.Mode = GetEnumTypeValue(lines[1], SsoConfigMode.SsoConfigModeAssignByElement);
                        currentConfigItem.ClickPosition = GetClickPositionValue(lines[2]);
                        currentConfigItem.LastExecute = GetNullableDateTimeValue(lines[4]);

                        // An item is added only when its closing marker is seen, and characters at
                        // depth 0 are ignored, so an unclosed item never appears in the result.
                        configItems.Add(currentConfigItem);
                    }
                    else if (level >= 2)
                    {
                        // Each nested block that closes at depth 2 or more becomes one execute
                        // item, and the buffer is cleared for the next one.
                        currentConfigItem.ExecuteItems.Add(GetSsoExecuteItem(currentExecuteText));
                        currentExecuteText = string.Empty;
                    }

                    // Depth drops only after the item or execute item has been handled, so the
                    // level tests above see the depth of the block being closed.
                    level--;
                }
                else
                {
                    if (level == 1)
                    {
                        normalText += c.ToString();
                    }
                    else if (level >= 2)
                    {
                        currentExecuteText += c.ToString();
                    }
                }
            }

            // Text with no markers stays at depth 0 throughout and yields an empty collection.
            return configItems;
        }

        /// <summary>
        /// Mirrors GetSsoConfigItems for web fill templates: each depth-1 block becomes a
        /// FillTemplate built from its first four fields, and a nested block becomes its
        /// PsrElement. The result is a FillTemplate array returned as object, which is how it is
        /// assigned to FillScript.Templates.
        /// </summary>
        private object GetWebFillTemplates(string plainText)
        {
            var level = 0;
            var normalText = string.Empty;
            var currentConfigItem = new FillTemplate();

            var currentExecuteText = string.Empty;
            var configItems = new List<FillTemplate>();
            foreach (var c in plainText)
            {
                // begin of config item
                if (c == '\uFD3E')
                {
                    level++;
                    if (level >= 2)
                    {
                        currentExecuteText += c.ToString();
                    }

                    // start new sso config item
                    if (level == 1)
                    {
                        currentConfigItem = new FillTemplate();
                        normalText = string.Empty;
                    }

                    continue;
                }

                // end of config item
                if (c == '\uFD3F')
                {
                    if (level >= 2)
                    {
                        currentExecuteText += c.ToString();
                    }

                    if (level == 1)
                    {
                        var lines = normalText.Split('\u058F');
                        if (lines.Length < 5)
                        {
                            // At least five fields are required; fewer fail the row with code
                            // 100010.
                            throw new JalrotorException("The SsoConfig-Count is invalid!", (JalrotorExceptionCode)100010);
                        }

                        currentConfigItem.Value = lines[0];
                        currentConfigItem.Command = lines[1];
                        currentConfigItem.Delay = GetIntValue(lines[2]);
                        currentConfigItem.HtmlElement = lines[3];

                        configItems.Add(currentConfigItem);
                    }
                    else if (level >= 2)
                    {
                        // If a template holds several nested blocks, each one overwrites
                        // PsrElement, so the last one wins.
                        currentConfigItem.PsrElement = GetWebDomElement(currentExecuteText);
                        currentExecuteText = string.Empty;
                    }

                    level--;
                }
                else
                {
                    if (level == 1)
                    {
                        normalText += c.ToString();
                    }
                    else if (level >= 2)
                    {
                        currentExecuteText += c.ToString();
                    }
                }
            }

            // With no closed blocks the array is empty.
            return configItems.ToArray();
        }

        private SsoConfig GetSsoApplicationSettings(string plainText)
        {
            try
            {
                // JSON text is deserialized directly; any failure falls through to the delimited
                // text format below.
                return JsonSerializer.DeserializeObject<SsoConfig>(plainText);
            }
            catch 
            {
                // ignored
            }

            // In the fallback, depth 1 holds the five top-level fields, and everything deeper,
            // markers included, is gathered for the config item parser.
            var level = 0;
            var normalText = string.Empty;
            var executeText = string.Empty;
            var config = new SsoConfig();
            foreach (var current in plainText)
            {
                if (current == '\uFD3E')
                {
                    level++;
                    if (level >= 2)
                    {
                        executeText += current.ToString();
                    }
                    continue;
                }

                if (current == '\uFD3F')
                {
                    // Unlike in GetSsoConfigItems, depth drops before the tests, so the checks
                    // below see the depth left after this closing marker.
                    level--;
                    if (level >= 2)
                    {
                        executeText += current.ToString();
                    }

                    // When that remaining depth is 2 or more, the gathered text gets one more
                    // closing marker and is parsed by GetSsoConfigItems; its result replaces
                    // config.Items and the buffer starts over.
                    if (level >= 2)
                    {
                        executeText += "\uFD3F";
                        config.Items = GetSsoConfigItems(executeText);
                        executeText = string.Empty;
                    }
                }
                else if (level == 1)
                {
                    normalText += current.ToString();
                }
                else if (level >= 2)
                {
                    executeText += current.ToString();
                }
            }

            var lines = normalText.Split('\u058F');
            // Exactly five top-level fields are required; the first four become application,
            // title, executable and parameters.
            if (lines.Length != 5)
            {
                throw new JalrotorException("The SsoConfig-Count is invalid!", (JalrotorExceptionCode)100007);
            }

            config.Application = lines[0];
            config.Title = lines[1];
            config.ExecuteApplication = lines[2];
            config.ExecuteParameters = lines[3];
            return config;
        }

        private FillScript GetWebApplicationSettings(string plainText)
        {
            try
            {
                // Web settings follow the same pattern as SSO settings: JSON first, then a
                // delimited fallback whose nested part becomes the fill templates.
                return JsonSerializer.DeserializeObject<FillScript>(plainText);
            }
            catch
            {
                // ignored
            }

            var result = new FillScript();
            var level = 0;
            var normalText = string.Empty;
            var executeText = string.Empty;
            foreach (var current in plainText)
            {
                if (current == '\uFD3E')
                {
                    level++;
                    if (level >= 2)
                    {
                        executeText += current.ToString();
                    }
                    continue;
                }

                if (current == '\uFD3F')
                {
                    level--;
                    if (level >= 2)
                    {
                        executeText += current.ToString();
                    }

                    // Same hand-off as in GetSsoApplicationSettings: a closing marker that leaves
                    // depth 2 or more sends the gathered text, closed once more, to
                    // GetWebFillTemplates, replacing any earlier Templates.
                    if (level >= 2)
                    {
                        executeText += "\uFD3F";
                        result.Templates = GetWebFillTemplates(executeText);
                        executeText = string.Empty;
                    }
                }
                else if (level == 1)
                {
                    normalText += current.ToString();
                }
                else if (level >= 2)
                {
                    executeText += current.ToString();
                }
            }

            var lines = normalText.Split('\u058F');
            // At least three fields are required; title and URL come from fields 0 and 1.
            if (lines.Length < 3)
            {
                throw new JalrotorException("The SsoConfig-Count is invalid!", (JalrotorExceptionCode)100007);
            }

            result.Title = lines[0];
            result.Url = lines[1];
            // The URL-regex flag is read from field 2 only when more than three fields exist; text
            // that is not a boolean leaves it false, because TryParse sets its out value to false
            // on failure.
            if(lines.Length > 3)
            {
                bool.TryParse(lines[2], out var isRegex);
                result.IsUrlRegex = isRegex;
            }
            return result;
        }

        private MtoSamlSettings GetSamlApplicationSettings(string plainText)
        {
            var lines = plainText
                .Replace('\uFD3E'.ToString(), string.Empty)
                .Replace('\uFD3F'.ToString(), string.Empty)
                .Split('\u058F');
            // SAML settings are a single field: markers are stripped, and text that splits into
            // more than one field fails with code 100013.
            if (lines.Length != 1)
            {
                throw new JalrotorException("The MtoSamlSettings-Count is invalid!", (JalrotorExceptionCode)100013);
            }

            try
            {
                // Valid JSON becomes the settings object; otherwise the raw text is kept as
                // ConfigContent, so non-JSON configuration still imports.
                return JsonSerializer.DeserializeObject<MtoSamlSettings>(lines[0]);
            }
            catch { }

            return new MtoSamlSettings
            {
                ConfigContent = lines[0]
            };
        }

        private MtoRdpSettings GetRdpApplicationSettings(string plainText)
        {
            try
            {
                // JSON is tried on the whole text first; the fallback needs 25 fields, or 33 when
                // gateway settings are included.
                return JsonSerializer.DeserializeObject<MtoRdpSettings>(plainText);
            }
            catch { }

            var lines = plainText
                .Replace('\uFD3E'.ToString(), string.Empty)
                .Replace('\uFD3F'.ToString(), string.Empty)
                .Split('\u058F');
            if (lines.Length != 25 && lines.Length != 33)
            {
                throw new JalrotorException("The MtoRdpSettings-Count is invalid!", (JalrotorExceptionCode)100005);
            }

            // Fields map by position; for the port, 3389, the standard RDP port, is passed to
            // GetIntValue as its second argument.
            var result = new MtoRdpSettings
            {
                Server = lines[0],
                IpAddress = lines[1],
                Port = GetIntValue(lines[2], 3389),
                Domain = lines[3],
                UserName = lines[4],
                Password = lines[5],
                WindowStartMode = GetEnumTypeValue(lines[6], RdpWindowStartMode.StartInWindow),
                AudioRedirectionMode = GetEnumTypeValue(lines[7], AudioModes.DoNotPlay),
                AuthenticationLevel = GetEnumTypeValue(lines[8], AuthenticationLevels.ConnectAndDontWarn),
                ColorDepth = GetEnumTypeValue(lines[9], ColorDepthBpp.Bpp32),
                ConnectToAdministerServer = GetBoolValue(lines[10]),
                DesktopHeight = GetIntValue(lines[11]),
                DesktopWidth = GetIntValue(lines[12]),
                DisplayConnectionBar = GetBoolValue(lines[13]),
                EnableAutoReconnect = GetBoolValue(lines[14]),
                EnableCredSspSupport = GetBoolValue(lines[15]),
                EnableWindowsKey = GetBoolValue(lines[17]),
                KeyboardHookMode = GetEnumTypeValue(lines[18], KeyboardHooks.OnTheRemoteComputer),
                RecordSession = GetBoolValue(lines[19]),
                RedirectDrives = GetBoolValue(lines[20]),
                RedirectPorts = GetBoolValue(lines[21]),
                RedirectPrinters = GetBoolValue(lines[22]),
                RedirectSmartCards = GetBoolValue(lines[23]),
                SmartSizing = GetBoolValue(lines[24]),
            };

            if (lines.Length == 33)
            {
                // Fields 25 to 32 exist only in the 33-field form and carry the gateway settings;
                // in the 25-field form these properties keep whatever MtoRdpSettings sets on
                // construction.
                result.GatewayUsageMethod = GetEnumTypeValue(lines[25], RdpGatewayUsageMethod.GatewayUsageMethodNone);
                result.GatewayHostName = lines[26];
                result.GatewayBypassLocalAddresses = GetBoolValue(lines[27]);
                result.GatewayProfileUsageMethod = GetBoolValue(lines[28]);
                result.GatewayCredsSource = GetEnumTypeValue(lines[29], RdpGatewayCredsSource.CredsModeUserpass);
                result.GatewayDomain = lines[30];
                result.GatewayUsername = lines[31];
                result.GatewayPassword = lines[32];
            }

            return result;
        }

        private MtoSshSettings GetSshApplicationSettings(string plainText)
        {
            // Markers are stripped and the text split before the JSON attempt, which is made on
            // the first field only; if that fails, exactly eight fields are required or the row
            // fails with code 100006.
            var lines = plainText
                .Replace('\uFD3E'.ToString(), string.Empty)
                .Replace('\uFD3F'.ToString(), string.Empty)
                .Split('\u058F');

            try
            {
                return JsonSerializer.DeserializeObject<MtoSshSettings>(lines[0]);
            }
            catch { }

            if (lines.Length != 8)
            {
                throw new JalrotorException("The MtoRdpSettings-Count is invalid!", (JalrotorExceptionCode)100006);
            }

            return new MtoSshSettings
            {
                IsTelnetConnection = GetBoolValue(lines[0]),
                Password = lines[1],
                Port = GetIntValue(lines[2]),
                PrivateKeyFilePath = lines[3],
                RecordSession = GetBoolValue(lines[4]),
                Server = lines[5],
                Username = lines[6],
                WindowStartMode = GetEnumTypeValue(lines[7], SshWindowStartMode.StartInWindow),
            };
        }
        
        /// <inheritdoc />
        protected override JalrotorApplication AssignData(IDictionary<string, string> dataItem)
        {
            // Name and description are taken as raw text; the two time stamp columns go through
            // the base class date parsers.
            var application = new JalrotorApplication
            {
                Name = dataItem.ParseAttributeValue(nameof(JalrotorApplication.Name), s => s),
                Description = dataItem.ParseAttributeValue(nameof(JalrotorApplication.Description), s => s),
                TimeStamp = dataItem.ParseAttributeValue(nameof(JalrotorData.TimeStamp), GetDateTimeValue),
                ValidTimeStamp = dataItem.ParseAttributeValue(nameof(JalrotorApplication.ValidTimeStamp), GetNullableDateTimeValue),
            };

            // The type is resolved before the settings because it selects the settings parser; an
            // unparsable type fails the row with a plausibility error that names the application.
            application.ApplicationType = GetApplicationType(application.Name, dataItem.ParseAttributeValue(nameof(JalrotorApplication.ApplicationType), s => s));
            var settings = dataItem.ParseAttributeValue(nameof(JalrotorApplication.ApplicationSettings), s => s);
            // Settings already in typed JSON form, starting with a $type header, are stored
            // verbatim without parsing.
            if (settings.StartsWith("{\"$type\":"))
            {
                application.ApplicationSettings = settings;
            }
            else
            {
                // Any other settings text goes to the parser for the type and then to SetSettings;
                // exceptions from the parsers propagate to the caller of AssignData.
                switch (application.ApplicationType)
                {
                    case JalrotorApplicationType.MtoApplicationRdp:
                        {
                            var sett = GetRdpApplicationSettings(settings);
                            application.SetSettings(sett);
                            break;
                        }
                    case JalrotorApplicationType.MtoApplicationSsh:
                        {
                            var sett = GetSshApplicationSettings(settings);
                            application.SetSettings(sett);
                            break;
                        }
                    case JalrotorApplicationType.MtoApplicationSso:
                        {
                            var sett = GetSsoApplicationSettings(settings);
                            application.SetSettings(sett);
                            break;
                        }
                    case JalrotorApplicationType.MtoApplicationWeb:
                        {
                            var sett = GetWebApplicationSettings(settings);
                            application.SetSettings(sett);
                            break;
                        }
                    case JalrotorApplicationType.MtoApplicationSaml:
                        {
                            var sett = GetSamlApplicationSettings(settings);
                            application.SetSettings(sett);
                            break;
                        }

                    // A type that parses but has no parser here, including a numeric value outside
                    // the named members, is rejected.
                    default:
                        throw new ArgumentOutOfRangeException(nameof(JalrotorApplication.ApplicationType));
                }
            }

            return application;
        }

        /// <inheritdoc />
        protected override void RunCsvImport(ProgressTask task, IList<JalrotorApplication> items)
        {
            // Collects only the applications the server created, so right templates are applied to
            // them and not to failed rows.
            var newApplications = new List<JalrotorData>();
            foreach (var application in items)
            {
                try
                {
                    task.SetProgressInfo(string.Format(DynamicImportWizardViewResource.ProgressImportUser, application.ExtendedDataName()), true);

                    // extra tags if necessary
                    SetDataTags(application);

                    // The application is created under ParentOrganisationUnitId, which Initialize
                    // may have set to the user's id; with no session the call is skipped and
                    // nothing is recorded for the item.
                    var created = Session?.ApplicationHandler.AddApplication(application, ParentOrganisationUnitId);
                    if (created != null)
                    {
                        newApplications.Add(created);

                        // The add event is published on the UI thread so that listeners which
                        // update bound collections run there.
                        PsrBindableBase.RunOnUiThread(() =>
                        {
                            CurrentSession.Aggregators?.PublishAddEvent(SessionId, created);
                        });
                    }
                }
                catch (Exception ex)
                {
                    // A failure is recorded against this application and the loop goes on, so one
                    // bad row does not stop the rest of the import.
                    task.AddError(ExceptionHelper.GetExceptionText(ex), application.ExtendedDataName(), application.Id);
                }
            }

            // Right templates are saved once, after the loop, for all created applications
            // together.
            SaveRightTemplates(task, newApplications);
        }

        #endregion
    }
}
