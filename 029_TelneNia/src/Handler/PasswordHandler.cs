/*
 * Validates and saves password containers, and maps quality points to level numbers and level
 * names. SavePassword checks the binding's items against plausibility and policy rules. It then
 * creates the container or updates it through the container handler. On the way it encrypts item
 * values with per-item RSA key pairs and stores each new private key, encrypted for the current
 * user, in that user's data right. The option and container handler links are set only in
 * InitializeHandlerLinks, so that call must come before any method that uses them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using JalrotorClipboardLib;
using TorsaRo;
using TorsaRo.RSA;
using JalrotorExceptionLib;
using AlleRo;
using JalrotorStringLib;
using TelneNia.BindingObjects;
using TelneNia.Extensions;
using PelreTec.Structure;
using DalvoFen;
using AlleLio.Language;

namespace TelneNia.Handler
{
    /// <summary>
    /// Session-bound handler; _optionHandler and _containerHandler stay null until
    /// InitializeHandlerLinks runs.
    /// </summary>
    internal class PasswordHandler : HandlerBase
    {
        /// <summary>
        /// The OptionHandler to use in this class
        /// </summary>
        private OptionHandler _optionHandler;

        /// <summary>
        /// The ContainerHandler to use in this class
        /// </summary>
        private ContainerHandler _containerHandler;

        /// <summary>
        /// Initializes a new instance of the <see cref="PasswordHandler"/> class.
        /// </summary>
        /// <param name="sessionId">The current session information.</param>
        /// <param name="connection">The connection to use in this class</param>
        public PasswordHandler(OmSessionId sessionId, OmConnection connection)
            : base(sessionId, connection)
        { }

        /// <summary>
        /// Initialises the handler links.
        /// </summary>
        public override void InitializeHandlerLinks()
        {
            base.InitializeHandlerLinks();
            // Both links come from the session found by SessionId; the quality methods and the add
            // and update paths dereference them and would throw NullReferenceException without
            // this call.
            _containerHandler = HandlerManager.GetSession(SessionId).ContainerHandler;
            _optionHandler = HandlerManager.GetSession(SessionId).OptionHandler;
        }

        /// <summary>
        /// Gets the text of the password quality level.
        /// </summary>
        public string GetPasswordQualityLevelText(int qualityPoints)
        {
            // Both thresholds are read again for the connection's user on every call; an option
            // that is not an OmOptionInteger becomes null here.
            var passwordQualityLevel1 = _optionHandler.GetOption("PasswordQualityLevel1", Connection.User) as OmOptionInteger;
            var passwordQualityLevel2 = _optionHandler.GetOption("PasswordQualityLevel2", Connection.User) as OmOptionInteger;

            // A missing threshold yields null, which differs from the empty string returned below
            // for points of zero or less.
            if (passwordQualityLevel1 == null || passwordQualityLevel2 == null)
            {
                return null;
            }

            if (qualityPoints <= 0)
            {
                return string.Empty;
            }

            // With Level1 = 40 and Level2 = 70: 30 gives the level 0 name, 55 the level 1 name,
            // and 70 or more the level 2 name. The Level1 bound belongs to the low band and the
            // Level2 bound to the high band.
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
        /// Gets the password quality level.
        /// </summary>
        /// <returns>
        /// The password quality level.
        /// </returns>
        public int GetPasswordQualityLevel(int qualityPoints)
        {
            // Same bands as GetPasswordQualityLevelText, but numbered 1 to 3, one higher than the
            // resource names. It returns 0 for missing thresholds or non-positive points. With 40
            // and 70, points of 40, 41 and 70 give 1, 2 and 3.
            var passwordQualityLevel1 = _optionHandler.GetOption("PasswordQualityLevel1", Connection.User) as OmOptionInteger;
            var passwordQualityLevel2 = _optionHandler.GetOption("PasswordQualityLevel2", Connection.User) as OmOptionInteger;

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

        /// <summary>
        /// Saves the password.
        /// </summary>
        public ContainerBinding SavePassword(
            ContainerBinding password,
            ref string passwordFieldsPlausibility,
            ref string passwordFieldsPolicyPlausibility,
            bool isNewPassword,
            Guid parentOrganisationUnitId,
            Guid baseContainerId,
            ICommand editOtpSecretCommand,
            ICommand noSecretInfoWindowCommand,
            ICommand secretExceptionWindowCommand)
        {
            // A null binding returns null and leaves both ref strings as the caller passed them.
            if (password == null)
            {
                return null;
            }

            // New OTP items with a null or empty value get an empty string, so later steps that
            // skip null values, such as PrepareContainerBindingItems, no longer skip them.
            var emptyOtpItems = password.ContainerItems.Where(
                x => x.IsOtpItem &&
                    x.ContainerItem.Id == Guid.Empty &&
                    string.IsNullOrEmpty(x.PasswordValue));

            foreach (var otpItem in emptyOtpItems)
            {
                otpItem.PasswordValue = "";
            }

            // Checks run in order and stop at the first failure. If this one fails, the binding
            // comes back unsaved and passwordFieldsPolicyPlausibility keeps the caller's value.
            passwordFieldsPlausibility = GetInvalidPlausibilityFields(password);

            if (!string.IsNullOrEmpty(passwordFieldsPlausibility))
            {
                return password;
            }

            // Reached only when the plausibility string is empty; an empty result is what lets
            // saving go ahead.
            passwordFieldsPolicyPlausibility = GetInvalidPlausibilityPolicyFields(password);

            if (!string.IsNullOrEmpty(passwordFieldsPolicyPlausibility))
            {
                return password;
            }

            // Unsaved items already marked Deleted are dropped before the save. Invisible items
            // remain in the list used to build Container.Items and are removed from the binding
            // only after the add or update.
            password = RemoveInvalidItems(password);
            password = isNewPassword ? AddPassword(password, parentOrganisationUnitId, baseContainerId, editOtpSecretCommand, noSecretInfoWindowCommand, secretExceptionWindowCommand) : UpdatePassword(password);
            password = RemoveDeletedItems(password);
            return password;
        }

        /// <summary>
        /// Sets the item position.
        /// </summary>
        /// <param name="container">The container.</param>
        public void SetItemPosition(OmContainer container)
        {
            // A null container or item list is ignored.
            if (container?.Items == null)
            {
                return;
            }

            // Positions follow list order from zero; three items get 0, 1 and 2.
            for (var i = 0; i < container.Items.Count; i++)
            {
                container.Items[i].Position = i;
            }
        }

        /// <summary>
        /// Removes the no right items.
        /// </summary>
        public void RemoveNoRightItems(ContainerBinding container)
        {
            if (container?.ContainerItems == null)
            {
                return;
            }

            // ToList takes a snapshot, because removing from the collection while enumerating it
            // directly would throw. Only ContainerItems changes; Container.Items keeps whatever
            // list it already had.
            foreach (var item in container.ContainerItems.Where(item => item.IsNoRightItem).ToList())
            {
                container.ContainerItems.Remove(item);
            }
        }

        /// <summary>
        /// Adds the application link.
        /// </summary>
        /// <param name="containerId">The container identifier.</param>
        /// <param name="applicationId">The application identifier.</param>
        public void AddApplicationLink(Guid containerId, Guid applicationId)
        {
            var dataBindingHandler = HandlerManager.GetSession(SessionId).DataBindingHandler;
            // The binding for the pair is removed before it is added again, with the same argument
            // order that RemoveApplicationLink uses.
            dataBindingHandler.RemoveDataBinding(applicationId, containerId);
            dataBindingHandler.AddDataBinding(applicationId, JalrotorEntityObjectType.EntityObjectTypePassword, containerId, JalrotorEntityObjectType.EntityObjectTypeApplication);
        }

        /// <summary>
        /// Removes the application link.
        /// </summary>
        /// <param name="applicationId">The application identifier.</param>
        /// <param name="containerId">The container identifier.</param>
        public void RemoveApplicationLink(Guid applicationId, Guid containerId)
        {
            var dataBindingHandler = HandlerManager.GetSession(SessionId).DataBindingHandler;
            dataBindingHandler.RemoveDataBinding(applicationId, containerId);
        }

        /// <summary>
        /// Removes the deleted items.
        /// </summary>
        /// <param name="password"></param>
        private ContainerBinding RemoveDeletedItems(ContainerBinding password)
        {
            if (password?.ContainerItems == null)
            {
                return password;
            }

            // Invisible items count as deleted here. Each is removed from Container.Items through
            // its ContainerItem reference and from the binding list, using a snapshot so removal
            // is safe during the loop.
            var invisibleItems = password.ContainerItems.Where(i => !i.IsVisible).ToList();

            foreach (var item in invisibleItems)
            {
                password.Container.Items.Remove(item.ContainerItem);
                password.ContainerItems.Remove(item);
            }

            return password;
        }


        /// <summary>
        /// Gets the invalid plausibility fields.
        /// </summary>
        /// <returns>A string list of invalid fields</returns>
        public string GetInvalidPlausibilityFields(ContainerBinding password)
        {
            // OTP errors are added as new lines starting with "- ". Other failing items add their
            // plausibility object name, with ", " in front whenever the string is not empty,
            // including after OTP lines. Only visible items are checked, and a null binding
            // throws.
            var invalidFields = "";

            var visibleItems = password.ContainerItems.Where(i => i.IsVisible);

            foreach (var item in visibleItems)
            {
                // The mandatory-empty check applies only to unsaved items (empty Id) or items
                // whose value changed.
                if (item.IsOtpItem && item.ContainerItem.Mandatory)
                {
                    if (item.ContainerItem.Id == Guid.Empty || item.IsPasswordValueChanged)
                    {
                        if (string.IsNullOrEmpty(item.PasswordValue))
                        {
                            invalidFields += Environment.NewLine + "- " + ExceptionResource.PlausibilityField + " " + string.Format(PasswordEditViewResource.OtpSecretEmptyMandatory, "'" + item.ContainerItem.Name + "'");
                        }
                    }
                }

                if (item.IsOtpItem)
                {
                    if (item.ContainerItem.Id == Guid.Empty || item.IsPasswordValueChanged)
                    {
                        // With a null value, ?. yields null, which does not equal false, so null
                        // values are skipped here. Only a non-null value that is not Base32 adds
                        // an error.
                        if (item.PasswordValue?.IsBase32String() == false)
                        {
                            invalidFields += Environment.NewLine + "- " + ExceptionResource.PlausibilityField + " '" + item.ContainerItem.Name + "' " + ExceptionResource.ContainerItemOtpMustBeBase32Encoded;
                        }
                    }
                }

                // OTP items never add their Plausibility name, even when it is set.
                if (item.IsOtpItem)
                {
                    continue;
                }

                // Any non-null Plausibility counts as a failed field.
                if (item.Plausibility == null)
                {
                    continue;
                }

                if (!string.IsNullOrEmpty(invalidFields))
                {
                    invalidFields += ", ";
                }

                invalidFields += item.Plausibility.PlausibilityObjectName;
            }

            return invalidFields;
        }

        /// <summary>
        /// Gets the invalid plausibility policy fields.
        /// </summary>
        /// <returns></returns>
        public string GetInvalidPlausibilityPolicyFields(ContainerBinding password)
        {
            var invalidFields = "";

            // Only visible password items that have CheckPolicy set are checked against a policy.
            var passwordItems = password.ContainerItems.Where(i => (i.IsVisible && i.IsPasswordItem && i.ContainerItem.CheckPolicy));

            foreach (var item in passwordItems)
            {
                // With a PolicyId, the policy is reloaded through PolicyHandler on each call and
                // replaces the item's Policy. Without one, the existing Policy is used and must be
                // non-null.
                if (item.ContainerItem.PolicyId.HasValue)
                {
                    item.ContainerItem.Policy = HandlerManager.GetSession(SessionId).PolicyHandler.GetPolicy(item.ContainerItem.PolicyId.Value);
                }

                // Each exception returned becomes its own line, for example "- Name: text".
                var exs = item.ContainerItem.Policy.IsValidPolicyPassword(item.PasswordValue);
                if (exs.Count != 0)
                {
                    foreach (var ex in exs)
                    {
                        invalidFields += Environment.NewLine;
                        invalidFields += "- " + item.ContainerItem.Name + ": " + AlleLio.ExceptionHelper.GetExceptionText(ex);
                    }
                }
            }

            // The trailing newline is added only when there are errors, so an empty result still
            // means valid to SavePassword.
            if (!string.IsNullOrEmpty(invalidFields))
            {
                invalidFields += Environment.NewLine;
            }

            return invalidFields;
        }

        /// <summary>
        /// Removes the invalid items.
        /// </summary>
        /// <param name="password"></param>
        private ContainerBinding RemoveInvalidItems(ContainerBinding password)
        {
            if (password?.ContainerItems == null || password.ContainerItems?.Count == 0)
            {
                return password;
            }

            // Items never saved (empty Id) and already marked Deleted are taken out of the binding
            // so they are not sent on. ToList snapshots them before removal.
            var invalidItems = password.ContainerItems.Where(item => item.ContainerItem.Id == Guid.Empty && item.ContainerItem.EntityState == OmEntityWithStringId.EntityStates.Deleted).ToList();

            foreach (var item in invalidItems)
            {
                password.ContainerItems.Remove(item);
            }

            return password;
        }

        /// <summary>
        /// Prepares the <paramref name="password"/> for saving.
        /// </summary>
        /// <param name="password"></param>
        private ContainerBinding PrepareContainerBindingItems(ContainerBinding password)
        {
            // Handles encrypted, not-deleted items that have a value. Each gets a strength score,
            // and its plaintext is encrypted into ContainerItem.Value.
            foreach (var item in password.ContainerItems.Where(i => i.ContainerItem.IsEncrypted() && i.ContainerItem.EntityState != OmEntityWithStringId.EntityStates.Deleted && i.PasswordValue != null))
            {
                // Matched by name, so when names repeat only the first container item gets the
                // quality.
                var containerItem = password.Container.Items.FirstOrDefault(i => i.Name.Equals(item.ContainerItem.Name));
                if (containerItem != null)
                {
                    containerItem.Quality = new PasswordGenerator(null).CheckPasswordStrength(item.PasswordValue);
                }

                // Reset for each item, so a key made for one item is never stored on the next. It
                // stays null when the item already has a public key.
                byte[] privateKey = null;

                EncryptItemValue(item.ContainerItem, item.PasswordValue.GetBytes(), ref privateKey);

                item.PrivateKey = privateKey;
            }

            return password;
        }

        /// <summary>
        /// Creates the new password.
        /// </summary>
        /// <param name="password"></param>
        /// <param name="parentOrganisationUnitId"></param>
        /// <param name="baseContainerId"></param>
        /// <param name="editOtpSecretCommand"></param>
        /// <returns></returns>
        private ContainerBinding AddPassword(ContainerBinding password, Guid parentOrganisationUnitId, Guid baseContainerId, ICommand editOtpSecretCommand, ICommand noSecretInfoWindowCommand, ICommand secretExceptionWindowCommand)
        {
            // Returns without saving or assigning commands when there is no container or either id
            // is Guid.Empty.
            if (password?.Container == null || parentOrganisationUnitId.Equals(Guid.Empty) || baseContainerId.Equals(Guid.Empty))
            {
                return password;
            }

            // Container.Items is rebuilt from the binding's own ContainerItem objects, so
            // encryption and id changes made through the binding reach the container that is sent.
            password.Container.Items = password.ContainerItems.Select(i => i.ContainerItem).ToList();

            SetItemPosition(password.Container);
            RemoveNoRightItems(password);
            password.Container.TimeStamp = DateTime.Now;
            // Encryption and CreateIds come before AddContainer. SavePasswordItemDataRights then
            // looks up rights by the ContainerItem ids that CreateIds assigned.
            password = PrepareContainerBindingItems(password);
            password = CreateIds(password);

            password.Container = _containerHandler.AddContainer(password.Container, parentOrganisationUnitId, true);
            password = SavePasswordItemDataRights(password);

            password.SetContainer(password.Container);

            // The window commands are set on every item only after a successful add path.
            foreach (var item in password.ContainerItems)
            {
                item.NoSecretInfoWindowCommand = noSecretInfoWindowCommand;
                item.SecretExceptionWindowCommand = secretExceptionWindowCommand;
                item.EditOtpSecretCommand = editOtpSecretCommand;
            }

            return password;
        }


        /// <summary>
        /// Creates the ids for the items with an empty id.
        /// </summary>
        /// <param name="password">The password.</param>
        private ContainerBinding CreateIds(ContainerBinding password)
        {
            if (password?.Container == null)
            {
                return password;
            }

            // Ids that already exist are kept; only empty ones get a new Guid.
            if (password.Container.Id == Guid.Empty)
            {
                password.Container.Id = Guid.NewGuid();
            }

            // Ids are assigned through Container.Items, not through the binding list.
            var containerItems = password.Container.Items.Where(i => i.Id == Guid.Empty);

            foreach (var item in containerItems)
            {
                item.Id = Guid.NewGuid();
            }

            return password;
        }

        /// <summary>
        /// Saves the password item data rights.
        /// </summary>
        /// <param name="password">The password.</param>
        private ContainerBinding SavePasswordItemDataRights(ContainerBinding password)
        {
            var rightHandler = HandlerManager.GetSession(SessionId).RightHandler;

            // A missing right handler throws instead of silently skipping the key update.
            if (rightHandler == null)
            {
                throw new InvalidOperationException("rightHandler must not be null!");
            }

            // Only items that carry a PrivateKey have their data right updated.
            var containerItems = password.ContainerItems.Where(i => i.ContainerItem.IsEncrypted() && i.PrivateKey != null);

            foreach (var item in containerItems)
            {
                // Looks up the current user's read right on the item.
                var legitimateDataRight = rightHandler.GetLegitimateDataRight(item.ContainerItem.Id, Connection.User.Id, OmRights.RightRead);

                if (legitimateDataRight != null)
                {
                    // The item's private key is encrypted with the user's public key from the
                    // right before it is stored back on that right.
                    var publicKey = item.PrivateKey == null ? null : JalrotorEncryption.EncryptWithPublicKey(legitimateDataRight.LegitimatePublicKey, item.PrivateKey);
                    rightHandler.UpdateLegitimateDataRightKey(item.ContainerItem.Id, legitimateDataRight.LegitimateId, publicKey);
                }
            }

            return password;
        }

        /// <summary>
        /// Updates the password.
        /// </summary>
        /// <param name="password"></param>
        private ContainerBinding UpdatePassword(ContainerBinding password)
        {
            // For each encrypted item, the container item with the same name has its current value
            // moved to PasswordHash and replaced by the binding's PasswordValue, before the change
            // check.
            var containerItems = password.ContainerItems.Where(i => i.ContainerItem.IsEncrypted());

            foreach (var item in containerItems)
            {
                var containerItem = password.Container.Items.FirstOrDefault(i => i.Name == item.ContainerItem.Name);

                if (containerItem == null)
                {
                    continue;
                }

                item.PasswordHash = containerItem.Value;
                containerItem.Value = item.PasswordValue;

            }

            // The stored container is loaded so HasChanged can compare it with the edited one.
            var oldContainer = _containerHandler.GetContainer(password.Container.Id);
            password.Container.Items = password.ContainerItems.Select(i => i.ContainerItem).ToList();
            SetItemPosition(password.Container);

            RemoveNoRightItems(password);

            // When nothing changed, the method returns without encrypting, assigning ids or
            // saving.
            if (!oldContainer.HasChanged(password.Container))
            {
                return password;
            }

            // Rebuilt again because RemoveNoRightItems has since removed items from
            // ContainerItems, so the saved list leaves out no-right items that the list built
            // above included.
            password.Container.Items = password.ContainerItems.Select(i => i.ContainerItem).ToList();
            password.Container.TimeStamp = DateTime.Now;
            password = PrepareContainerBindingItems(password);
            password = CreateIds(password);

            // The container returned by UpdateContainer replaces the local one before the data
            // rights are written.
            password.Container = _containerHandler.UpdateContainer(password.Container);
            password = SavePasswordItemDataRights(password);

            password.SetContainer(password.Container);

            return password;
        }

        /// <summary>
        /// Encrypts the item value.
        /// </summary>
        /// <param name="data">The password.</param>
        /// <param name="decryptValue">The decrypt value.</param>
        private void EncryptItemValue(OmContainerItem data, byte[] decryptValue, ref byte[] privateKey)
        {
            // A null item leaves privateKey as it was.
            if (data == null)
            {
                return;
            }

            var publicKey = data.PublicKey;

            // A key pair is made only when the item has no public key. The public key is kept on
            // the item and the private key goes back to the caller through the ref parameter.
            if (publicKey == null)
            {
                var rsa = new JalrotorRsa();
                publicKey = rsa.PublicKey;
                data.PublicKey = publicKey;
                privateKey = rsa.PrivateKey;
            }

            var encryptedValueByte = JalrotorEncryption.EncryptWithPublicKey(publicKey, decryptValue);

            // If encryption returns null, Value is left unchanged, but a public key made above
            // stays on the item and the private key has already been handed back.
            if (encryptedValueByte == null)
            {
                return;
            }

            // The ciphertext is stored as Base64 text in Value.
            data.Value = Convert.ToBase64String(encryptedValueByte);
        }
    }
}
