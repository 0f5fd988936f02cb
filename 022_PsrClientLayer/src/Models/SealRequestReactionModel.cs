/*
 * Lets the current user react to a seal key release request. Load fetches the seal and keeps the
 * key releases tied to the user, with one binding per release id. It then fills the request date,
 * valid date, reason and requester from those. The view sets RequestReactionState and
 * RequestReactionReason, and IsSaveEnabled decides whether saving is allowed. Save stamps every
 * row of the selected release and, on a grant, re-encrypts the seal key for the legitimate unit
 * before writing each row back. Load must run before Save, since Save reads the rows and the
 * selection that Load sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PsrClientLayer.Base;
using PsrClientLayer.Extensions;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public class SealRequestReactionModel : PsrModelBase
    {
        /// <summary>
        /// Rows kept by Load, which may include several rows with the same ReleaseId. Save updates
        /// all rows that share the selected ReleaseId.
        /// </summary>
        private List<JalrotorSealKeyRelease> _keyReleases;

        private JalrotorSeal _seal;
        private string _protectedDataName;
        private string _requestUserName;
        private DateTime? _requestDate;
        private DateTime? _requestValidDate;
        private string _requestReason;
        private string _requestReactionReason;
        private JalrotorSealState _requestReactionState;

        private bool _showUserSelection;

        /// <summary>
        /// The name is only computed when data is non-null. The state starts as RequestOpen, so
        /// IsSaveEnabled returns false until a reaction is chosen.
        /// </summary>
        public SealRequestReactionModel(JalrotorData data)
        {
            ProtectedData = data;

            if (ProtectedData != null)
                ProtectedDataName = data.DataName();

            _requestReactionState = JalrotorSealState.RequestOpen;
        }

        public void Load(Guid sealId)
        {
            Seal = Session.SealHandler.GetSeal(sealId);

            _keyReleases = Seal.FilterSealKeyReleases(null, CurrentSession.User.Id);
            // Returning here leaves KeyReleaseUsers, CurrentReleaseUser and the request fields
            // unset on a fresh model, so Save and IsSaveEnabled do nothing.
            if (_keyReleases == null || !_keyReleases.Any())
                return;

            KeyReleaseUsers = new List<KeyReleaseUserBinding>();
            // Keeps the first row of each ReleaseId group. For example, rows with ids A, A, B give
            // two bindings, and A's binding uses its first row.
            foreach (var keyRelease in _keyReleases.GroupBy(r => r.ReleaseId).Select(d => d.First()))
            {
                var username = Session.OrganisationUnitHandler.GetCachedOrganisationUnitName(keyRelease.LegitimateId);
                KeyReleaseUsers.Add(new KeyReleaseUserBinding(username, keyRelease));
            }

            // The selection is shown only when there is more than one binding.
            ShowUserSelection = KeyReleaseUsers.Count > 1;

            CurrentReleaseUser = KeyReleaseUsers.FirstOrDefault();

            // The date comes from the first row overall, not from the selected binding. The valid
            // date is derived from it and may stay null when no date is found.
            RequestDate = GetRequestDate();
            RequestValidDate = Seal.GetRequestValidDate(RequestDate);

            if (CurrentReleaseUser != null)
            {
                // Reason and user name are taken from the first binding only. Picking another
                // binding later does not refresh them here.
                RequestReason = Seal.GetRequestReason(CurrentReleaseUser.KeyRelease.LegitimateId);
                RequestUserName = CurrentReleaseUser.UserName;
            }
        }

        public void Save()
        {
            if (CurrentReleaseUser == null)
                return;

            if (RequestReactionState == JalrotorSealState.RequestOpen)
                return;

            // Rows that share the selected ReleaseId all receive the same timestamp and reason.
            foreach (var release in _keyReleases.Where(r => r.ReleaseId == CurrentReleaseUser.KeyRelease.ReleaseId))
            {
                release.ReactionTimeStamp = DateTime.Now;
                release.ReactionDescription = RequestReactionReason;

                if (RequestReactionState == JalrotorSealState.RequestGrant)
                {
                    var legitimateUnit = Session.OrganisationUnitHandler.GetCachedOrganisationUnit(release.LegitimateId);
                    // Throwing aborts the loop, but rows already written in earlier iterations
                    // stay written.
                    if (legitimateUnit == null)
                        throw new Exception($"No Right for legitimate {release.LegitimateId}");

                    // If the key, the stored seal key, the decryption or the encryption yields
                    // null, LegitimateSealKey is left as it was. The row is still written with the
                    // new timestamp and reason.
                    var key = Seal.Keys.FirstOrDefault(sk => sk.Id == release.SealKeyId);

                    if (key != null)
                    {
                        var sealKey = Session.SealHandler.GetSealKey(key.Id, key.LegitimateId);
                        if (sealKey != null)
                        {
                            // The key is decrypted with the current user's key and re-encrypted
                            // with the legitimate unit's public key, so that unit can open it.
                            var decryptedKey = CurrentSession.CurrentUserKey.DecryptSealKey(sealKey);
                            if (decryptedKey != null)
                            {
                                var encryptedKey = TorsaRo.JalrotorEncryption.EncryptWithPublicKey(legitimateUnit.PublicKey, decryptedKey);
                                if (encryptedKey != null)
                                    release.LegitimateSealKey = encryptedKey;
                            }
                        }
                    }
                }

                Session.SealHandler.UpdateSealKeyRelease(release, ProtectedData.Id);
            }
        }

        /// <summary>
        /// Decline needs a non-blank reason, while grant does not. For example, Decline with "  "
        /// gives false, and Grant with "" gives true.
        /// </summary>
        public bool IsSaveEnabled()
        {
            if (RequestReactionState == JalrotorSealState.RequestOpen)
                return false;

            if (CurrentReleaseUser == null)
                return false;

            if (RequestReactionState == JalrotorSealState.RequestDecline &&
                string.IsNullOrWhiteSpace(RequestReactionReason))
                return false;

            return true;
        }

        protected override void DisposeModel()
        {
            // This empties the list but keeps the reference.
            _keyReleases?.Clear();
        }

        private DateTime? GetRequestDate()
        {
            // Returns null when Load found no rows or has not run.
            return _keyReleases?.FirstOrDefault()?.RequestTimeStamp;
        }

        #region Properties

        public JalrotorData ProtectedData { get; set; }

        public List<KeyReleaseUserBinding> KeyReleaseUsers { get; set; }
        public KeyReleaseUserBinding CurrentReleaseUser { get; set; }

        public JalrotorSeal Seal
        {
            get => _seal;
            set
            {
                _seal = value;
                OnPropertyChanged(nameof(Seal));
            }
        }

        public string ProtectedDataName
        {
            get => _protectedDataName;
            set
            {
                _protectedDataName = value;
                OnPropertyChanged(nameof(ProtectedDataName));
            }
        }

        public string RequestUserName
        {
            get => _requestUserName;
            set
            {
                _requestUserName = value;
                OnPropertyChanged(nameof(RequestUserName));
            }
        }

        public bool ShowUserSelection
        {
            get => _showUserSelection;
            set
            {
                _showUserSelection = value;
                OnPropertyChanged(nameof(ShowUserSelection));
            }
        }

        public DateTime? RequestDate
        {
            get => _requestDate;
            set
            {
                _requestDate = value;
                OnPropertyChanged(nameof(RequestDate));
            }
        }

        public DateTime? RequestValidDate
        {
            get => _requestValidDate;
            set
            {
                _requestValidDate = value;
                OnPropertyChanged(nameof(RequestValidDate));
            }
        }

        public string RequestReason
        {
            get => _requestReason;
            set
            {
                _requestReason = value;
                OnPropertyChanged(nameof(RequestReason));
            }
        }
        public JalrotorSealState RequestReactionState
        {
            get => _requestReactionState;
            set
            {
                _requestReactionState = value;
                OnPropertyChanged(nameof(RequestReactionState));
            }
        }

        public string RequestReactionReason
        {
            get => _requestReactionReason;
            set
            {
                _requestReactionReason = value;
                OnPropertyChanged(nameof(RequestReactionReason));
            }
        }

        #endregion
    }

    /// <summary>
    /// Pairs a display name with one representative release row. Save matches rows on this row's
    /// ReleaseId.
    /// </summary>
    public class KeyReleaseUserBinding
    {
        public KeyReleaseUserBinding(string username, JalrotorSealKeyRelease keyRelease)
        {
            UserName = username;
            KeyRelease = keyRelease;
        }
        public String UserName { get; set; }
        public JalrotorSealKeyRelease KeyRelease { get; set; }
    }
}
