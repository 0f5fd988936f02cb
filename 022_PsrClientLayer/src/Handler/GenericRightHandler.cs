/*
 * Turns edited data-right bindings into a list of pending right changes for one data object, then
 * writes them to the server through the session's right handler. A caller first fills the change
 * list with ChangesFromDataRight, ChangesFromDataRightBindings or
 * MultiChangesFromDataRightBindings, with the build mode picked by the Overwrite flag. It then
 * calls SaveRights, which dispatches on the exact runtime type of the data. When Inherit is set,
 * containers carry their items along and organisation unit groups their subgroups, all replayed
 * from the same change list. Saving first obtains the decrypted right key, possibly through a seal
 * release, so that each legitimate's copy can be re-encrypted with its public key. The change
 * lists and the saved-id list are instance state shared across these calls and emptied by Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuaveVia.PsrService;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PsrClientLayer.Singletons;
using PsrServiceClientLayer.Service;
using JalrotorExceptionLib;
using TorsaRo;
using TorsaRo.RSA;
using JalrotorStringLib;
using AlleLio;

namespace PsrClientLayer.Handler
{
    /// <summary>
    /// Disposing only empties the lists; the data, right handler and seal handler looked up at
    /// construction stay referenced.
    /// </summary>
    internal class GenericRightHandler : HandlerBase, IDisposable
    {
        /// <summary>
        /// The object whose rights are read from and written to the server; it is fixed at
        /// construction.
        /// </summary>
        private readonly JalrotorData _data;
        private readonly RightHandler _rightHandler;
        private readonly SealHandler _sealHandler;
        private bool _inherit;
        private bool _overwrite;
        /// <summary>
        /// Ids of organisation unit groups whose rights were saved. The recursive group save uses
        /// it to skip a group reached a second time, and GetSavedDataIds hands out this same list
        /// instance.
        /// </summary>
        private List<Guid> _savedRightsDataIds;

        /// <summary>
        /// Sets the flags after the chained constructor has looked up the connection and the
        /// session handlers; overwrite defaults to false.
        /// </summary>
        public GenericRightHandler(SessionId sessionId, JalrotorData data, bool inherit, bool overwrite = false)
                : this(sessionId, HandlerManager.GetConnection(sessionId), data)
        {
            _inherit = inherit;
            _overwrite = overwrite;
        }

        /// <summary>
        /// Leaves both _inherit and _overwrite at false.
        /// </summary>
        public GenericRightHandler(SessionId sessionId, JalrotorData data)
                : this(sessionId, HandlerManager.GetConnection(sessionId), data)
        {
        }

        /// <summary>
        /// Pending right changes. It is not readonly because SetOrderForRightChanges replaces it
        /// with a reordered copy and the RightChanges setter can assign it from outside.
        /// </summary>
        private List<RightHandlerChanges> _rightChanges = new List<RightHandlerChanges>();
        /// <summary>
        /// Pending validity-window changes, one per legitimate whose ValidFrom or ValidTo is
        /// written after the rights.
        /// </summary>
        private readonly List<RightHandlerValidChanges> _rightValidChanges = new List<RightHandlerValidChanges>();

        /// <summary>
        /// constructor, which sets all required local objects
        /// </summary>
        /// <param name="sessionId">session</param>
        /// <param name="connection">connection</param>
        /// <param name="data">data</param>
        public GenericRightHandler(SessionId sessionId, Connection connection, JalrotorData data): base(sessionId, connection)
        {
            _data = data;
            // Both handlers are read once from the session for sessionId and kept for the
            // handler's lifetime.
            _rightHandler = HandlerManager.GetSession(sessionId).RightHandler;
            _sealHandler = HandlerManager.GetSession(sessionId).SealHandler;
            _savedRightsDataIds = new List<Guid>();
        }

        /// <summary>
        /// Returns the live list, so a caller holding it sees later additions and the clearing done
        /// by Dispose.
        /// </summary>
        public List<Guid> GetSavedDataIds()
        {
            return _savedRightsDataIds;
        }

        /// <summary>
        /// return true, if right key of data can be changed
        /// </summary>
        /// <param name="data">data</param>
        /// <returns>true/false</returns>
        private bool DataCanEditRightKey(JalrotorData data)
        {
            // Only organisation unit users and roles, including types derived from them, have the
            // included-key flag honoured by UpdateDataRightKey; for other data the key is written
            // whenever a public key is present.
            return (data is JalrotorOrganisationUnitUser) || (data is JalrotorRole);
        }

        /// <summary>
        /// create merge data from data right bindings and replace all existing data
        /// </summary>
        /// <param name="dataRightBindings">data right bindings</param>
        private void ChangesFromDataRightBindingsOverwrite(IEnumerable<DataRightBinding> dataRightBindings)
        {
            // Both lists are emptied first, so a second call replaces the changes rather than
            // appending to them.
            _rightChanges.Clear();
            _rightValidChanges.Clear();

            // Bindings with no rights are dropped, so in overwrite mode a legitimate left at zero
            // ends up with no right once RemoveAllRights has run. RightPropertyUpdates is not set
            // here because the overwrite save writes every property regardless of flags.
            foreach (var b in dataRightBindings.Where(r => r.DataRight.Rights > 0))
            {
                // LegitimateRightsAdd is true for every entry because the overwrite save adds each
                // right after removing all existing ones.
                var c = new RightHandlerChanges()
                {
                    LegitimateData = b.Legitimate,
                    LegitimateId = b.DataRight.LegitimateId,
                    LegitimateRights = b.DataRight.Rights,
                    IncludeDataRightKey = b.IncludeDataRightKey,
                    OwnerRight = b.OwnerRight,
                    SecurdeData = b.SecuredData,
                    Seal = b.DataRight.Seal,
                    LegitimateRightsAdd = true
                };

                _rightChanges.Add(c);

                // Every kept binding also gets a validity entry, even with unchanged dates,
                // because this mode does not read the server state to compare against.
                var d = new RightHandlerValidChanges()
                {
                    LegitimateId = b.LegitimateId,
                    LegitimateData = b.Legitimate,
                    ValidFrom = b.ValidFrom,
                    ValidTo = b.ValidTo
                };
                _rightValidChanges.Add(d);
            }
        }

        /// <summary>
        /// set right property updates 
        /// </summary>
        private void SetRightPropertyUpdates(RightHandlerChanges updatedChanges, JalrotorDataRight notUpdatedDataRight)
        {
            // Builds the flag set by comparing each property of the server right with the change.
            // Example: server OwnerRight false, Rights 5, no seal, and change OwnerRight true,
            // Rights 5, no seal gives just OwnerRightChanged. The result replaces whatever flags
            // the change carried.
            var rightPropertyUpdates = RightPropertyUpdates.NoChanges;
            if (notUpdatedDataRight.OwnerRight != updatedChanges.OwnerRight)
            {
                rightPropertyUpdates |= RightPropertyUpdates.OwnerRightChanged;
            }
            if (notUpdatedDataRight.Rights != updatedChanges.LegitimateRights)
            {
                rightPropertyUpdates |= RightPropertyUpdates.LegitimateRightsChanged;
            }

            if (notUpdatedDataRight.SecuredData != updatedChanges.SecurdeData)
            {
                rightPropertyUpdates |= RightPropertyUpdates.SecuredDataChanged;
            }

            // The seal is compared by id, so a null seal on the change equals a server right with
            // no SealId.
            if (notUpdatedDataRight.SealId != updatedChanges.Seal?.Id)
            {
                rightPropertyUpdates |= RightPropertyUpdates.SealIdChanged;
            }

            updatedChanges.RightPropertyUpdates = rightPropertyUpdates;
        }

        /// <summary>
        /// create merge data from data right bindings and compare it with data from server
        /// </summary>
        /// <param name="dataRightBindings">data right bindings</param>
        private void ChangesFromDataRightBindingsCompare(List<DataRightBinding> dataRightBindings)
        {
            _rightChanges.Clear();
            _rightValidChanges.Clear();

            // Server rights are read over the full DateTime range with temporal rights included,
            // so rights valid only in the past or future still count as existing and are diffed
            // rather than added again. Whether a right key is present is captured once per server
            // right for the later comparison.
            var rightsOnServer = _rightHandler.GetLegitimateDataRightsWithTemporalRights(_data.Id, DateTime.MinValue, DateTime.MaxValue).Select(r => new { right = r, includeDataRightKey = (r.RightKey != null) }).ToList();

            foreach (var rightBinding in dataRightBindings)
            {
                // Matched by legitimate id; the first server right wins if several share one.
                var rightServer = rightsOnServer.FirstOrDefault(r => r.right.LegitimateId == rightBinding.DataRight.LegitimateId);
                // A legitimate unknown to the server is added in full with every property flagged.
                // One at zero rights is ignored because there is nothing to add.
                if (rightServer == null)
                {
                    if (rightBinding.DataRight.Rights > 0)
                    {
                        var c = new RightHandlerChanges
                        {
                            LegitimateData = rightBinding.Legitimate,
                            LegitimateId = rightBinding.DataRight.LegitimateId,
                            LegitimateRights = rightBinding.DataRight.Rights,
                            IncludeDataRightKey = rightBinding.IncludeDataRightKey,
                            Seal = rightBinding.DataRight.Seal,
                            OwnerRight = rightBinding.OwnerRight,
                            SecurdeData = rightBinding.SecuredData,
                            LegitimateRightsAdd = true,
                            RightPropertyUpdates = RightPropertyUpdates.UpdateAll
                        };
                        _rightChanges.Add(c);
                        var d = new RightHandlerValidChanges
                        {
                            LegitimateId = rightBinding.LegitimateId,
                            LegitimateData = rightBinding.Legitimate,
                            ValidFrom = rightBinding.ValidFrom,
                            ValidTo = rightBinding.ValidTo
                        };
                        _rightValidChanges.Add(d);
                    }
                }
                else
                {
                    // The two masks split the difference into bits to grant and bits to revoke.
                    // Example: binding Rights 0b0110 and server 0b0011 give notExistRightsServer
                    // 0b0100, which is added, and addRightsServer 0b0001, which is removed. Equal
                    // masks yield neither entry.
                    var notExistRightsServer = rightBinding.DataRight.Rights & ~rightServer.right.Rights;
                    var addRightsServer = rightServer.right.Rights & ~rightBinding.DataRight.Rights;

                    if (notExistRightsServer > 0)
                    {
                        var c = new RightHandlerChanges
                        {
                            LegitimateData = rightBinding.Legitimate,
                            LegitimateId = rightBinding.DataRight.LegitimateId,
                            LegitimateRights = notExistRightsServer,
                            IncludeDataRightKey = rightBinding.IncludeDataRightKey,
                            Seal = rightBinding.DataRight.Seal,
                            OwnerRight = rightBinding.OwnerRight,
                            SecurdeData = rightBinding.SecuredData,
                            LegitimateRightsAdd = true,
                            RightPropertyUpdates = RightPropertyUpdates.LegitimateRightsChanged
                        };
                        _rightChanges.Add(c);
                    }
                    if (addRightsServer > 0)
                    {
                        var c = new RightHandlerChanges
                        {
                            LegitimateData = rightBinding.Legitimate,
                            LegitimateId = rightBinding.DataRight.LegitimateId,
                            LegitimateRights = addRightsServer,
                            IncludeDataRightKey = rightBinding.IncludeDataRightKey,
                            Seal = rightBinding.DataRight.Seal,
                            OwnerRight = rightBinding.OwnerRight,
                            SecurdeData = rightBinding.SecuredData,
                            LegitimateRightsAdd = false,
                            RightPropertyUpdates = RightPropertyUpdates.LegitimateRightsChanged
                        };
                        _rightChanges.Add(c);
                    }

                    // Non-rights properties get their own entry carrying the server's current
                    // Rights, so SetRightPropertyUpdates never flags LegitimateRightsChanged for
                    // it and no add or remove is sent. When only IncludeDataRightKey differs, the
                    // flags stay NoChanges, which still lets the compare save call
                    // UpdateDataRightKey for this entry.
                    if (rightBinding.IncludeDataRightKey != rightServer.includeDataRightKey
                        || rightBinding.OwnerRight != rightServer.right.OwnerRight
                        || rightBinding.SecuredData != rightServer.right.SecuredData
                        || rightBinding.DataRight.SealId != rightServer.right.SealId)
                    {
                        var c = new RightHandlerChanges
                        {
                            LegitimateData = rightBinding.Legitimate,
                            LegitimateId = rightBinding.DataRight.LegitimateId,
                            LegitimateRights = rightServer.right.Rights,
                            IncludeDataRightKey = rightBinding.IncludeDataRightKey,
                            Seal = rightBinding.DataRight.Seal,
                            OwnerRight = rightBinding.OwnerRight,
                            SecurdeData = rightBinding.SecuredData,
                            LegitimateRightsAdd = true
                        };
                        SetRightPropertyUpdates(c, rightServer.right);
                        _rightChanges.Add(c);
                    }

                    // Validity is queued only when a date differs from the server right, so an
                    // unchanged window produces no update call.
                    if (rightBinding.ValidFrom != rightServer.right.ValidFrom || rightBinding.ValidTo != rightServer.right.ValidTo)
                    {
                        var d = new RightHandlerValidChanges
                        {
                            LegitimateId = rightBinding.LegitimateId,
                            LegitimateData = rightBinding.Legitimate,
                            ValidFrom = rightBinding.ValidFrom,
                            ValidTo = rightBinding.ValidTo
                        };
                        _rightValidChanges.Add(d);
                    }
                }
            }

            // Server rights with no binding for their legitimate are revoked in full, using every
            // bit the server holds.
            foreach (var rightServer in rightsOnServer)
            {
                var legitimateId = (rightServer?.right?.LegitimateId) ?? new Guid();
                var rights = (rightServer?.right?.Rights) ?? 0;
                if (dataRightBindings.FirstOrDefault(rb => rb?.DataRight != null && rb.DataRight.LegitimateId == legitimateId) == null)
                {
                    // A server right already at zero needs no removal entry.
                    if (rightServer?.right?.Rights <= 0) continue;
                    var c = new RightHandlerChanges()
                    {
                        LegitimateData = rightServer?.right?.Legitimate,
                        LegitimateId = legitimateId,
                        LegitimateRights = rights,
                        LegitimateRightsAdd = false,
                        RightPropertyUpdates = RightPropertyUpdates.LegitimateRightsChanged
                    };
                    _rightChanges.Add(c);
                }
            }
        }

        private void SetOrderForRightChanges()
        {
            // Changes that include a data right key come first, and within each group grants come
            // before revocations, because OrderByDescending sorts true before false. Example:
            // [remove/no key, add/no key, add/key] becomes [add/key, add/no key, remove/no key].
            // LINQ ordering is stable, so equal entries keep their relative order. A new list is
            // assigned, so a list obtained earlier through RightChanges does not reflect this
            // order.
            _rightChanges = _rightChanges.OrderByDescending(x => x.IncludeDataRightKey).ThenByDescending(x => x.LegitimateRightsAdd).ToList();
        }

        /// <summary>
        /// encrypt right key, when public key is given, otherwise no encryption
        /// </summary>
        /// <param name="decryptRightKey">right key decrypted</param>
        /// <param name="legitimateKey">such encryption is applied</param>
        /// <returns>encrypted right key</returns>
        public byte[] EncryptDataRightKey(byte[] decryptRightKey, byte[] legitimateKey)
        {
            // A null key returns null without encrypting; legitimateKey is the public key of the
            // legitimate receiving the copy.
            return decryptRightKey != null ? JalrotorEncryption.EncryptWithPublicKey(legitimateKey, decryptRightKey) : null;
        }

        private void UpdateDataRightKey(RightHandlerChanges rc, JalrotorData data, byte[] decryptRightKey)
        {
            // The user's own right entry on its own data is left untouched.
            var user = data as JalrotorOrganisationUnitUser;
            if (user != null && user.Id == rc.LegitimateId)
            {
                //ignore right key
                return;
            }
            // For users and roles the key is written only when it could be decrypted.
            // IncludeDataRightKey chooses between writing an encrypted copy and clearing the
            // stored key with null.
            if (rc.PublicKey != null && DataCanEditRightKey(data) && decryptRightKey != null)
            {
                    //update right key
                    _rightHandler.UpdateLegitimateDataRightKey(data.Id, rc.LegitimateId, rc.IncludeDataRightKey ? EncryptDataRightKey(decryptRightKey, rc.PublicKey) : null);
            }

            // For any other data the key is written whenever the change has a public key. This
            // stores null when decryptRightKey is null, because EncryptDataRightKey returns null
            // then.
            if (rc.PublicKey != null && !DataCanEditRightKey(data))
            {
                    //update right key
                    _rightHandler.UpdateLegitimateDataRightKey(data.Id, rc.LegitimateId, EncryptDataRightKey(decryptRightKey, rc.PublicKey));
            }
        }


        /// <summary>
        /// save all data rights for the given data to the server
        /// </summary>
        /// <param name="data">data</param>
        /// <param name="allowSealChange">if true, change internal seal of data right, otherwise do not change</param>
        /// <param name="handle">optional handle for progress handle</param>
        /// <exception cref="JalrotorExceptionRight">थMtoExceptionRight</exception>
        /// <exception cref="JalrotorException">थMtoException</exception>
        /// <exception cref="JalrotorSealReleaseExpiredException">thrown when the seal release is expried</exception>
        private void SaveInternalDataRights(JalrotorData data, bool allowSealChange = true, IProgressHandle handle = null)
        {
            // The right-key variant of the lookup below is used only for an encrypted container
            // item whose container is a password container; every other case falls back to the
            // plain current-session right.
            var item = data as JalrotorContainerItem;
            if (item != null && item.IsEncrypted())
            {
                var container = HandlerManager.GetSession(this.SessionId)?.ContainerHandler.GetContainer(item.ContainerId, null);
                if (container == null || container.ContainerType != JalrotorContainerType.ContainerPassword)
                {
                    item = null;
                }
            }
            else
            {
                item = null;
            }

            // Looks up the current session's right with RightRight on the data. Without it the
            // save may not proceed, except in the case checked below.
            var dataRight = item != null ? _rightHandler.GetCurrentSessionDataRightWithRightKey(data.Id, Rights.RightRight) : _rightHandler.GetCurrentSessionDataRight(data.Id, Rights.RightRight);

            if (dataRight == null)
            {
                // A missing RightRight stops an overwrite outright. In compare mode it is
                // tolerated only when every pending change is for the current user, carries
                // exactly OwnerRightChanged and sets OwnerRight to false. An empty change list
                // also passes, because All is true on an empty sequence.
                if (_overwrite)
                {
                    throw new JalrotorExceptionRight("SaveInternalDataRights: Insufficient right", JalrotorExceptionCode.InsufficientRight);
                }
                else if (_rightChanges.All(x => x.LegitimateId == CurrentSession.User.Id && x.RightPropertyUpdates == RightPropertyUpdates.OwnerRightChanged && x.OwnerRight == false) == false)
                {
                    throw new JalrotorExceptionRight("SaveInternalDataRights: Insufficient right", JalrotorExceptionCode.InsufficientRight);
                }
            }

            // Decrypts the data's right key with the current user's keys; the steps below try
            // other sources when this yields null.
            byte[] decryptRightKey = Connection.CurrentUserKey.DecryptDataRight(dataRight);

            if (dataRight != null)
            {
                // A sealed right whose key could not be decrypted needs a seal release. The seal
                // is broken, and an expired release raises JalrotorSealReleaseExpiredException
                // with the seal id and multi-break flag. A held release decrypts the key through
                // the seal key release. A key that is still null aborts the save.
                if (dataRight.SealId.HasValue && decryptRightKey == null)
                {
                    var session = HandlerManager.GetSession(this.SessionId);
                    if (session != null)
                    {
                        var seal = _sealHandler.BreakSeal(dataRight.SealId.Value);
                        if (seal.GetSealOpenType(this.SessionId, data.Id, session.CurrentUserId, true) == SealOpenType.SealBrokenExpired)
                        {
                            throw new JalrotorSealReleaseExpiredException("The seal release is expired!")
                            {
                                SealId = seal.Id,
                                IsMultiBreakAllowed = seal.AllowMultiBreak,
                            };
                        }
                        if (seal != null && _sealHandler.HasRelease(seal, session.CurrentUserId))
                        {
                            decryptRightKey = session.CurrentUserKey?.DecryptDataRightWithSealKeyRelease(new List<JalrotorDataRight>() { dataRight }, seal, CurrentSession.User.Id);
                        }
                    }
                    if (decryptRightKey == null)
                    {
                        throw new JalrotorException("CurrendOrganisationUnitCanEditSeal: Currend Organisation Unit cant edit.", JalrotorExceptionCode.CurrendOrganisationUnitCanEditSeal);
                    }
                }
            }

            // Applies only when the data being edited is the current user's own object and no key
            // was found. If the user has no matching key entry, decryptRightKey stays null.
            if (decryptRightKey == null && data.Id == CurrentSession.User.Id)
            {
                //when owner changes rights, use private key for user
                JalrotorRsa currentUserKey = Connection.CurrentUserKey.Keys.FirstOrDefault(k => k.Id == CurrentSession.User.Id)?.Rsa;
                if (currentUserKey != null)
                {
                        decryptRightKey = currentUserKey.PrivateKey;
                }
            }

            // The overwrite save ignores RightPropertyUpdates and writes every property, while the
            // compare save acts only on those flags, which ChangesFromDataRightBindingsOverwrite
            // leaves unset.
            if (_overwrite)
            {
                SaveInternalDataRightsOverwrite(data, decryptRightKey, handle);
            }
            else
            {
                SaveInternalDataRightsCompare(data, decryptRightKey, allowSealChange, handle);
            }
            // Validity dates are written after the rights. A legitimate whose first matching
            // change sets the owner right is skipped, while one with no matching change still gets
            // its dates written.
            foreach (var rcv in _rightValidChanges)
            {
                var rc = _rightChanges.FirstOrDefault(c => c.LegitimateId == rcv.LegitimateId);
                if (rc is null || !rc.OwnerRight)
                {
                    _rightHandler.UpdateLegitimateDataRightValidDate(data.Id, rcv.LegitimateId, rcv.ValidFrom, rcv.ValidTo);
                }
            }
        }

        /// <summary>
        /// save all data rights for the given data to the server with overwrite
        /// </summary>
        /// <param name="data">data</param>
        /// <param name="decryptRightKey">decrypted right key</param>
        /// <param name="handle">optional handle for progress handle</param>
        /// <exception cref="JalrotorExceptionRight">थMtoExceptionRight</exception>
        private void SaveInternalDataRightsOverwrite(JalrotorData data, byte[] decryptRightKey, IProgressHandle handle)
        {
            // Changes granting RightRight and legitimates with a validity window are gathered to
            // check that the rebuild leaves a permanent rights holder.
            var changeRights = _rightChanges.Where(x => ((x.LegitimateRights & Rights.RightRight) == Rights.RightRight));
            var rightValidChangesWithValidFromOrValidTo = _rightValidChanges.Where(x => x.ValidFrom.HasValue || x.ValidTo.HasValue);
            // Throws unless some change grants RightRight to a legitimate without ValidFrom or
            // ValidTo. It also throws when no change grants RightRight at all, because Any on an
            // empty sequence is false. Example: a single RightRight grant with ValidTo set is
            // rejected.
            if (!changeRights.Any(x => !rightValidChangesWithValidFromOrValidTo.Select(y => y.LegitimateId).Contains(x.LegitimateId)))
            {
                throw new JalrotorExceptionRight("VerifyObjectLastRight: Last Object Right can not be deleted", JalrotorExceptionCode.LastObjectRightCanNotBeDeleted);
            }

            //remove all rights for the given data
            var lastLegitimateId = _rightHandler.RemoveAllRights(data.Id, false);

            //remove around session and update it later
            RightHandlerChanges lastRight = null;

            // Every change except the one for the legitimate returned by RemoveAllRights is added
            // with its key, seal, secured-data flag and owner right. That one is set aside and
            // applied after the loop.
            ProgressHandle.Foreach(handle, _rightChanges, (rc, loopHandle) =>
            {
                if (rc.LegitimateId == lastLegitimateId)
                {
                    lastRight = rc;
                }
                else
                {
                        //add data rights to the server for the given data and also right keys
                        _rightHandler.AddLegitimateDataRight(data.Id, rc.LegitimateId, rc.LegitimateRights);
                        UpdateDataRightKey(rc, data, decryptRightKey);
                        _rightHandler.UpdateLegitimateSealId(data.Id, rc.LegitimateId, rc.Seal?.Id);
                        _rightHandler.UpdateLegitimateDataRightSecuredData(data.Id, rc.LegitimateId, rc.SecurdeData);
                        _rightHandler.UpdateLegitimateDataRightOwnerRight(data.Id, rc.LegitimateId, rc.OwnerRight);
                }
            }, new ProgressLoopBehaviour<RightHandlerChanges>() { HandleLoopException = false, CanCancelOnLoopStart = false });



            // When the retained legitimate has no change, its RightRead is removed. Otherwise its
            // right is written with UpdateLegitimateDataRight instead of an add, followed by the
            // same key, seal, secured-data and owner updates as the others.
            if (lastRight == null)
            {
                //remove rights for 'last right'
                _rightHandler.RemoveLegitimateDataRight(data.Id, lastLegitimateId ?? new Guid(), Rights.RightRead);
            }
            else
            {
                //add data right for save last
                _rightHandler.UpdateLegitimateDataRight(data.Id, lastRight.LegitimateId, lastRight.LegitimateRights);
                UpdateDataRightKey(lastRight, data, decryptRightKey);
                _rightHandler.UpdateLegitimateSealId(data.Id, lastRight.LegitimateId, lastRight.Seal?.Id);
                _rightHandler.UpdateLegitimateDataRightSecuredData(data.Id, lastRight.LegitimateId, lastRight.SecurdeData);
                _rightHandler.UpdateLegitimateDataRightOwnerRight(data.Id, lastRight.LegitimateId, lastRight.OwnerRight);
            }
        }



        /// <summary>
        /// save all data rights for the given data to the server, compare before
        /// </summary>
        /// <param name="data">data</param>
        /// <param name="decryptRightKey">decrypted right key</param>
        /// <param name="allowSealChange">if true, change internal seal of data right, otherwise do not change</param>
        /// <param name="handle">optional handle for progress handle</param>
        private void SaveInternalDataRightsCompare(JalrotorData data, byte[] decryptRightKey, bool allowSealChange = true, IProgressHandle handle = null)
        {
            // Holds the first change that would strip RightRight from the current user or from a
            // legitimate whose key the user holds; it is deferred until all other changes are
            // sent.
            RightHandlerChanges currentSessionRemoveRightRight = null;

            ProgressHandle.Foreach(handle, _rightChanges, (rc, loopHandle) =>
                {
                    // With seal changes disallowed, the change's seal is replaced by the one
                    // currently on the server right, so a SealIdChanged flag rewrites the existing
                    // seal instead of the edited one.
                    if (!allowSealChange)
                    {
                            var dataRight = _rightHandler.GetLegitimateDataRight(data.Id, rc.LegitimateId, Rights.RightRead);
                            if (dataRight != null && dataRight.SealId != null)
                            {
                                rc.Seal = _sealHandler.GetSeal(dataRight.SealId ?? new Guid());
                            }
                    }

                    //remove around session and update it later
                    if (currentSessionRemoveRightRight == null)
                    {
                        // Only the first qualifying revocation is deferred; any later ones run
                        // inside the loop.
                        if (rc.LegitimateId == CurrentSession.User.Id || Connection.CurrentUserKey.Keys.Select(k => k.Id).Contains(rc.LegitimateId))
                        {
                            if (rc.LegitimateRightsAdd == false)
                            {
                                if ((rc.LegitimateRights & Rights.RightRight) == Rights.RightRight)
                                {
                                    currentSessionRemoveRightRight = rc;
                                    return;
                                }
                            }
                        }
                    }


                    // Rights are sent only when this flag is set. LegitimateRightsAdd decides
                    // between AddLegitimateDataRight and RemoveLegitimateDataRight, using the
                    // change's bit mask.
                    if ((rc.RightPropertyUpdates & RightPropertyUpdates.LegitimateRightsChanged) == RightPropertyUpdates.LegitimateRightsChanged)
                    {
                        if (rc.LegitimateRightsAdd)
                        {
                                //add data rights to the server for the given data and also right keys
                                _rightHandler.AddLegitimateDataRight(data.Id, rc.LegitimateId, rc.LegitimateRights);
                        }
                        else
                        {
                                //remove data rights to the server for the given data
                                _rightHandler.RemoveLegitimateDataRight(data.Id, rc.LegitimateId, rc.LegitimateRights);
                        }
                    }
                    // Update the OwnerRights only after all rights for the legitimate Id are updated because removing the right for the user amongst othes removes the owner right as well.
                    if (rc.RightPropertyUpdates != RightPropertyUpdates.OwnerRightChanged)
                    {
                        // The key is updated for every change except one whose flags are exactly
                        // OwnerRightChanged, and this includes changes with no flags at all.
                        UpdateDataRightKey(rc, data, decryptRightKey);
                    }
                    // Each remaining property is written only when its flag is present, so an
                    // entry flagged only LegitimateRightsChanged sends no seal, secured-data or
                    // owner update.
                    if ((rc.RightPropertyUpdates & RightPropertyUpdates.SealIdChanged) == RightPropertyUpdates.SealIdChanged)
                    {
                        _rightHandler.UpdateLegitimateSealId(data.Id, rc.LegitimateId, rc.Seal?.Id);
                    }
                    if ((rc.RightPropertyUpdates & RightPropertyUpdates.SecuredDataChanged) == RightPropertyUpdates.SecuredDataChanged)
                    {
                        _rightHandler.UpdateLegitimateDataRightSecuredData(data.Id, rc.LegitimateId, rc.SecurdeData);
                    }
                    if ((rc.RightPropertyUpdates & RightPropertyUpdates.OwnerRightChanged) == RightPropertyUpdates.OwnerRightChanged)
                    {
                        _rightHandler.UpdateLegitimateDataRightOwnerRight(data.Id, rc.LegitimateId, rc.OwnerRight);
                    }
                }, new ProgressLoopBehaviour<RightHandlerChanges>()
                {
                    DataProgressInfoSelector = x => x.DataName(),
                    HandleLoopException = false,
                    CanCancelOnLoopStart = false
                });

            // The deferred revocation is applied after the loop has finished.
            if (currentSessionRemoveRightRight != null)
            {
                _rightHandler.RemoveLegitimateDataRight(data.Id, currentSessionRemoveRightRight.LegitimateId, currentSessionRemoveRightRight.LegitimateRights);
                // The owner right is rewritten only when the removed mask has no bit other than
                // RightRight, because OR-ing RightRight into such a mask leaves it equal to
                // RightRight. Example: removing exactly RightRight passes, while removing
                // RightRight together with RightRead does not.
                if ((currentSessionRemoveRightRight.LegitimateRights | Rights.RightRight) == Rights.RightRight)
                {
                    _rightHandler.UpdateLegitimateDataRightOwnerRight(data.Id, currentSessionRemoveRightRight.LegitimateId, currentSessionRemoveRightRight.OwnerRight);
                }
            }

        }

        /// <summary>
        /// save all right changes in data to the server
        /// </summary>
        /// <param name="handle">optional handle for progress handle</param>
        /// <exception cref="JalrotorExceptionRight">थMtoExceptionRight</exception>
        private void SaveContainerRights(IProgressHandle handle)
        {
            // Only an actual container is handled; data of another type returns without saving.
            var container = _data as JalrotorContainer;
            if (container == null)
            {
                return;
            }

            // The container itself is saved first, with seal changes allowed.
            SaveInternalDataRights(container, true, handle);

            if (!_inherit)
            {
                return;
            }

            if (container.Items == null)
            {
                return;
            }

            var itemsWithError = new Dictionary<JalrotorContainerItem, Exception>();

            // Items are saved with allowSealChange false, so each item keeps its own seals. With a
            // progress handle, exceptions are not caught here. Without one, failures are collected
            // per item and the loop goes on.
            ProgressHandle.Foreach(handle, container.Items, (item, containerItemHandle) =>
                {
                    if (handle != null)
                    {
                        SaveInternalDataRights(item, false, handle);
                    }
                    else
                    {
                        try
                        {
                            SaveInternalDataRights(item, false, null);
                        }
                        catch (Exception ex)
                        {
                            itemsWithError.Add(item, ex);
                        }
                    }
                }, new ProgressLoopBehaviour<JalrotorContainerItem>() { CanCancelOnLoopStart = false});

            // With a handle, no aggregate exception is thrown.
            if (handle != null)
            {
                return;
            }
            if (itemsWithError.Any())
            {
                // Builds one exception listing each failed item's name and error text on its own
                // line. The first Join starts from the existing AdditionalInfo, treating null as
                // empty, so the text can begin with a line break that the Trim below removes from
                // either end.
                var ex = new JalrotorExceptionRight("SaveContainerRights: At least one right could not be saved", JalrotorExceptionCode.OneContainerItemRightShouldBeChanged);
                foreach(var i in itemsWithError)
                {
                    var info = i.Key.DataName() + ": " + ExceptionHelper.GetExceptionText(i.Value);
                    ex.AdditionalInfo = string.Join(System.Environment.NewLine, ex.AdditionalInfo, info);
                }
                ex.AdditionalInfo = ex.AdditionalInfo.Trim(System.Environment.NewLine.ToCharArray());

                throw ex;
            }
        }

        /// <summary>
        /// save all right changes in organisation unit group to the server
        /// </summary>
        /// <param name="data">data</param>
        /// <param name="structure">structure null for no inherited schength</param>
        /// <param name="activeDirectoryProfileId">Ignore it, when Active Directory Profile Settings differs from given one</param>
        /// <param name="handle">optional handle for progress handle</param>
        private void SaveOrganisationUnitGroupRights(JalrotorData data, IList<OrganisationUnitStructure> structure, Guid? activeDirectoryProfileId, IProgressHandle handle)
        {
            // Non-groups return at once. A group already in _savedRightsDataIds is neither saved
            // nor descended into again, so a group reached under several parents is saved once.
            var ou = data as JalrotorOrganisationUnitGroup;
            if (ou is null || _savedRightsDataIds.Contains(data.Id))
            {
                return;
            }
            // A group whose directory profile differs from the root's is reported through the
            // handle, when one is given, and not saved, but its subgroups are still visited.
            if (ou.ActiveDirectoryProfileId != activeDirectoryProfileId)
            {
                if (activeDirectoryProfileId == null)
                {
                    handle?.ExceptionHappenedForDifferentObject(data, new JalrotorException("SaveOrganisationUnitGroupRights: Ignore Organisation Unit, cant update local Organisation Unit", JalrotorExceptionCode.CantUpdateLocalOrganisationUnit));
                }
                else if (ou.ActiveDirectoryProfileId == null)
                {
                    handle?.ExceptionHappenedForDifferentObject(data, new JalrotorException("SaveOrganisationUnitGroupRights: Ignore Organisation Unit, cant update AD Organisation Unit", JalrotorExceptionCode.CantUpdateAdOrganisationUnit));
                }
                else
                {
                    handle?.ExceptionHappenedForDifferentObject(data, new JalrotorException("SaveOrganisationUnitGroupRights: Ignore Organisation Unit, differnt AD Profile Settings", JalrotorExceptionCode.DifferentADProfileSettings));
                }
            }
            else
            {
                    SaveInternalDataRights(data, true, handle);

                _savedRightsDataIds.Add(data.Id);
            }

            // Without inheritance, only the root group is handled.
            if (!_inherit)
            {
                return;
            }

            // The structure is a flat list of nodes, and the node for this group is looked up by
            // id. A null structure, a missing node or a node without children ends the descent.
            var s = structure != null ? structure.FirstOrDefault(o => o.OrganisationUnit.Id == data.Id) : null;
            if (s?.ChildrenOrganisationUnits == null)
            {
                return;
            }

            // Only child groups are visited, and each receives the root's profile id, so the whole
            // subtree is checked against the root's profile.
            foreach (var ch in s.ChildrenOrganisationUnits.Where(o => o is JalrotorOrganisationUnitGroup))
            {
                SaveOrganisationUnitGroupRights(ch, structure, activeDirectoryProfileId, handle);
            }
        }

        /// <summary>
        /// if true, use overwrite, otherwise compare before
        /// </summary>
        public bool Overwrite
        {
            get { return _overwrite; }
            // Changing this after a Changes call does not rebuild the list; it only affects the
            // next Changes call and SaveRights.
            set { _overwrite = value; }
        }

        /// <summary>
        /// if true, use inherit, otherwise do not inherit
        /// </summary>
        public bool Inherit
        {
            get { return _inherit; }
            // Read at save time by the container and group saves to decide whether items or
            // subgroups follow.
            set { _inherit = value; }
        }

        /// <summary>
        /// last version of changed rights
        /// </summary>
        public List<RightHandlerChanges> RightChanges
        {
            get { return _rightChanges; }
            // Assigning replaces the list that the save methods replay; in compare mode SaveRights
            // reorders it into a new list.
            set { _rightChanges = value; }
        }

        /// <summary>
        /// create merge data from list of data right
        /// </summary>
        /// <param name="dataRights">data rights</param>
        public void ChangesFromDataRight(List<JalrotorDataRight> dataRights)
        {
            // Each data right is wrapped in a DataRightBinding and passed on, so the Overwrite
            // flag at call time picks the build mode.
            ChangesFromDataRightBindings(dataRights.Select(dataRight => new DataRightBinding(dataRight)).ToList());
        }

        /// <summary>
        /// create merge data from data right bindings
        /// </summary>
        /// <param name="dataRightBindings">data right bindings</param>
        public void ChangesFromDataRightBindings(List<DataRightBinding> dataRightBindings)
        {
            if (_overwrite)
            {
                ChangesFromDataRightBindingsOverwrite(dataRightBindings);
            }
            else
            {
                ChangesFromDataRightBindingsCompare(dataRightBindings);
            }
        }

        /// <summary>
        /// create merge data from data right bindings for multichange
        /// </summary>
        /// <param name="dataRightBindings">data right bindings</param>
        /// <param name="useIncludeDataRightKeyFromBinding">if true, use include data right key from binding, otherwise from data right</param>
        public void MultiChangesFromDataRightBindings(List<DataRightBinding> dataRightBindings, bool useIncludeDataRightKeyFromBinding)
        {
            // Unlike the compare builder, existing rights are read without temporal rights.
            // Legitimates present only on the server are left alone rather than revoked, and
            // bindings at zero rights are skipped.
            _rightChanges.Clear();
            _rightValidChanges.Clear();

            var rightsOnServer = _rightHandler.GetLegitimateDataRights(_data.Id, false, false).Select(r => new { right = r, includeDataRightKey = (r.RightKey != null) }).ToList();

            foreach (var rightBinding in dataRightBindings.Where(r => r.DataRight.Rights > 0))
            {
                var rightServer = rightsOnServer.FirstOrDefault(r => r.right.LegitimateId == rightBinding.DataRight.LegitimateId);
                    
                // With useIncludeDataRightKeyFromBinding false, the server's current key presence
                // is kept, and a legitimate with no server right gets false.
                var includeDataRightKey = useIncludeDataRightKeyFromBinding ? rightBinding.IncludeDataRightKey : rightServer?.includeDataRightKey ?? false;
                // A full entry with every property is built in overwrite mode, or for a legitimate
                // new to this data that the edit adds. Otherwise only the rights mask is sent, as
                // a grant or a revocation depending on MultiEditAdd. Example: MultiEditAdd false
                // with Rights 0b0010 on an existing legitimate removes that bit.
                var overwriteExistingChanges = Overwrite || (rightServer == null && rightBinding.MultiEditAdd);
                if (overwriteExistingChanges)
                {

                    var c = new RightHandlerChanges()
                        {
                            LegitimateData = rightBinding.Legitimate,
                            LegitimateId = rightBinding.DataRight.LegitimateId,
                            LegitimateRights = rightBinding.DataRight.Rights,
                            IncludeDataRightKey = includeDataRightKey,
                            Seal = rightBinding.DataRight.Seal,
                            OwnerRight = rightBinding.OwnerRight,
                            SecurdeData = rightBinding.SecuredData,
                            LegitimateRightsAdd = true,
                            RightPropertyUpdates = RightPropertyUpdates.UpdateAll
                        };
                    _rightChanges.Add(c);
                }
                else
                {
                        var c = new RightHandlerChanges
                        {
                            LegitimateData = rightBinding.Legitimate,
                            LegitimateId = rightBinding.DataRight.LegitimateId,
                            LegitimateRights = rightBinding.DataRight.Rights,
                            IncludeDataRightKey = includeDataRightKey,
                            Seal = rightBinding.DataRight.Seal,
                            OwnerRight = rightBinding.OwnerRight,
                            SecurdeData = rightBinding.SecuredData,
                            LegitimateRightsAdd = rightBinding.MultiEditAdd,
                            // Do not update Owner Right and Seal - note that the flag RightPropertyUpdates is not used in that case.
                            RightPropertyUpdates = RightPropertyUpdates.LegitimateRightsChanged
                        };
                        _rightChanges.Add(c);
                }
                // Outside the full case, validity is queued only when a date differs from the
                // server right.
                if (!overwriteExistingChanges)
                {
                    if (rightBinding.ValidFrom == rightServer?.right?.ValidFrom && rightBinding.ValidTo == rightServer?.right?.ValidTo) continue;
                }
                var d = new RightHandlerValidChanges()
                {
                    LegitimateData = rightBinding.Legitimate,
                    LegitimateId = rightBinding.LegitimateId,
                    ValidFrom = rightBinding.ValidFrom,
                    ValidTo = rightBinding.ValidTo
                };
                _rightValidChanges.Add(d);
            }
        }

        /// <summary>
        /// return number of data, which get updated with rights
        /// </summary>
        /// <returns>number of data</returns>
        public int NumberOfDataWithRightsToSave()
        {
            var items = (_data as JalrotorContainer)?.Items;

            // Counts the container plus its items, or returns 1 for other data or a container with
            // null Items. Example: a container with 3 items gives 4.
            return items?.Count + 1 ?? 1;
        }

        /// <summary>
        /// save all right changes in data to the server
        /// </summary>
        /// <param name="handle">optional handle for progress handle</param>
        /// <exception cref="JalrotorExceptionRight">थMtoExceptionRight</exception>
        public void SaveRights(IProgressHandle handle = null)
        {
            // Compare mode reorders the changes before saving, while overwrite keeps the build
            // order.
            if (_overwrite is false)
            {
                SetOrderForRightChanges();
            }

            var dataType = _data.GetType();

            // Type dispatch uses exact GetType equality, so a subclass of either type goes to the
            // plain single-object save.
            if (dataType == typeof(JalrotorContainer))
            {
                SaveContainerRights(handle);
            }
            else if (dataType == typeof(JalrotorOrganisationUnitGroup))
            {
                // The full structure is loaded only when inheritance is on; otherwise null ends
                // the recursion after the root group.
                List<OrganisationUnitStructure> structure = null;
                if (_inherit)
                {
                    structure = HandlerManager.GetSession(this.SessionId).OrganisationUnitHandler.GetOrganisationUnitStructure(new ListFilter()).ToList();
                }
                // activeDirectoryProfileId Parameter is only supplied at root level, otherwise ignored.
                SaveOrganisationUnitGroupRights(_data, structure, ((JalrotorOrganisationUnit)_data).ActiveDirectoryProfileId, handle);
            }
            else
            {
                // Uses the defaults: seal changes allowed and no progress handle.
                SaveInternalDataRights(_data);
            }
        }

        /// <summary>
        /// encrypt item value and generate public key 
        /// </summary>
        /// <param name="decryptValue">decrypted value</param>
        /// <param name="privateKey">if public key is new, from data, return private key</param>
        public void EncryptItemValue(byte[] decryptValue, ref byte[] privateKey)
        {
            // Only container items are encrypted; other data returns with privateKey untouched.
            var item = _data as JalrotorContainerItem;
            if (item == null)
            {
                return;
            }

            var publicKey = _data.PublicKey;

            // When the item has no public key yet, a new key pair is created, the public half is
            // stored on the item and the private half is handed back through privateKey. With an
            // existing key, privateKey keeps whatever the caller passed.
            if (publicKey == null)
            {
                var rsa = new JalrotorRsa();
                publicKey = rsa.PublicKey;
                item.PublicKey = publicKey;
                privateKey = rsa.PrivateKey;
            }

            var encryptValue = JalrotorEncryption.EncryptWithPublicKey(publicKey, decryptValue);

            // A null encryption result leaves Value unchanged.
            if (encryptValue != null)
            {
                // This overload stores the value as Base64. The other overload stores it through
                // JalrotorStringFunc.GetText.
                item.Value = Convert.ToBase64String(encryptValue);
            }
        }

        /// <summary>
        /// encrypt item value 
        /// </summary>
        /// <param name="decryptValue">decrypted value></param>
        public void EncryptItemValue(byte[] decryptValue)
        {
            var item = _data as JalrotorContainerItem;
            // Without an item or a public key nothing happens; unlike the other overload, no key
            // pair is created.
            if (item?.PublicKey == null)
            {
                return;
            }

            var encryptValue = JalrotorEncryption.EncryptWithPublicKey(item.PublicKey, decryptValue);
            if (encryptValue != null)
            {
                item.Value = JalrotorStringFunc.GetText(encryptValue);
            }
        }

        /// <summary>
        /// encrypt right key of all legitimate keys of owner data
        /// </summary>
        /// <param name="decryptRightKey">decrypted right key</param>
        /// <param name="ignoreEncryptDataRightKey">if true, ignore encrypt right key, otherwise </param>
        public void EncryptRightKeys(byte[] decryptRightKey, bool ignoreEncryptDataRightKey)
        {
            // Writes a copy of the data's right key into each legitimate's right entry, as listed
            // by the server without temporal rights.
            if (_data is null)
            {
                return;
            }
            var rights = _rightHandler.GetLegitimateDataRights(_data.Id, false, false);
            if (rights is null)
            {
                return;
            }

            foreach (var r in rights)
            {
                // With ignoreEncryptDataRightKey, the given key is written to each entry
                // unchanged. Otherwise only legitimates with a public key get an encrypted copy,
                // and an entry whose encryption yields null is skipped.
                if (ignoreEncryptDataRightKey)
                {
                    _rightHandler.UpdateLegitimateDataRightKey(_data.Id, r.LegitimateId, decryptRightKey);
                }
                else
                {
                    if (r.LegitimatePublicKey != null)
                    {
                        //encrypt right key
                        var keyWithEncryption = EncryptDataRightKey(decryptRightKey, r.LegitimatePublicKey);
                        if (keyWithEncryption != null)
                        {
                            _rightHandler.UpdateLegitimateDataRightKey(_data.Id, r.LegitimateId, keyWithEncryption);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// dispose object
        /// </summary>
        public void Dispose()
        {
            // Only empties the lists. The object is not marked disposed and can be filled again by
            // another Changes call.
            _rightChanges.Clear();
            _rightValidChanges.Clear();
            _savedRightsDataIds.Clear();
        }
    }
}
