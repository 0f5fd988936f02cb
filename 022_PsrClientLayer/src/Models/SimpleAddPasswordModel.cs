/*
 * Prepares a password container for quick creation against one application, then saves it and
 * links it to that application. The constructor hides every container item, then reveals the
 * username and password items and, for web or SAML applications, the items that the application's
 * fill or SSO settings refer to. It adds new items for referenced fields the container lacks and
 * pre-fills a name and, for web applications, the login URL. Save applies the parent organisation
 * unit's default data right templates, stores the container through the password handler, binds it
 * to the application id and publishes an add event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm.Native;
using TorsaRo;
using AlleRo;
using JalrotorStringLib;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PsrClientLayer.Handler;
using PrisaRio;
using AlleLio.Language;
using QuaveVia.PsrService;
using System.Web.Script.Serialization;
using System.Windows;
using JalrotorClipboardLib;
using PsrSsoLib.BrowserExtensions;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Keeps the two ids that Save needs after construction; the container passed in is edited in
    /// place and then exposed through Container.
    /// </summary>
    public class SimpleAddPasswordModel : PsrModelBase
    {
        /// <summary>
        /// Used as the unit the password is saved under, to look up the default template group, and
        /// as the fallback base container id for template lookup.
        /// </summary>
        private readonly Guid _parentOrganisationUnitId;
        /// <summary>
        /// Only the application's id is kept; ConnectPasswordWithApplication throws if it is empty.
        /// </summary>
        private readonly Guid _applicationId;
        private ContainerBinding _container;

        /// <summary>
        /// Throws ArgumentNullException for a null password or application. Exceptions raised while
        /// detecting custom fields are reported through PsrTrace and swallowed, so the model is
        /// still built, just without the extra fields.
        /// </summary>
        public SimpleAddPasswordModel(ContainerBinding password, JalrotorApplication application, Guid parentOrganisationUnitId)
        {
            if (password == null)
                throw new ArgumentNullException(nameof(password));
            if (application == null)
                throw new ArgumentNullException(nameof(application));
            _parentOrganisationUnitId = parentOrganisationUnitId;
            _applicationId = application.Id;

            // Starting with everything hidden means only the items revealed below stay visible.
            password.ContainerItems.ForEach(i=>i.ContainerItem.HideInUi = true);

            // Only the first username item is revealed; any further username items stay hidden.
            var usernameField = password.ContainerItems.FirstOrDefault(i => i.ContainerItem.ContainerItemType == JalrotorContainerItemType.ContainerItemUserName)?.ContainerItem;
            if (usernameField != null)
                usernameField.HideInUi = false;

            // Likewise only the first item flagged as a password item is revealed.
            var passwordField = password.ContainerItems.FirstOrDefault(i => i.IsPasswordItem)?.ContainerItem;
            if (passwordField != null)
                passwordField.HideInUi = false;

            // An item named "name" in any letter case wins; otherwise the first text item becomes
            // the name field. Its visibility is not changed here, so it stays hidden unless a
            // template reveals it later.
            var passwordNameField = password.ContainerItems.FirstOrDefault(i => i.ContainerItem?.Name?.ToLower() == "name")?? 
                                    password.ContainerItems.FirstOrDefault(i=>i.ContainerItem?.ContainerItemType == JalrotorContainerItemType.ContainerItemText);
            if (passwordNameField != null)
            {
                // The application's and the current user's display names are passed as the two
                // format arguments of the resource string.
                var name = string.Format(SimpleModeWindowViewResource.NewPasswordName, application.DataName(), CurrentSession.User.DataName());
                passwordNameField.Value = name;
            }

            // Looked up for every application type but only used in the web branch.
            var urlField = password.ContainerItems.FirstOrDefault(i => i.IsUrlItem);
            // For web applications the URL item takes the URL from the fill settings.
            if (application.ApplicationType == JalrotorApplicationType.MtoApplicationWeb)
            {
                //use target url as login url
                var conf = application.GetSettings<FillScript>();
                if (urlField != null)
                {
                    urlField.Value = conf.Url;
                    // The URL item is revealed only when the configured URL is a regular
                    // expression; otherwise it is filled but stays hidden.
                    if (conf.IsUrlRegex)
                    {
                        urlField.ContainerItem.HideInUi = false;
                    }
                }

                //detect custom fields
                if (conf.Templates != null)
                {
                    try
                    {
                        dynamic fillTemplates = null;
                        // Templates may be a typed array or some other object whose text is JSON;
                        // holding either in a dynamic lets the loop below read both with the same
                        // member access.
                        if (conf.Templates is FillTemplate[] templates)
                        {
                            fillTemplates = templates;
                        }
                        else
                        {
                            var templatesDef = conf.Templates.ToString();
                            // An array's ToString returns only its type name, so that value is
                            // skipped because it carries no JSON to parse.
                            if (!string.IsNullOrWhiteSpace(templatesDef) && templatesDef != "PsrSsoLib.BrowserExtensions.FillTemplate[]")
                            {
                                var deserializer = new JavaScriptSerializer();
                                deserializer.RegisterConverters(new[] { new Utils.DynamicJsonDeserializer() });
                                try
                                {
                                    // On failure the error is logged and fillTemplates stays null,
                                    // so no custom fields are added for this application.
                                    fillTemplates = deserializer.Deserialize(templatesDef, typeof(object));
                                }
                                catch (Exception ex)
                                {
                                    PsrTrace.ReportMessage(CurrentSession.DatabaseName, "Error deserializing custom fields for application " + application.DataName(), ex);
                                }
                            }
                        }

                        if (fillTemplates != null)
                        {
                            // Collects the items still to be created, keyed by the new item's
                            // name, so the duplicate-name checks can see pending items as well as
                            // existing ones.
                            var fields = new Dictionary<string, JalrotorContainerItemType>();
                            foreach (dynamic template in fillTemplates)
                            {
                                // Only FillDomCommand templates name a field; every other command
                                // is ignored.
                                if ((string)template.Command != "FillDomCommand")
                                    continue;

                                var fieldName = string.Empty;
                                // Curly braces are stripped from both ends, so "{Email}" becomes
                                // "Email". A value that parses as an item type is handled by type,
                                // anything else as an item name.
                                var value = ((string)template.Value).Trim('{', '}');

                                if (Enum.TryParse(value, out JalrotorContainerItemType type))
                                {
                                    // Username and password were already handled above and are
                                    // never added as extra items.
                                    if (!new[] { JalrotorContainerItemType.ContainerItemPassword, JalrotorContainerItemType.ContainerItemUserName }.Contains(type))
                                    {
                                        //if it is pwd or username do not create a flag, because only one username, and only one pwd must exist
                                        var available = password.ContainerItems.FirstOrDefault(i => i.ContainerItem.ContainerItemType == type)?.ContainerItem;
                                        if (available != null)
                                        {//already available, make visible
                                            available.HideInUi = false;
                                        }
                                        else
                                        {
                                            // If the generated name is taken, an asterisk is
                                            // appended until it is free: an existing "X" leads to
                                            // "X*", and if that is pending too, "X**".
                                            fieldName = ContainerItemEditModel.GetNewContainerItemName(type);
                                            while (password.ContainerItems.Any(i => i.ContainerItem.Name == fieldName) || fields.ContainsKey(fieldName))
                                            {
                                                fieldName += "*";
                                            }
                                            fields.Add(fieldName, type);
                                        }
                                    }
                                }
                                else
                                {
                                    // A value that is not a type name is treated as the exact name
                                    // of an item and created as a text item when no item has that
                                    // name.
                                    fieldName = value;
                                    var available = password.ContainerItems.FirstOrDefault(i => i.ContainerItem.Name == fieldName)?.ContainerItem;
                                    if (available != null)
                                    {//already available, make visible
                                        available.HideInUi = false;
                                    }
                                    else
                                    {
                                        fields.Add(fieldName, JalrotorContainerItemType.ContainerItemText);
                                    }
                                }
                            }//foreach (dynamic template in fillTemplates)

                            // New items are appended only after the loop, so lookups inside the
                            // loop see only the original items; the fields dictionary covers the
                            // pending ones.
                            AddFieldsToContainer(password, fields);
                        }//if(fillTemplates != null)
                    }
                    catch (Exception ex)
                    {
                        PsrTrace.ReportMessage(CurrentSession.DatabaseName, "Error while detecting custom fields for application " + application.DataName(), ex);
                    }
                }//if (conf.Templates != null)
            }//if (application.ApplicationType == JalrotorApplicationType.BrowserExtensionLegacy)

            // SAML applications use the same detection, driven by the SSO configuration items
            // instead of fill templates.
            if (application.ApplicationType == JalrotorApplicationType.MtoApplicationSaml)
            {
                //detect custom fields
                var config = application.GetSettings<PsrSsoLib.SsoConfig>();
                if (config.Items.Any())
                {
                    try
                    {
                        var fields = new Dictionary<string, JalrotorContainerItemType>();
                        foreach (var configItem in config.Items)
                        {
                            // Only the first execute item of each configuration item is
                            // considered; items without one are skipped.
                            var executeItem = configItem.ExecuteItems?.FirstOrDefault();
                            if (executeItem != null)
                            {
                                // A type-based execute item is handled like a type value in the
                                // web branch, including the asterisk suffixing for taken names.
                                if (executeItem.ExecuteType == PsrSsoLib.SsoExecuteItemType.SsoExecuteItemTypeContainerItemType)
                                {
                                    //type data must be added to container items if these do not exist
                                    if (!new[] { JalrotorContainerItemType.ContainerItemPassword, JalrotorContainerItemType.ContainerItemUserName }.Contains(executeItem.ItemType))
                                    {
                                        //if it is pwd or username do not create a flag, because only one username, and only one pwd must exist
                                        var available = password.ContainerItems.FirstOrDefault(i => i.ContainerItem.ContainerItemType == executeItem.ItemType)?.ContainerItem;
                                        if (available != null)
                                        {//already available, make visible
                                            available.HideInUi = false;
                                        }
                                        else
                                        {
                                            var fieldName = ContainerItemEditModel.GetNewContainerItemName(executeItem.ItemType);
                                            while (password.ContainerItems.Any(i => i.ContainerItem.Name == fieldName) || fields.ContainsKey(fieldName))
                                            {
                                                fieldName += "*";
                                            }
                                            fields.Add(fieldName, executeItem.ItemType);
                                        }
                                    }
                                }
                                else if (executeItem.ExecuteType == PsrSsoLib.SsoExecuteItemType.SsoExecuteItemTypeContainerItemName)
                                {
                                    //send data contains the name of the container item
                                    var available = password.ContainerItems.FirstOrDefault(i => i.ContainerItem.Name == executeItem.ItemValue)?.ContainerItem;
                                    if (available != null)
                                    {//already available, make visible
                                        available.HideInUi = false;
                                    }
                                    else
                                    {
                                        // ItemValue is used directly as the new item's name and
                                        // the item is created as text.
                                        fields.Add(executeItem.ItemValue, JalrotorContainerItemType.ContainerItemText);
                                    }
                                }//else
                            }//if (executeItem != null)
                        }//foreach
                        AddFieldsToContainer(password, fields);
                    }
                    catch (Exception ex)
                    {
                        PsrTrace.ReportMessage(CurrentSession.DatabaseName, "Error while detecting custom fields for application " + application.DataName(), ex);
                    }
                }
            }//if (application.ApplicationType == JalrotorApplicationType.HttpSso)

            // Assigned last, so the property change notification is raised once, with the fully
            // prepared container.
            Container = password;
        }

        /// <summary>
        /// Returns true only when the handler reports no error text and the returned container has
        /// a non-empty id; only then is the password bound to the application and the add event
        /// published. A false result with an empty id can leave errorText empty.
        /// </summary>
        public bool Save(out string errorText)
        {
            var templates = new List<DataRightTemplateBinding>();

            // An empty id means the unit has no default template group; the template list then
            // stays empty and a null group id is passed to the save.
            var organisationUnitTemplateGroupId = Session.TemplateHandler.GetDefaultOrganisationUnitTemplateGroupId(_parentOrganisationUnitId);
            if (organisationUnitTemplateGroupId != Guid.Empty)
            {
                // Resolves the hierarchy templates for the group entity type, using the
                // container's base container id or, when it has none, the parent unit id.
                var components = Session.TemplateHandler.GetHierarchyDataRightTemplate(_parentOrganisationUnitId,
                    JalrotorEntityObjectType.EntityObjectTypeGroup, Container.Container.BaseContainerId ?? _parentOrganisationUnitId, organisationUnitTemplateGroupId).ToList();

                if (components.Any())
                {
                    // Entries for the current user are dropped, and each remaining one is wrapped
                    // in a new binding.
                    templates.AddRange(components.Where(t => t.LegitimateId != CurrentSession.User.Id).Select(t => new DataRightTemplateBinding(t)));
                }
            }

            errorText = "";
            // The container returned by the handler replaces the current one, which raises a
            // change notification even when the save fails.
            Container = Session.PasswordHandler.SavePassword(Container, ref errorText, ref errorText, true, _parentOrganisationUnitId,
                    Container.Container.BaseContainerId ?? Guid.Empty, templates, organisationUnitTemplateGroupId == Guid.Empty ? new Guid?() : organisationUnitTemplateGroupId, null);
            if (!string.IsNullOrWhiteSpace(errorText))
                return false;

            if (Container?.Container != null && Container.Container.Id != Guid.Empty)
            {
                ConnectPasswordWithApplication();
                // When the session has no aggregators, no add event is published.
                CurrentSession.Aggregators?.PublishAddEvent(SessionId, Container.Container);

                return true;
            }

            return false;
        }

        public JalrotorPolicy LoadPolicy(Guid policyId)
        {
            return Session.PolicyHandler.GetPolicy(policyId);
        }

        /// <summary>
        /// Called from Save only after the saved id has been checked; it throws
        /// ArgumentOutOfRangeException when either id is missing or empty.
        /// </summary>
        private void ConnectPasswordWithApplication()
        {
            if(_applicationId == Guid.Empty)
                throw new ArgumentOutOfRangeException(nameof(_applicationId));

            if (Container?.Container?.Id == null || Container.Container.Id.IsNullOrEmpty())
                throw new ArgumentOutOfRangeException(nameof(Container.Container.Id));

            // Records a binding from the application to the saved password through the data
            // binding handler.
            Session.DataBindingHandler.AddDataBinding(_applicationId, JalrotorEntityObjectType.EntityObjectTypeApplication, Container.Container.Id, JalrotorEntityObjectType.EntityObjectTypePassword);
        }

        /// <summary>
        /// Creates one item per dictionary entry through the container handler and appends it to
        /// the container's items in dictionary enumeration order; an empty dictionary changes
        /// nothing.
        /// </summary>
        private void AddFieldsToContainer(ContainerBinding container, Dictionary<string, JalrotorContainerItemType> fieldDefinitions)
        {
            if (container == null)
                throw new ArgumentNullException(nameof(container));

            if (fieldDefinitions == null)
                throw new ArgumentNullException(nameof(fieldDefinitions));

            if (!fieldDefinitions.Any())
                return;

            foreach (var fieldDefinition in fieldDefinitions)
            {
                var item = InitContainerItem(fieldDefinition.Value);
                item.Name = fieldDefinition.Key;

                // New items follow the current visibility setting so they match the items already
                // shown.
                var binding = new ContainerItemBinding(SessionId, item, null)
                {
                    AllowHiddenPasswordEntry = true,
                    ShowPasswordValue = PasswordsVisible
                };
                container.ContainerItems.Add(binding);
            }
        }
        private JalrotorContainerItem InitContainerItem(JalrotorContainerItemType type)
        {
            return Session.ContainerHandler.InitContainerItem(type);
        }

        #region properties

        public ContainerBinding Container
        {
            get => _container;
            set => SetProperty(ref _container, value, nameof(Container));
        }

        private bool _passwordsVisible;
        public bool PasswordsVisible
        {
            get => _passwordsVisible;
            set
            {
                // PasswordsVisibilityChanged runs on every assignment, so assigning the same value
                // again still re-applies it to all items.
                SetProperty(ref _passwordsVisible, value, nameof(PasswordsVisible));
                PasswordsVisibilityChanged();
            }
        }
        private void PasswordsVisibilityChanged()
        {
            // Runs over all items, hidden ones and those added by AddFieldsToContainer included.
            foreach (var item in Container.ContainerItems)
                item.ShowOrHidePasswordValues(PasswordsVisible, "", false);
        }
        #endregion
    }
}
