/*
 * Loads, validates, creates, updates and duplicates password containers for one session, and reads
 * the logbook to find who viewed a password since it last changed. _optionHandler and
 * _containerHandler are set only in InitializeHandlerLinks, so the quality and save methods need
 * it to have run first. Saving goes from SavePassword, which checks plausibility and policies, to
 * AddPassword or UpdatePassword. Both of these call GetAndPreparePrivateKeys, which rebuilds
 * Container.Items from the bindings, sorts them and caches a private key on each changed encrypted
 * binding. Add then wraps those keys for the server call, while update writes right keys after the
 * server returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using DevExpress.Mvvm.Native;
using JalrotorClipboardLib;
using TorsaRo;
using JalrotorExceptionLib;
using AlleRo;
using IxleTia;
using JalrotorStringLib;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Enums;
using PsrClientLayer.Extensions;
using PsrClientLayer.Models;
using PsrClientLayer.Utils;
using AlleLio;
using AlleLio.Language;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;

namespace PsrClientLayer.Handler
{
    internal class PasswordHandler : HandlerBase
    {

        /// <summary>
        /// Null until InitializeHandlerLinks runs, like _containerHandler. Both come from the
        /// session that HandlerManager holds for this SessionId.
        /// </summary>
        private OptionHandler _optionHandler;
        private ContainerHandler _containerHandler;
        /// <summary>
        /// Holds the callback passed to the most recent AddPassword call, including null, which
        /// clears it. InheritanceErrorOccurred reads it, so a later save replaces the target of any
        /// inheritance errors.
        /// </summary>
        private Action<Exception> _inheritanceExceptionOccurred;

        public PasswordHandler(SessionId sessionId, Connection connection)
            : base(sessionId, connection)
        {
        }


        /// <summary>
        /// The base call runs first. The sibling handlers are then taken from the session
        /// registered under this handler's SessionId.
        /// </summary>
        public override void InitializeHandlerLinks()
        {
            base.InitializeHandlerLinks();
            _containerHandler = HandlerManager.GetSession(SessionId).ContainerHandler;
            _optionHandler = HandlerManager.GetSession(SessionId).OptionHandler;
        }
        #region" Property -> DoTagCorrectionOnUpdate "
        /// <summary>
        /// When true, UpdatePassword sends the container without tags and sets the saved tags
        /// itself afterwards.
        /// </summary>
        public bool DoTagCorrectionOnUpdate { get; set; }
        #endregion

        /// <summary>
        /// Maps quality points to a level name using two integer option thresholds read for the
        /// current user. It returns null if either option is missing or is not an MtoOptionInteger,
        /// and an empty string for negative points. With PasswordQualityLevel1 = 40 and
        /// PasswordQualityLevel2 = 70: 0 and 40 give Level0Name, 55 gives Level1Name, and 70 or 95
        /// give Level2Name.
        /// </summary>
        public string GetPasswordQualityLevelText(int qualityPoints)
        {
            // The as cast yields null for an option of another type, and the guard below turns
            // that into a null result.
            MtoOptionInteger passwordQualityLevel1 =
                _optionHandler.GetOption("PasswordQualityLevel1", CurrentSession.GetCurrentUser(SessionId)) as MtoOptionInteger;
            MtoOptionInteger passwordQualityLevel2 =
                _optionHandler.GetOption("PasswordQualityLevel2", CurrentSession.GetCurrentUser(SessionId)) as MtoOptionInteger;

            if (passwordQualityLevel1 == null || passwordQualityLevel2 == null)
            {
                return null;
            }

            if (qualityPoints < 0)
            {
                return string.Empty;
            }
            if (qualityPoints <= passwordQualityLevel1.ValueInteger)
            {
                return HandlerResource.PasswordQualityLevel0Name;
            }
            if (qualityPoints > passwordQualityLevel1.ValueInteger && qualityPoints < passwordQualityLevel2.ValueInteger)
            {
                return HandlerResource.PasswordQualityLevel1Name;
            }
            if (qualityPoints >= passwordQualityLevel2.ValueInteger)
            {
                return HandlerResource.PasswordQualityLevel2Name;
            }

            return null;
        }

        /// <summary>
        /// Numeric counterpart of GetPasswordQualityLevelText, with one step of offset: numbers 1,
        /// 2 and 3 match Level0Name, Level1Name and Level2Name. Missing options and points of 0 or
        /// less give 0, whereas the text method names 0 points as level 0. With thresholds 40 and
        /// 70: 0 gives 0, 25 gives 1, 69 gives 2 and 70 gives 3.
        /// </summary>
        public int GetPasswordQualityLevel(int qualityPoints)
        {
            MtoOptionInteger passwordQualityLevel1 =
                _optionHandler.GetOption("PasswordQualityLevel1", CurrentSession.GetCurrentUser(SessionId)) as MtoOptionInteger;
            MtoOptionInteger passwordQualityLevel2 =
                _optionHandler.GetOption("PasswordQualityLevel2", CurrentSession.GetCurrentUser(SessionId)) as MtoOptionInteger;

            if (passwordQualityLevel1 == null || passwordQualityLevel2 == null)
            {
                return 0;
            }
            if (qualityPoints <= 0)
            {
                return 0;
            }
            if (qualityPoints <= passwordQualityLevel1.ValueInteger)
            {
                return 1;
            }
            if (qualityPoints > passwordQualityLevel1.ValueInteger && qualityPoints < passwordQualityLevel2.ValueInteger)
            {
                return 2;
            }
            if (qualityPoints >= passwordQualityLevel2.ValueInteger)
            {
                return 3;
            }
            return 0;
        }

        #region" Public -> AddApplicationLink "
        /// <summary>
        /// The binding for this pair is removed before it is added again, typed as an application
        /// linked to a password container. Note the parameter order here is container first, while
        /// the data binding calls take the application id first.
        /// </summary>
        public void AddApplicationLink(Guid containerId, Guid applicationId)
        {
            HandlerManager.GetSession(this.SessionId).DataBindingHandler.RemoveDataBinding(applicationId, containerId);
            HandlerManager.GetSession(this.SessionId).DataBindingHandler.AddDataBinding(applicationId, JalrotorEntityObjectType.EntityObjectTypeApplication, containerId, JalrotorEntityObjectType.EntityObjectTypePassword);
        }
        #endregion

        #region" Public -> RemoveApplicationLink "
        /// <summary>
        /// Takes the application id first, the reverse of AddApplicationLink, so callers must watch
        /// the argument order.
        /// </summary>
        public void RemoveApplicationLink(Guid applicationId, Guid containerId)
        {
            HandlerManager.GetSession(this.SessionId).DataBindingHandler.RemoveDataBinding(applicationId, containerId);
        }
        #endregion

        /// <summary>
        /// Sets Info.BaseContainerName and gives each binding's item a reference to the base
        /// container item whose Id equals its BaseContainerItemId. It does nothing when there is no
        /// base container or it has no items. Bindings with no matching base item keep their
        /// previous BaseContainerItem.
        /// </summary>
        private void FillBaseContainerItems(ref ContainerBinding containerBinding)
        {
            if (containerBinding.Container?.BaseContainer?.Items == null)
            {
                return;
            }

            if (containerBinding.Container.Info == null)
            {
                containerBinding.Container.Info = new JalrotorContainerInfo();
            }

            containerBinding.Container.Info.BaseContainerName = containerBinding.Container.BaseContainer.Name;

            foreach (JalrotorContainerItem item in containerBinding.Container.BaseContainer.Items)
            {
                // When several bindings share a BaseContainerItemId, FirstOrDefault links only the
                // first of them.
                ContainerItemBinding itemBinding = containerBinding.ContainerItems.FirstOrDefault(i => i.ContainerItem.BaseContainerItemId == item.Id);

                if (itemBinding != null)
                {
                    itemBinding.ContainerItem.BaseContainerItem = item;
                }
            }
        }

        #region" Public -> InitializeNewPassword "
        /// <summary>
        /// Builds an unsaved password binding from a copy of a clone of the base container. The
        /// binding is linked to the base container sorted by Position, and password items get
        /// generated values. Only ContainerDenied is translated to ContainerItemRightDenied, with
        /// the original as inner exception; other JalrotorExceptions propagate unchanged.
        /// </summary>
        public ContainerBinding InitializeNewPassword(Guid baseContainerId, bool showQuality = false)
        {
            ContainerBinding passwordBinding;
            JalrotorContainer baseContainer;
            try
            {
                JalrotorContainer initializedContainer = _containerHandler.CloneContainer(baseContainerId);
                passwordBinding =
                    new ContainerBinding(SessionId, initializedContainer.CopyContainer(), showQuality: showQuality);
            }
            catch (JalrotorException ex)
            {
                // Access to the base container is reported to callers as missing item rights.
                if (ex.ExceptionCode == JalrotorExceptionCode.ContainerDenied)
                {
                    throw new JalrotorException("No item rights", JalrotorExceptionCode.ContainerItemRightDenied, ex);
                }
                throw;
            }

            // The base container is loaded separately from the clone so the binding can reference
            // its items and name; null is passed as the second argument.
            baseContainer = _containerHandler.GetContainer(baseContainerId, null);
            if (baseContainer != null)
            {
                // Items are ordered by Position so the base items appear in field order.
                baseContainer.Items = baseContainer.Items.OrderBy(i => i.Position).ToList();
            }

            passwordBinding.Container.BaseContainer = baseContainer;

            if (passwordBinding.Container.Info == null)
            {
                passwordBinding.Container.Info = new JalrotorContainerInfo();
            }

            if (baseContainer != null)
            {
                passwordBinding.Container.Info.BaseContainerName = baseContainer.Name;
            }
            FillBaseContainerItems(ref passwordBinding);

            if (passwordBinding.ContainerItems != null)
            {
                PasswordGenerator gen = new PasswordGenerator();
                foreach (ContainerItemBinding binding in passwordBinding.ContainerItems)
                {
                    if (binding.IsPasswordItem == false)
                    {
                        continue;
                    }

                    // Hidden manual entry is allowed only when the item does not restrict values
                    // to generated passwords.
                    if (binding.ContainerItem.AllowOnlyGeneratedPasswords == false)
                    {
                        binding.AllowHiddenPasswordEntry = true;
                    }

                    if (binding.ContainerItem.PolicyId.HasValue)
                    {
                        // Items whose PolicyId resolves to no policy keep an empty value and no
                        // computed quality.
                        JalrotorPolicy pol = HandlerManager.GetSession(SessionId).PolicyHandler.GetPolicy(binding.ContainerItem.PolicyId.Value);

                        if (pol != null)
                        {
                            // The current user's name is passed in the list argument of the
                            // generator together with the policy.
                            binding.PasswordValue = gen.GeneratePolicyPassword(pol, new List<string>() { CurrentSession.User.UserName });
                            // Quality is computed from the value just generated, so the stored
                            // quality matches the value shown.
                            binding.ContainerItem.Quality = new PasswordGenerator().CheckPasswordStrength(binding.PasswordValue);
                        }
                    }
                }
            }

            return passwordBinding;
        }
        #endregion

        #region" Public -> SavePassword "
        /// <summary>
        /// Returns null only for a missing binding or container. On a validation failure it returns
        /// the same binding, unsaved, with the message in the matching ref string. Callers must
        /// therefore test the ref strings, not the return value, to tell success from failure.
        /// Checks run in order: a visible text field exists, then field plausibility, then policy
        /// rules outside ASP.
        /// </summary>
        public ContainerBinding SavePassword(ContainerBinding password, ref string passwordFieldsPlausibility, ref string passwordFieldsPolicyPlausibility, bool isNewPassword,
            Guid parentOrganisationUnitId, Guid baseContainerId, List<DataRightTemplateBinding> rightTemplates, Guid? templateGroupId, Action<Exception> inheritanceExceptionOccurred = null)
        {
            if (password?.Container == null)
            {
                return null;
            }

            // At least one visible, non-history text item is required. Without one, the message is
            // set and nothing is saved.
            if (password.ContainerItems.Any(i => !i.IsHistoryItem && i.IsVisible && i.ContainerItem.ContainerItemType == JalrotorContainerItemType.ContainerItemText) == false)
            {
                passwordFieldsPlausibility = PasswordHandlerResource.NoContainerItemText;
                return password;
            }

            // New OTP items without a value get an empty string, so later checks see a non-null
            // value for them.
            foreach (ContainerItemBinding item in password.ContainerItems.Where(x => x.IsOtpItem && x.ContainerItem.Id == Guid.Empty && string.IsNullOrEmpty(x.PasswordValue)))
            {
                item.PasswordValue = "";
            }

            passwordFieldsPlausibility = GetInvalidPlausibilityFields(password);
            if (!(string.IsNullOrEmpty(passwordFieldsPlausibility)))
            {
                return password;
            }

            if (CurrentSession.ApplicationType != ApplicationType.Asp)
            {
                // Policy checks are skipped for ASP, and in that case the ref string keeps
                // whatever value the caller passed in.
                passwordFieldsPolicyPlausibility = GetInvalidPlausibilityPolicyFields(password);
                if (!(string.IsNullOrEmpty(passwordFieldsPolicyPlausibility)))
                {
                    return password;
                }
            }

            // The behaviours are used only on the update path, as a single include entry holding
            // the default IncludeData.
            PsrBehaviours behaviours = new PsrBehaviours(new PsrIncludeBehaviour(new IncludeData[] { default(IncludeData) }));

            // The local time is stamped before either path, so new and updated containers both
            // carry it.
            password.Container.TimeStamp = DateTime.Now;

            return isNewPassword
                ? AddPassword(password, parentOrganisationUnitId, baseContainerId, rightTemplates, templateGroupId,
                    inheritanceExceptionOccurred)
                : UpdatePassword(password, behaviours);
        }
        #endregion

        /// <summary>
        /// Collects one line per problem among visible items, each starting with a newline and "-
        /// ". An empty string means every field passed. OTP items are checked for a mandatory empty
        /// value and for a value that is not Base32, but only when the item is new or its value
        /// changed. Other items report their Plausibility, if any.
        /// </summary>
        public string GetInvalidPlausibilityFields(ContainerBinding password)
        {
            string nonValidFields = ""; ;
            foreach (ContainerItemBinding item in password.ContainerItems.Where(i => i.IsVisible))
            {
                if (item.IsOtpItem && item.ContainerItem.Mandatory)
                {
                    if ((item.ContainerItem.Id == Guid.Empty || item.IsPasswordValueChanged) && (string.IsNullOrEmpty(item.PasswordValue)))
                    {
                        nonValidFields += Environment.NewLine + "- " + ExceptionResource.PlausibilityField + " " + string.Format(PasswordEditViewResource.OtpSecretEmptyMandatory, "'" + item.ContainerItem.Name + "'");
                    }
                }

                // A null value skips the Base32 check, because null == false is false. The
                // continue after a failed OTP check prevents a second report for the same item.
                if (item.IsOtpItem && ((item.ContainerItem.Id == Guid.Empty || item.IsPasswordValueChanged) && item.PasswordValue?.IsBase32String() == false))
                {
                    nonValidFields += Environment.NewLine + "- " + ExceptionResource.PlausibilityField + " '" + item.ContainerItem.Name + "' " + ExceptionResource.ContainerItemOtpMustBeBase32Encoded;
                    continue;
                }

                if (!item.IsOtpItem && item.Plausibility != null)
                {

                    // The resource key is the enum name of the plausibility code. When no resource
                    // matches, the fallback below uses PlausibilityInfo.
                    string resolvedMessage = ExceptionResource.ResourceManager.GetString(item.Plausibility.PlausibilityCode.ToString());
                    if (!string.IsNullOrEmpty(resolvedMessage))
                    {
                        if (string.IsNullOrWhiteSpace(item.Plausibility.PlausibilityObjectName))
                        {
                            nonValidFields += Environment.NewLine + "- " + resolvedMessage;
                        }
                        else
                        {
                            nonValidFields += Environment.NewLine + "- " + ExceptionResource.PlausibilityField + " '" + item.Plausibility.PlausibilityObjectName + "' " + resolvedMessage;
                        }
                        continue;
                    }

                    if (!string.IsNullOrEmpty(item.Plausibility.PlausibilityInfo))
                    {
                        nonValidFields += Environment.NewLine + "- " + item.Plausibility.PlausibilityInfo;
                    }
                }
            }

            return nonValidFields;
        }

        /// <summary>
        /// Validates each visible password item that has a value and has CheckPolicy set against
        /// its policy. The list of user names used in the check comes from filled user name items
        /// plus the current user. Each failure becomes "- Name: text", with any "- " bullets inside
        /// the text indented one step. The header is repeated per failure: two failures on item
        /// Root give two lines beginning "- Root: ". A trailing newline is added only when
        /// something failed.
        /// </summary>
        public string GetInvalidPlausibilityPolicyFields(ContainerBinding password)
        {
            string nonValidPolicyFields = string.Empty;
            // The filter tests ContainerItem.Value, but the list takes the binding's Value and
            // then drops null or empty entries.
            var userNames = password.ContainerItems.Where(i => i.ContainerItem.ContainerItemType == JalrotorContainerItemType.ContainerItemUserName
             && i.ContainerItem.Value != null).Select(i => i.Value).ToList().Where(userNameItem => !string.IsNullOrEmpty(userNameItem)).ToList();
            userNames.Add(CurrentSession.User.UserName);
            foreach (ContainerItemBinding item in password.ContainerItems.Where(i => i.IsVisible && i.PasswordValue != null).Where(
                item => (item.ContainerItem.ContainerItemType == JalrotorContainerItemType.ContainerItemPassword
                || item.ContainerItem.ContainerItemType == JalrotorContainerItemType.ContainerItemPassword) && item.ContainerItem.CheckPolicy))
            {
                // A PolicyId reloads the policy from PolicyHandler. Without one, the Policy
                // already on the item is used.
                if (item.ContainerItem.PolicyId != null)
                    item.ContainerItem.Policy = HandlerManager.GetSession(SessionId).PolicyHandler.GetPolicy(item.ContainerItem.PolicyId.Value);

                var exceptions = item.ContainerItem.Policy.IsValidPolicyPassword(item.PasswordValue, userNames);

                if (exceptions.Count != 0)
                {
                    var nonValidItemPolicyFields = Environment.NewLine + "- " + item.ContainerItem.Name + ": ";
                    var plausibilityStart = Environment.NewLine + "- ";
                    var plausibilityReplacement = Environment.NewLine + "  - ";

                    foreach (var exception in exceptions)
                    {
                        var exceptionString = exception.GetExceptionText();
                        // Replacing the newline-plus-bullet prefix nests the policy's own bullet
                        // lines under the item header.
                        exceptionString = exceptionString.Replace(plausibilityStart, plausibilityReplacement);
                        nonValidPolicyFields = nonValidPolicyFields + nonValidItemPolicyFields + exceptionString;
                    }
                }
            }

            if (!string.IsNullOrEmpty(nonValidPolicyFields))
            {
                nonValidPolicyFields += Environment.NewLine;
            }

            return nonValidPolicyFields;
        }

        /// <summary>
        /// Returns the binding unchanged when the parent id is empty or templates or binding are
        /// null. Otherwise it runs an InheritanceModel for the container. Its callback receives an
        /// item id, finds the item, matches the binding by item name, and writes that binding's
        /// right keys if it holds a private key. Inheritance errors are routed to
        /// _inheritanceExceptionOccurred.
        /// </summary>
        private ContainerBinding UseRightTemplate(ContainerBinding password, Guid parentOrganisationUnitId,
            List<JalrotorDataRightTemplate> rightTemplates, Guid? templateGroupId)
        {
            if (parentOrganisationUnitId == Guid.Empty || rightTemplates == null || password == null)
                return password;

            InheritanceModel inheritanceModel = new InheritanceModel(rightTemplates, password.Container, itemId =>
            {
                JalrotorContainerItem item = password.Container.Items.FirstOrDefault(i => i.Id == itemId);

                if (item == null) return;

                ContainerItemBinding itemBinding = password.ContainerItems.FirstOrDefault(i => i.ContainerItem.Name == item.Name);

                if (itemBinding?.PrivateKey == null) return;

                using (GenericRightHandler contItemDataRightHandler =
                    new GenericRightHandler(SessionId, Connection, item))
                {
                    contItemDataRightHandler.EncryptRightKeys(itemBinding.PrivateKey, CurrentSession.ApplicationType == ApplicationType.Asp);
                }
            })
            {
                ParentId = parentOrganisationUnitId,
                TemplateGroupId = templateGroupId ?? Guid.Empty
            };

            // Each call subscribes on a new model instance, so handlers do not accumulate on one
            // object.
            inheritanceModel.InheritanceErrorOccurred += InheritanceErrorOccurred;

            inheritanceModel.Start();

            return password;
        }

        /// <summary>
        /// Does nothing when the last AddPassword call supplied no callback.
        /// </summary>
        private void InheritanceErrorOccurred(object sender, InheritanceExceptionEventArgs args)
        {
            _inheritanceExceptionOccurred?.Invoke(args.Exception);
        }

        /// <summary>
        /// Prepares the container for a save and returns name and private key pairs for encrypted
        /// items that are new or whose non-null value changed. ASP sessions get an empty list;
        /// their values travel in item Value fields set by PrepareItemsForAsp. Keys already cached
        /// on a binding are reused, so a repeated save does not encrypt again. Callers find keys by
        /// item name, so with duplicate names the first pair wins.
        /// </summary>
        private List<Tuple<string, byte[]>> GetAndPreparePrivateKeys(ContainerBinding password)
        {
            List<Tuple<string, byte[]>> privateKeys = new List<Tuple<string, byte[]>>();

            // Container.Items is replaced before the later steps because both PrepareItemsForAsp
            // and the key loop find items in it by name.
            password.Container.Items = password.ContainerItems.Select(i => i.ContainerItem).ToList();

            //for ASP only
            PrepareItemsForAsp(password);

            //sort the container items
            SetItemPosition(password.Container);

            if (CurrentSession.ApplicationType == ApplicationType.Asp)
            {
                return new List<Tuple<string, byte[]>>();
            }

            foreach (ContainerItemBinding item in password.ContainerItems.Where(i =>
                i.IsEncrypted && ((i.PasswordValue != null && i.IsPasswordValueChanged) ||
                                  i.ContainerItem.Id == Guid.Empty)))
            {
                if (item.PrivateKey == null)
                {
                    JalrotorContainerItem passwordItem = password.Container.Items.FirstOrDefault(i => i.Name.Equals(item.ContainerItem.Name));

                    if (passwordItem != null)
                    {
                        // Quality is stored on the container item that is sent to the server, not
                        // on the binding's own item.
                        passwordItem.Quality = new PasswordGenerator().CheckPasswordStrength(item.PasswordValue);
                    }

                    using (GenericRightHandler contItemDataRightHandler = new GenericRightHandler(SessionId, Connection, passwordItem))
                    {
                        byte[] privateKey = null;
                        // A null PasswordValue is encrypted as an empty string. A new item with a
                        // null value reaches this line through the Id == Guid.Empty branch.
                        contItemDataRightHandler.EncryptItemValue((item.PasswordValue ?? string.Empty).GetBytes(), ref privateKey);
                        // Caching the key on the binding lets SavePasswordItemDataRights and later
                        // saves use it without encrypting again.
                        item.PrivateKey = privateKey;
                    }
                }

                privateKeys.Add(new Tuple<string, byte[]>(item.ContainerItem.Name, item.PrivateKey));
            }

            return privateKeys;
        }
        /// <summary>
        /// Writes right keys for every encrypted binding that holds a private key, including keys
        /// cached by earlier saves, not only those changed now. UpdatePassword calls it after the
        /// server update, and items are matched by name in Container.Items.
        /// </summary>
        private ContainerBinding SavePasswordItemDataRights(ContainerBinding password)
        {
            foreach (ContainerItemBinding item in password.ContainerItems.Where(i =>
                i.IsEncrypted && i.PrivateKey != null))
            {
                JalrotorContainerItem passwordItem = password.Container.Items.FirstOrDefault(i => i.Name.Equals(item.ContainerItem.Name));

                using (GenericRightHandler contDataRightHandler = new GenericRightHandler(SessionId, Connection, passwordItem))
                {
                    contDataRightHandler.EncryptRightKeys(item.PrivateKey, CurrentSession.ApplicationType == ApplicationType.Asp);
                }
            }

            return password;
        }
        /// <summary>
        /// Does nothing unless the binding, the parent id and the base container id are all
        /// present. For each encrypted item, the server receives its public key plus its private
        /// key encrypted with the current user's public key. Items with no entry in privateKeys,
        /// which includes every item in ASP, pass a null key to EncryptDataRightKey. The container
        /// returned by AddContainerV2 replaces the binding's container.
        /// </summary>
        private ContainerBinding AddPassword(ContainerBinding password, Guid parentOrganisationUnitId,
            Guid baseContainerId, List<DataRightTemplateBinding> rightTemplateList, Guid? templateGroupId, Action<Exception> inheritanceExceptionOccurred = null)
        {
            if (password?.Container == null || parentOrganisationUnitId == Guid.Empty || baseContainerId == Guid.Empty)
            {
                return password;
            }

            // Stored before any work so inheritance errors raised during this save reach this
            // caller's callback.
            _inheritanceExceptionOccurred = inheritanceExceptionOccurred;

            //get the generic password tags
            List<JalrotorDataTag> genericTags = (password.Container.DataTags ?? new List<JalrotorDataTag>());

            // The container is added without tags. The saved tags are set afterwards against the
            // Id that AddContainerV2 returns, and the container ends with null tags when there
            // were none.
            password.Container.DataTags = null;

            EncryptedRightInheritanceOptions rightInheritanceOptions = new EncryptedRightInheritanceOptions
            {
                TemplateGroupId = templateGroupId,
                RightTemplates = rightTemplateList.Select(x => x.DataRightTemplate).ToList()
            };

            List<Tuple<string, byte[]>> privateKeys = GetAndPreparePrivateKeys(password);

            using (GenericRightHandler contDataRightHandler = new GenericRightHandler(SessionId, Connection, password.Container))
            {
                rightInheritanceOptions.Keys =
                    password.ContainerItems.Where(i => i.IsEncrypted)
                        .Select(item => new AsymmetricRightKey
                        {
                            PublicKey = item.ContainerItem.PublicKey,
                            EncryptedPrivateKey = contDataRightHandler.EncryptDataRightKey(
                                    privateKeys.FirstOrDefault(pk => pk.Item1 == item.ContainerItem.Name)?.Item2,
                                    CurrentSession.User.PublicKey
                                )
                        })
                        .ToList();
            }

            //Add Password to database
            password.Container = _containerHandler.AddContainerV2(password.Container, parentOrganisationUnitId, rightInheritanceOptions);

            //resolve pending datarights
            using (PendingRightHandler psDataRightHandler = new PendingRightHandler(SessionId, Connection))
            {
                // Pending right tasks are resolved by the returned container's Id, so this must
                // follow the add.
                psDataRightHandler.ResolvePendingDataRightTasksByDataId(password.Container.Id);
            }

            List<JalrotorDataTag> resultTags = null;
            //add tags if available.
            if (genericTags.Count > 0)
            {
                resultTags = HandlerManager.GetSession(SessionId).TagHandler.SetDataTags(genericTags, password.Container.Id);
            }


            password.Container.DataTags = resultTags;
            // UpdateContainer refreshes the binding from the saved container; the update path uses
            // SetContainer instead.
            password.UpdateContainer(password.Container);

            return password;
        }

        #region" Public -> Duplicate Container "
        /// <summary>
        /// Same key and tag flow as AddPassword, sent as a duplicate of duplicateFromContainerId.
        /// It differs in selecting items by password or OTP type instead of IsEncrypted, and it
        /// skips rebuilding Container.Items, the ASP preparation and the position sort. Items are
        /// therefore matched by name against Container.Items as they already stand.
        /// </summary>
        public ContainerBinding DuplicateContainer(ContainerBinding password, Guid duplicateFromContainerId)
        {
            List<Tuple<string, byte[]>> privateKeys = new List<Tuple<string, byte[]>>();
            List<AsymmetricRightKey> keys = new List<AsymmetricRightKey>();

            foreach (ContainerItemBinding item in password.ContainerItems.Where(i =>
                (i.ContainerItem.IsPasswordItem() || i.ContainerItem.ContainerItemType == JalrotorContainerItemType.ContainerItemOtp) &&
                ((i.PasswordValue != null && i.IsPasswordValueChanged) ||
                 i.ContainerItem.Id == Guid.Empty)))
            {
                if (item.PrivateKey == null)
                {
                    JalrotorContainerItem passwordItem = password.Container.Items.FirstOrDefault(i => i.Name.Equals(item.ContainerItem.Name));

                    if (passwordItem != null)
                    {
                        passwordItem.Quality = new PasswordGenerator().CheckPasswordStrength(item.PasswordValue);
                    }

                    using (GenericRightHandler contItemDataRightHandler = new GenericRightHandler(SessionId, Connection, passwordItem))
                    {
                        byte[] privateKey = null;
                        contItemDataRightHandler.EncryptItemValue((item.PasswordValue ?? string.Empty).GetBytes(), ref privateKey);
                        item.PrivateKey = privateKey;
                    }
                }

                privateKeys.Add(new Tuple<string, byte[]>(item.ContainerItem.Name, item.PrivateKey));
            }

            using (GenericRightHandler contDataRightHandler = new GenericRightHandler(SessionId, Connection, password.Container))
            {
                keys =
                    password.ContainerItems.Where(i => i.ContainerItem.IsPasswordItem() || i.ContainerItem.ContainerItemType == JalrotorContainerItemType.ContainerItemOtp)
                    .Select(item => new AsymmetricRightKey
                    {
                        PublicKey = item.ContainerItem.PublicKey,
                        EncryptedPrivateKey = contDataRightHandler.EncryptDataRightKey(
                            privateKeys.FirstOrDefault(pk => pk.Item1 == item.ContainerItem.Name)?.Item2,
                            CurrentSession.User.PublicKey
                        )
                    })
                    .ToList();
            }

            //get the generic password tags
            List<JalrotorDataTag> genericTags = (password.Container.DataTags ?? new List<JalrotorDataTag>());

            // As in AddPassword, tags are removed before the server call and set afterwards by the
            // new container's Id.
            password.Container.DataTags = null;

            DuplicatePasswordOptions duplicatePasswordOptions = new DuplicatePasswordOptions
            {
                Keys = keys,
                SourcePasswordId = duplicateFromContainerId
            };

            password.Container = HandlerManager.GetSession(SessionId).ContainerHandler.DuplicatePassword(password.Container, duplicatePasswordOptions);

            //resolve pending datarights
            using (PendingRightHandler psDataRightHandler = new PendingRightHandler(SessionId, Connection))
            {
                psDataRightHandler.ResolvePendingDataRightTasksByDataId(password.Container.Id);
            }

            List<JalrotorDataTag> resultTags = null;
            //add tags if available.
            if (genericTags.Count > 0)
            {
                resultTags = HandlerManager.GetSession(SessionId).TagHandler.SetDataTags(genericTags, password.Container.Id);
            }

            password.Container.DataTags = resultTags;
            password.UpdateContainer(password.Container);

            return password;
        }
        #endregion

        #region" Public -> UpdatePassword "
        /// <summary>
        /// Records the new items, prepares and caches private keys, updates the container on the
        /// server, and then writes item right keys and parent rights for the new items. Returns
        /// null when the server returns no container or one with an empty Id. The list returned by
        /// GetAndPreparePrivateKeys is unused here; the keys cached on the bindings are what
        /// SavePasswordItemDataRights reads.
        /// </summary>
        public ContainerBinding UpdatePassword(ContainerBinding password, PsrBehaviours behaviours = null)
        {

            // Captured before the update replaces the container, because an empty Id marks an item
            // as new only at this point.
            List<string> newItems = password.ContainerItems.Where(i => i.ContainerItem.Id == Guid.Empty).Select(i => i.ContainerItem.Name).ToList();

            GetAndPreparePrivateKeys(password);

            List<JalrotorDataTag> containingTags = null;

            // enforce deletion of all dataTags on update => serverside automatically add the correct ones
            if (DoTagCorrectionOnUpdate)
            {
                // The tags are kept locally so they can be set again after the update.
                containingTags = password.Container.DataTags;

                password.Container.DataTags = null;
            }


            //Update password in database
            password.Container = _containerHandler.UpdateContainer(password.Container, true, behaviours);

            if (password.Container == null || password.Container.Id == Guid.Empty)
            {
                return null;
            }

            password = SavePasswordItemDataRights(password);

            HandlerManager.GetSession(SessionId).ContainerHandler.AddParentRightsForNewContainerItems(password.Container, newItems);


            if (DoTagCorrectionOnUpdate)
            {
                // we have to set the tags on our own, because the serverside does only correct the tags, when there are some added or deleted. Changed tags will be ignored!
                List<JalrotorDataTag> result = null;
                if (containingTags != null && containingTags.Count > 0)
                {
                    result = HandlerManager.GetSession(SessionId).TagHandler.SetDataTags(containingTags, password.Container.Id);
                }

                // With no saved tags the container's DataTags end as null.
                password.Container.DataTags = result;
            }



            password.SetContainer(password.Container);

            return password;
        }

        #endregion

        #region" Public -> SetItemPosition "
        public void SetItemPosition(JalrotorContainer container)
        {
            HandlerManager.GetSession(SessionId).ContainerHandler.SetItemPosition(container);
        }
        #endregion

        /// <summary>
        /// Used only for ASP sessions. It copies each encrypted binding's PasswordValue into the
        /// Value of the container item with the same name, since the ASP path returns before
        /// client-side encryption.
        /// </summary>
        private void PrepareItemsForAsp(ContainerBinding password)
        {
            if (CurrentSession.ApplicationType != ApplicationType.Asp)
            {
                return;
            }

            foreach (ContainerItemBinding item in password.ContainerItems.Where(i => i.IsEncrypted))
            {
                JalrotorContainerItem passwordItem = password.Container.Items.FirstOrDefault(i => i.Name == item.ContainerItem.Name);

                if (passwordItem != null)
                {
                    passwordItem.Value = item.PasswordValue;
                }
            }
        }

        #region" Public -> Get Password Log "
        /// <summary>
        /// Returns the logbook entries for this password that are filtered to the show event.
        /// </summary>
        public List<JalrotorLogbook> GetPasswordLog(Guid passwordId)
        {
            LogbookHandler handler = HandlerManager.GetSession(SessionId).LogbookHandler;

            ListFilter listFilter = new ListFilter()
            {
                DataId = passwordId,
                FilterGroups = new List<ListFilterGroup>()
                {
                    new ListFilterGroupLogbookEvent
                    {
                    EventFilters = new List<ListFilterObjectLogbookEvent>()
                        {
                            new ListFilterObjectLogbookEvent
                            {
                            FilterActive = true,
                            LogbookEvent = JalrotorLogbookEvent.MtoLogbookEventShow
                            }
                        }
                    }
                }
            };

            return handler.GetLogbookEntrys(listFilter).ToList();
        }
        #endregion

        #region" Public -> Get Last Password Change "
        /// <summary>
        /// Returns the TimeStamp of the last change entry in the order the logbook handler returns
        /// them. It returns DateTime.MinValue when there are none, which makes every show entry
        /// count in GetPasswordKnowingUserNames.
        /// </summary>
        public DateTime GetLastPasswordChange(Guid passwordId)
        {
            LogbookHandler handler = HandlerManager.GetSession(SessionId).LogbookHandler;
            ListFilter listFilter = new ListFilter()
            {
                DataId = passwordId,
                FilterGroups = new List<ListFilterGroup>()
                {
                    new ListFilterGroupLogbookEvent
                    {
                    EventFilters = new List<ListFilterObjectLogbookEvent>()
                        {
                            new ListFilterObjectLogbookEvent()
                            {
                            FilterActive = true,
                            LogbookEvent = JalrotorLogbookEvent.MtoLogbookEventChange
                            }
                        }
                    }
                }
            };

            List<JalrotorLogbook> passwordChanges = handler.GetLogbookEntrys(listFilter)?.ToList();

            if (passwordChanges == null || passwordChanges.Count == 0)
            {
                return DateTime.MinValue;
            }

            return passwordChanges.Last().TimeStamp;
        }
        #endregion

        #region" Public -> Get Password Knowing User Names "
        /// <summary>
        /// Lists, as "name (timestamp)", each other organisation unit that viewed the password
        /// after its last change, once each. Entries are grouped by OrganisationUnitId and the last
        /// entry of each group in list order is kept. If unit A viewed at 10:00 and 11:00 after a
        /// 09:00 change, A appears once with the timestamp of whichever entry came last. The
        /// current user is excluded.
        /// </summary>
        public List<string> GetPasswordKnowingUserNames(Guid passwordId)
        {
            DateTime lastPasswordChange = GetLastPasswordChange(passwordId);

            List<string> knowingUserNames = new List<string>();

            List<JalrotorLogbook> knownBy = GetPasswordLog(passwordId).Where(l => l.TimeStamp > lastPasswordChange).GroupBy(l => l.OrganisationUnitId).Select(l => l.Last())
                                                                           .Where(l => l.OrganisationUnitId != CurrentSession.User.Id).ToList();
            if (!knownBy.Any())
            {
                return knowingUserNames;
            }

            foreach (JalrotorLogbook knowingSecret in knownBy.Where(knowingSecret => knowingSecret != null))
            {
                // A null OrganisationUnitId is looked up as Guid.Empty through GetValueOrDefault.
                string displayName = OrganisationUnitHelper.GetCachedOrganisationUnitName(SessionId, knowingSecret.OrganisationUnitId.GetValueOrDefault());

                // The timestamp is formatted with DateTime's default string format for the current
                // culture.
                knowingUserNames.Add($"{displayName} ({knowingSecret.TimeStamp})");
            }

            return knowingUserNames;
        }
        #endregion
    }
}
