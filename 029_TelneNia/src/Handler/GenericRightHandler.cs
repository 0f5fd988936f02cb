/*
 * Turns wanted right bindings for one data entity into add and remove changes and writes them
 * through the session's RightHandler. A caller fills RightChanges with one of the change builders
 * and then calls SaveRights. Overwrite steers both steps. Compared changes are bit differences
 * against the stored rights, while overwrite removes all stored rights and writes the list anew.
 * Validity dates go to a separate list and are applied after the rights. Saving re-encrypts the
 * data right key for legitimates in the changes, and Inherit carries the save down to container
 * items or child groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorsaRo;
using TorsaRo.RSA;
using JalrotorExceptionLib;
using TelneNia.BindingObjects;
using ElnoTra.FilterObjects;
using ElnoTra;
using PelreTec.Structure;
using DalvoFen;
using DalvoFen.DataObjects;
using AlleLio;
using AlleLio.Language;

namespace TelneNia.Handler
{
    internal class GenericRightHandler : HandlerBase, IDisposable
    {
        #region Member

        /// <summary>
        /// The entity whose rights are edited; SaveRights dispatches on its runtime type.
        /// </summary>
        private readonly OmDataEntity _data;
        /// <summary>
        /// Taken from the session's handler at construction, so every read and write of rights goes
        /// through that session.
        /// </summary>
        private readonly RightHandler _rightHandler;

        /// <summary>
        /// When true, SaveRights also saves the rights of the container's items or of child
        /// organisation unit groups.
        /// </summary>
        private bool _inherit;
        private bool _overwrite;

        #endregion

        #region Constructor

        public GenericRightHandler(OmSessionId sessionId, OmConnection connection, OmDataEntity data)
            : base(sessionId, connection)
        {
            _data = data;
            _rightHandler = HandlerManager.GetSession(sessionId).RightHandler;
        }

        #endregion

        #region Property

        /// <summary>
        /// Read by both ChangesFromDataRightBindings and SaveInternalDataRights. Set it before
        /// building changes and keep it until SaveRights; otherwise a list built by comparison
        /// would be saved by the overwrite path, which first removes all rights.
        /// </summary>
        public bool Overwrite
        {
            get => _overwrite;
            set => _overwrite = value;
        }

        public bool Inherit
        {
            get => _inherit;
            set => _inherit = value;
        }

        /// <summary>
        /// Filled by the change builders and consumed by the save methods; each entry adds or
        /// removes the bits in LegitimateRights for one legitimate, as LegitimateRightsAdd says.
        /// </summary>
        public List<RightHandlerChanges> RightChanges { get; set; } = new List<RightHandlerChanges>();

        #endregion

        #region Method

        /// <summary>
        /// Organisation unit users and roles get the data right key only when a change asks for it;
        /// other data types get it whenever a public key is present, see UpdateDataRightKey.
        /// </summary>
        private bool DataCanEditRightKey(OmDataEntity data)
        {
            return data is OmOrganisationUnitUser
                   || data is OmRole;
        }

        public void ChangesFromDataRight(List<OmDataRight> dataRights)
        {
            // Wraps each raw right in a binding for this session and builds changes exactly as for
            // bindings.
            ChangesFromDataRightBindings(dataRights.Select(dataRight => new DataRightBinding(SessionId, dataRight)).ToList());
        }

        #region ChangesFrom

        /// <summary>
        /// Validity dates per legitimate, kept apart from RightChanges and applied by
        /// SaveInternalDataRights after the rights themselves.
        /// </summary>
        private readonly List<RightHandlerValidChanges> _rightValidChanges = new List<RightHandlerValidChanges>();

        #region ChangesFromDataRightBindings

        public void ChangesFromDataRightBindings(List<DataRightBinding> dataRightBindings)
        {
            if (_overwrite)
            {
                ChangesFromDataRightBindingsOverwrite(dataRightBindings);
                return;
            }

            ChangesFromDataRightBindingsCompare(dataRightBindings);
        }

        private void ChangesFromDataRightBindingsOverwrite(IEnumerable<DataRightBinding> dataRightBindings)
        {
            // Both lists are rebuilt from scratch, so a call replaces any changes left from an
            // earlier call.
            RightChanges.Clear();
            _rightValidChanges.Clear();

            // Bindings without any right are dropped, so in overwrite mode such a legitimate ends
            // with no entry once the save removes everything.
            foreach (var rightBinding in dataRightBindings.Where(r => r.DataRight.Rights > 0))
            {
                var rightChange = new RightHandlerChanges
                {
                    LegitimateData = rightBinding.Legitimate,
                    LegitimateId = rightBinding.DataRight.LegitimateId,
                    LegitimateRights = rightBinding.DataRight.Rights,

                    IncludeDataRightKey = rightBinding.IncludeDataRightKey,
                    OwnerRight = rightBinding.OwnerRight,
                    SecurdeData = rightBinding.SecuredData,

                    LegitimateRightsAdd = true
                };

                RightChanges.Add(rightChange);

                var rightValidChange = new RightHandlerValidChanges
                {
                    LegitimateData = rightBinding.Legitimate,
                    ValidFrom = rightBinding.ValidFrom,
                    ValidTo = rightBinding.ValidTo
                };

                _rightValidChanges.Add(rightValidChange);
            }
        }

        private void ChangesFromDataRightBindingsCompare(List<DataRightBinding> dataRightBindings)
        {
            RightChanges.Clear();
            _rightValidChanges.Clear();

            // Snapshot of the stored rights; includeKey records whether a right key is stored, for
            // comparison with the binding's IncludeDataRightKey.
            var curDataRights = _rightHandler
                .GetLegitimateDataRights(_data.Id)
                .Select(r => new { right = r, includeKey = r.RightKey != null }).ToList();

            foreach (var rightBinding in dataRightBindings)
            {
                var curDataRight = curDataRights.FirstOrDefault(r => r.right.LegitimateId == rightBinding.DataRight.LegitimateId);

                // A legitimate without a stored right gets a full add and its dates, but only if
                // the binding grants something.
                if (curDataRight == null)
                {
                    if (rightBinding.DataRight.Rights > 0)
                    {
                        var rightChange = new RightHandlerChanges
                        {
                            LegitimateData = rightBinding.Legitimate,
                            LegitimateId = rightBinding.DataRight.LegitimateId,
                            LegitimateRights = rightBinding.DataRight.Rights,

                            IncludeDataRightKey = rightBinding.IncludeDataRightKey,
                            OwnerRight = rightBinding.OwnerRight,
                            SecurdeData = rightBinding.SecuredData,

                            LegitimateRightsAdd = true
                        };

                        RightChanges.Add(rightChange);

                        var rightValidChange = new RightHandlerValidChanges
                        {
                            LegitimateData = rightBinding.Legitimate,
                            ValidFrom = rightBinding.ValidFrom,
                            ValidTo = rightBinding.ValidTo
                        };

                        _rightValidChanges.Add(rightValidChange);
                    }

                    continue;
                }

                // Bit differences against the stored rights: with stored 0110 and wanted 0011,
                // rightsAdd is 0001 and rightsRemove is 0100, giving one add and one remove
                // change.
                var rightsAdd = rightBinding.DataRight.Rights & ~curDataRight.right.Rights;
                var rightsRemove = curDataRight.right.Rights & ~rightBinding.DataRight.Rights;

                if (rightsAdd > 0)
                {
                    var rightChange = new RightHandlerChanges
                    {
                        LegitimateData = rightBinding.Legitimate,
                        LegitimateId = rightBinding.DataRight.LegitimateId,
                        LegitimateRights = rightsAdd,

                        IncludeDataRightKey = rightBinding.IncludeDataRightKey,
                        OwnerRight = rightBinding.OwnerRight,
                        SecurdeData = rightBinding.SecuredData,

                        LegitimateRightsAdd = true
                    };

                    RightChanges.Add(rightChange);
                }

                if (rightsRemove > 0)
                {
                    var rightChange = new RightHandlerChanges
                    {
                        LegitimateData = rightBinding.Legitimate,
                        LegitimateId = rightBinding.DataRight.LegitimateId,
                        LegitimateRights = rightsRemove,

                        IncludeDataRightKey = rightBinding.IncludeDataRightKey,
                        OwnerRight = rightBinding.OwnerRight,
                        SecurdeData = rightBinding.SecuredData,

                        LegitimateRightsAdd = false
                    };

                    RightChanges.Add(rightChange);
                }

                // When the rights are equal but key inclusion, owner right or secured flag differ,
                // the stored rights are re-added so that the save writes the new key and flags.
                if (rightsRemove == OmRights.None && rightsAdd == OmRights.None)
                {
                    if (rightBinding.IncludeDataRightKey != curDataRight.includeKey ||
                        rightBinding.OwnerRight != curDataRight.right.OwnerRight ||
                        rightBinding.SecuredData != curDataRight.right.SecuredData)
                    {
                        var rightChange = new RightHandlerChanges
                        {
                            LegitimateData = rightBinding.Legitimate,
                            LegitimateId = rightBinding.DataRight.LegitimateId,
                            LegitimateRights = curDataRight.right.Rights,

                            IncludeDataRightKey = rightBinding.IncludeDataRightKey,
                            OwnerRight = rightBinding.OwnerRight,
                            SecurdeData = rightBinding.SecuredData,

                            LegitimateRightsAdd = true
                        };

                        RightChanges.Add(rightChange);
                    }
                }

                // Dates are recorded only when they differ from the stored ones; for a stored
                // right this happens even when the binding's rights are zero.
                if (rightBinding.ValidFrom != curDataRight.right.ValidFrom ||
                    rightBinding.ValidTo != curDataRight.right.ValidTo)
                {
                    var rightValidChange = new RightHandlerValidChanges
                    {
                        LegitimateData = rightBinding.Legitimate,
                        ValidFrom = rightBinding.ValidFrom,
                        ValidTo = rightBinding.ValidTo
                    };

                    _rightValidChanges.Add(rightValidChange);
                }
            }

            // Stored rights with no matching binding are removed in full; the change carries no
            // key, owner or secured values.
            foreach (var rightBinding in curDataRights)
            {
                var dataRight = dataRightBindings.FirstOrDefault(rb => rb?.DataRight != null && rb.DataRight.LegitimateId == rightBinding?.right?.LegitimateId);

                if (dataRight != null)
                    continue;

                // Stored entries with no rights bit set need no removal.
                if (rightBinding != null && rightBinding.right?.Rights <= 0)
                    continue;


                var rightChange = new RightHandlerChanges
                {
                    LegitimateData = rightBinding?.right?.Legitimate,
                    LegitimateId = rightBinding?.right?.LegitimateId ?? default(Guid),
                    LegitimateRights = rightBinding?.right?.Rights ?? default(OmRights),

                    LegitimateRightsAdd = false
                };

                RightChanges.Add(rightChange);
            }
        }

        #endregion

        #endregion

        #region DataRightKey

        /// <summary>
        /// Encrypts the plain data right key for one legitimate's public key; with no plain key
        /// there is nothing to encrypt and null is returned.
        /// </summary>
        private byte[] EncryptDataRightKey(byte[] decryptRightKey, byte[] legitimateKey)
        {
            if (decryptRightKey != null)
                return JalrotorEncryption.EncryptWithPublicKey(legitimateKey, decryptRightKey);

            return null;
        }

        private void UpdateDataRightKey(RightHandlerChanges rc, OmDataEntity data, byte[] decryptRightKey)
        {
            if (data is OmOrganisationUnitUser && data.Id == rc.LegitimateId)
                return; //do not set own rights

            // For a user or role the key is written only when a plain key exists, and it is
            // cleared to null when IncludeDataRightKey is false.
            if (rc.PublicKey != null && DataCanEditRightKey(data) && decryptRightKey != null)
            {
                _rightHandler.UpdateLegitimateDataRightKey(data.Id, rc.LegitimateId,
                    rc.IncludeDataRightKey ? EncryptDataRightKey(decryptRightKey, rc.PublicKey) : null);
            }

            // For any other data type the key is always written, encrypted, or null when no plain
            // key was decrypted; changes without a public key leave the stored key untouched.
            if (rc.PublicKey != null && !DataCanEditRightKey(data))
            {
                _rightHandler.UpdateLegitimateDataRightKey(data.Id, rc.LegitimateId,
                    EncryptDataRightKey(decryptRightKey, rc.PublicKey));
            }
        }

        #endregion

        #region SaveRights

        private void SaveInternalDataRights(OmDataEntity data, bool allowSealChange = true)
        {
            // The current session must hold RightRight on the data; its own right entry also
            // carries the data right key encrypted for this user.
            var ownRight = _rightHandler.GetCurrentSessionDataRight(data.Id, OmRights.RightRight); //Modify

            if (ownRight == null)
                throw new JalrotorExceptionRight("SaveInternalDataRights: Insufficient right",
                    JalrotorExceptionCode.OfflineModeErrorInsufficientRight);

            // The plain data right key, which UpdateDataRightKey re-encrypts for each legitimate
            // that gains rights.
            var decryptRightKey = Connection.UserKey.DecryptDataRight(ownRight);

            if (_overwrite)
            {
                SaveInternalDataRightsOverwrite(data, decryptRightKey);
            }
            else
            {
                SaveInternalDataRightsCompare(data, decryptRightKey, allowSealChange);
            }

            // Dates are applied after all right changes, and only for bindings that had a
            // legitimate object.
            foreach (var rightChange in _rightValidChanges)
            {
                if (rightChange.LegitimateData != null)
                    _rightHandler.UpdateLegitimateDataRightValidDate(data.Id, rightChange.LegitimateData.Id,
                        rightChange.ValidFrom, rightChange.ValidTo);
            }
        }

        private void SaveInternalDataRightsOverwrite(OmDataEntity data, byte[] decryptRightKey)
        {
            // Removes every right on the data; the returned id is compared with each change's
            // LegitimateId to find the current user's entry.
            var currentUserId = _rightHandler.RemoveAllRights(data.Id, false);

            RightHandlerChanges currentUserRightChange = null;

            foreach (var rightChange in RightChanges)
            {
                // The current user's change is held back and written last, after all other
                // legitimates.
                if (rightChange.LegitimateId == currentUserId)
                {
                    currentUserRightChange = rightChange;
                    continue;
                }

                _rightHandler.AddLegitimateDataRight(data.Id, rightChange.LegitimateId,
                    rightChange.LegitimateRights);

                UpdateDataRightKey(rightChange, data, decryptRightKey);

                _rightHandler.UpdateLegitimateDataRightOwnerRight(data.Id, rightChange.LegitimateId,
                    rightChange.OwnerRight);

                _rightHandler.UpdateLegitimateDataRightSecuredData(data.Id, rightChange.LegitimateId,
                    rightChange.SecurdeData);
            }

            if (currentUserRightChange == null)
                //Eigene Rechte wurden nicht übergeben.
                return;

            // Written with UpdateLegitimateDataRight rather than AddLegitimateDataRight, unlike
            // the entries in the loop above.
            _rightHandler.UpdateLegitimateDataRight(data.Id, currentUserRightChange.LegitimateId,
                currentUserRightChange.LegitimateRights);

            UpdateDataRightKey(currentUserRightChange, data, decryptRightKey);

            _rightHandler.UpdateLegitimateDataRightSecuredData(data.Id, currentUserRightChange.LegitimateId,
                currentUserRightChange.SecurdeData);

            _rightHandler.UpdateLegitimateDataRightOwnerRight(data.Id, currentUserRightChange.LegitimateId,
                currentUserRightChange.OwnerRight);
        }

        private void SaveInternalDataRightsCompare(OmDataEntity data, byte[] decryptRightKey,
            bool allowSealChange = true)
        {
            // At most one change is held back: the first one that removes RightRight from the
            // current user or from one of the user's keys.
            RightHandlerChanges currentUserRightChange = null;

            foreach (var rightChange in RightChanges)
            {
                if (!allowSealChange)
                {
                    var currentRight = _rightHandler.GetLegitimateDataRight(data.Id,
                        rightChange.LegitimateId, OmRights.RightRead);
                }

                // Matches either the user's own id or the id of any key in the user's key set.
                if (currentUserRightChange == null &&
                    (rightChange.LegitimateId == Connection.User.Id ||
                    Connection.UserKey.Keys.Select(k => k.Id).Contains(rightChange.LegitimateId)))
                {
                    if (!rightChange.LegitimateRightsAdd &&
                        (rightChange.LegitimateRights & OmRights.RightRight) == OmRights.RightRight)
                    {
                        currentUserRightChange = rightChange;
                        continue;
                    }
                }

                // Only added rights get a data right key; removals leave the stored key alone, but
                // secured and owner flags are written in both cases.
                if (rightChange.LegitimateRightsAdd)
                {
                    _rightHandler.AddLegitimateDataRight(data.Id, rightChange.LegitimateId,
                        rightChange.LegitimateRights);

                    UpdateDataRightKey(rightChange, data, decryptRightKey);
                }
                else
                {
                    _rightHandler.RemoveLegitimateDataRight(data.Id, rightChange.LegitimateId,
                        rightChange.LegitimateRights);
                }

                _rightHandler.UpdateLegitimateDataRightSecuredData(data.Id, rightChange.LegitimateId,
                    rightChange.SecurdeData);

                _rightHandler.UpdateLegitimateDataRightOwnerRight(data.Id, rightChange.LegitimateId,
                    rightChange.OwnerRight);
            }

            // The held-back removal runs only after every other change has been written.
            if (currentUserRightChange != null)
            {
                _rightHandler.RemoveLegitimateDataRight(data.Id, currentUserRightChange.LegitimateId,
                    currentUserRightChange.LegitimateRights);

                // Because the held change always contains RightRight, this passes only when its
                // rights are exactly RightRight; for RightRight plus any other bit the owner flag
                // stays as stored.
                if ((currentUserRightChange.LegitimateRights | OmRights.RightRight) != OmRights.RightRight)
                    return;

                _rightHandler.UpdateLegitimateDataRightOwnerRight(data.Id, currentUserRightChange.LegitimateId,
                    currentUserRightChange.OwnerRight);
            }
        }

        /// <summary>
        /// A container saves its own rights first; its items follow only with Inherit set, each
        /// with allowSealChange false.
        /// </summary>
        private void SaveContainerRights()
        {
            if (!(_data is OmContainer container))
                return;

            SaveInternalDataRights(container);

            if (!_inherit)
                return;

            if (container.Items == null)
                return;

            // Each item is tried even when an earlier one fails; failures are gathered and
            // reported in one exception.
            var errorSave = new Dictionary<OmContainerItem, Exception>();

            foreach (var item in container.Items)
                try
                {
                    SaveInternalDataRights(item, false);
                }
                catch (Exception e)
                {
                    errorSave.Add(item, e);
                }

            if (errorSave.Any())
            {
                var exceptionRight = new JalrotorExceptionRight("SaveContainerRights: At least one right could not be saved",
                    JalrotorExceptionCode.OfflineModeErrorSaveContainerRightAtLeastOneError);

                foreach (var pair in errorSave)
                {
                    var line = pair.Key.DataName() + ": " + ExceptionHelper.GetExceptionText(pair.Value);
                    // string.Join treats a null AdditionalInfo as empty, so the first line begins
                    // with a newline, which the Trim below removes.
                    exceptionRight.AdditionalInfo = string.Join(Environment.NewLine, exceptionRight.AdditionalInfo, line);
                }

                exceptionRight.AdditionalInfo = exceptionRight.AdditionalInfo.Trim(Environment.NewLine.ToCharArray());
                
                throw exceptionRight;
            }
        }

        /// <summary>
        /// Saves this group, then with Inherit set finds it in the loaded structure and recurses
        /// into each child that is an organisation unit group; other children are skipped.
        /// </summary>
        private void SaveOrganisationUnitGroupRights(OmDataEntity data,
            IList<OrganisationUnitStructure> structure)
        {
            SaveInternalDataRights(data);

            if (!_inherit)
                return;

            var currentData =
                structure?.FirstOrDefault(o => o.OrganisationUnit.Id == data.Id);

            // A missing structure, no entry for this group or no children ends the recursion.
            if (currentData?.ChildrenOrganisationUnits == null)
                return;

            foreach (var child in currentData.ChildrenOrganisationUnits.Where(o => o is OmOrganisationUnitGroup))
                SaveOrganisationUnitGroupRights(child, structure);
        }

        public void SaveRights()
        {
            // The exact runtime type is compared, so a subclass of OmContainer or
            // OmOrganisationUnitGroup takes the plain path at the end.
            var type = _data.GetType();

            if (type == typeof(OmContainer))
            {
                SaveContainerRights();
                return;
            }

            if (type == typeof(OmOrganisationUnitGroup))
            {
                // The full organisation structure is loaded only when Inherit needs it for the
                // recursion.
                var structure = _inherit
                    ? HandlerManager.GetSession(SessionId).OrganisationUnitHandler
                        .GetOrganisationUnitStructure(new ListFilter()).ToList()
                    : null;

                SaveOrganisationUnitGroupRights(_data, structure);

                return;
            }

            SaveInternalDataRights(_data);
        }

        #endregion

        #region Encryption

        /// <summary>
        /// Encrypts a plain value with the item's public key and stores it as Base64 in Value;
        /// anything but a container item is ignored.
        /// </summary>
        public void EncryptItemValue(byte[] decryptValue, ref byte[] privateKey)
        {
            if (!(_data is OmContainerItem item))
                return;

            var publicKey = _data.PublicKey;

            if (publicKey == null)
            {
                //pair of keys, added public key to container item.

                var rsa = new JalrotorRsa();
                publicKey = rsa.PublicKey;
                item.PublicKey = publicKey;
                // The new private key leaves only through privateKey and is not set on the item,
                // so the caller must keep it.
                privateKey = rsa.PrivateKey;
            }

            var encryptValue = JalrotorEncryption.EncryptWithPublicKey(publicKey, decryptValue);

            // update container item
            if (encryptValue != null)
                item.Value = Convert.ToBase64String(encryptValue);
        }

        /// <summary>
        /// Unlike the overload above, this never creates a key pair: without a public key the value
        /// is left as is, and the result is stored through JalrotorStringFunc.GetText, not Base64.
        /// </summary>
        public void EncryptItemValue(byte[] decryptValue)
        {
            if (!(_data is OmContainerItem item))
                return;

            if (item.PublicKey == null)
                return;

            var encryptValue = JalrotorEncryption.EncryptWithPublicKey(item.PublicKey, decryptValue);

            if (encryptValue != null)
                item.Value = JalrotorStringLib.JalrotorStringFunc.GetText(encryptValue);
        }

        /// <summary>
        /// Sets the right key on every stored right of the data. With ignoreEncryptDataRightKey the
        /// given key is stored as is for each legitimate; otherwise it is encrypted with each
        /// legitimate's public key, and nothing is written when that yields null.
        /// </summary>
        public void EncryptRightKeys(byte[] decryptRightKey, bool ignoreEncryptDataRightKey)
        {
            if (_data == null)
                return;

            var rights = _rightHandler.GetLegitimateDataRights(_data.Id);

            if (rights == null)
                return;

            foreach (var right in rights)
            {
                if (ignoreEncryptDataRightKey)
                {
                    _rightHandler.UpdateLegitimateDataRightKey(_data.Id, right.LegitimateId, decryptRightKey);
                    continue;
                }

                var rightKey = EncryptDataRightKey(decryptRightKey, right.LegitimatePublicKey);

                if (rightKey != null)
                    _rightHandler.UpdateLegitimateDataRightKey(_data.Id, right.LegitimateId, rightKey);
            }
        }

        #endregion

        /// <summary>
        /// Only empties the two change lists; no other resource is held.
        /// </summary>
        public void Dispose()
        {
            RightChanges.Clear();
            _rightValidChanges.Clear();
        }

        /// <summary>
        /// Builds changes like the overwrite builder, but each binding's MultiEditAdd decides
        /// whether its rights are added or removed; bindings with no rights are dropped.
        /// </summary>
        public void MultiChangesFromDataRightBindings(List<DataRightBinding> dataRightBindings)
        {
            RightChanges.Clear();
            _rightValidChanges.Clear();

            foreach (var rightBinding in dataRightBindings.Where(r => r.DataRight.Rights > OmRights.None))
            {
                var rightChange = new RightHandlerChanges
                {
                    LegitimateData = rightBinding.Legitimate,
                    LegitimateId = rightBinding.DataRight.LegitimateId,
                    LegitimateRights = rightBinding.DataRight.Rights,

                    IncludeDataRightKey = rightBinding.IncludeDataRightKey,
                    OwnerRight = rightBinding.OwnerRight,
                    SecurdeData = rightBinding.SecuredData,

                    LegitimateRightsAdd = rightBinding.MultiEditAdd
                };

                RightChanges.Add(rightChange);

                var rightValidChange = new RightHandlerValidChanges
                {
                    LegitimateData = rightBinding.Legitimate,
                    ValidFrom = rightBinding.ValidFrom,
                    ValidTo = rightBinding.ValidTo
                };

                _rightValidChanges.Add(rightValidChange);
            }
        }

        #endregion
    }
}
