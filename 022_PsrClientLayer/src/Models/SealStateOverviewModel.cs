/*
 * Shows who holds keys to one seal on one data item and lets the current user act on them.
 * LoadData fetches the overview from the seal handler, rebuilds the bindable member list, copies
 * the seal, data and flags, restores the selection and applies the important-entries filter again.
 * The reaction, delete and password methods rely on Seal, Data and CurrentUserHasSealKey as set by
 * that load. The filter works in place: the full list is parked in _hiddenItems while only the
 * important members stay in SealOverviewMembers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorsaRo;
using JalrotorExceptionLib;
using AlleRo;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Base;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public class SealStateOverviewModel : PsrModelBase
    {
        private readonly Guid _sealId;
        private readonly Guid _dataId;
        /// <summary>
        /// Full member list saved when the filter is switched on, shown members included; emptied
        /// again when it is switched off.
        /// </summary>
        private readonly List<SealOverviewMemberBinding> _hiddenItems;
        private bool _isLoading;
        private AddRangeObservableCollection<SealOverviewMemberBinding> _sealOverviewMembers;
        private SealOverviewMemberBinding _selectedInformation;
        private bool _showOnlyImportantEntries;
        private bool _currentUserHasSealKey;
        private JalrotorSeal _seal;
        private JalrotorData _data;
        private bool _isItemSeal;

        public SealStateOverviewModel(Guid sealId, Guid dataId)
        {
            _hiddenItems = new List<SealOverviewMemberBinding>();
            SealOverviewMembers = new AddRangeObservableCollection<SealOverviewMemberBinding>();
            _sealId = sealId;
            _dataId = dataId;
        }

        public void LoadData()
        {
            IsLoading = true;

            // The selection is remembered by LegitimateId, not by reference, because the Clear
            // below replaces every binding object with a new one.
            SealOverviewMemberBinding lastInformation = SelectedInformation;
            Guid? selectedId = lastInformation?.LegitimateId;
            SealOverviewData data = Session.SealHandler.GetSealOverviewData(_sealId, _dataId);

            SealOverviewMembers.Clear();
            SealOverviewMembers.AddRange(data.SealOverviewMembers.Select(som => new SealOverviewMemberBinding(som)));

            Seal = data.Seal;
            Data = data.Data;
            IsItemSeal = data.IsItemSeal;
            CurrentUserHasSealKey = data.CurrentUserHasSealKey;
            // When nothing was selected, selectedId is null, so the first member whose
            // LegitimateId is also null, if any, becomes selected.
            SelectedInformation = SealOverviewMembers.FirstOrDefault(i => i.LegitimateId == selectedId);
            // AddRange put back the full, unfiltered list, so the filter has to run again after
            // every load.
            ShowImportantDataChanged();

            IsLoading = false;
        }

        public bool CanSaveReaction(SealOverviewMemberBinding sealInformation)
        {
            // A null binding is handled like a role: both give false, so only non-null, non-role
            // members can react.
            if (sealInformation?.IsRole ?? true)
            {
                return false;
            }

            return true;
        }

        public void SaveRequestReaction(SealOverviewMemberBinding sealInformation)
        {
            if (!CanSaveReaction(sealInformation))
            {
                return;
            }

            // Only releases on keys owned by the current user that are still in RequestOpen are
            // answered; each gets the reaction time and reason and is sent to the seal handler
            // whether it is granted or not.
            if (sealInformation.ReleaseKeys != null && Seal != null)
            {
                foreach (JalrotorSealKeyRelease release in sealInformation.ReleaseKeys.Where(k =>
                             Seal.Keys.Any(sk => sk.Id == k.SealKeyId && sk.LegitimateId == CurrentSession.User.Id) &&
                             k.State == JalrotorSealState.RequestOpen))
                {
                    release.ReactionTimeStamp = DateTime.Now;
                    release.ReactionDescription = sealInformation.UserRequestReactionReason;

                    // On grant, the seal key is decrypted with the current user's key and
                    // encrypted again with the legitimate's public key. If any lookup or crypto
                    // step returns null, the release is still saved, but without a new key.
                    if (sealInformation.UserRequestReactionState == JalrotorSealState.RequestGrant)
                    {
                        if (sealInformation.Legitimate == null)
                        {
                            // Thrown inside the loop, so releases handled earlier in the same loop
                            // have already been sent.
                            throw new JalrotorException("No right for legitimate " + sealInformation.LegitimateId);
                        }

                        JalrotorSealKey sealKey = Seal.Keys.FirstOrDefault(sk => sk.Id == release.SealKeyId);
                        if (sealKey != null)
                        {
                            JalrotorSealKey key = Session.SealHandler.GetSealKey(sealKey.Id, sealKey.LegitimateId);

                            if (key != null)
                            {
                                byte[] unsealedKey = CurrentSession.CurrentUserKey.DecryptSealKey(key);

                                if (unsealedKey != null)
                                {
                                    byte[] newKey = JalrotorEncryption.EncryptWithPublicKey(
                                        sealInformation.Legitimate.PublicKey,
                                        unsealedKey);

                                    if (newKey != null)
                                    {
                                        release.LegitimateSealKey = newKey;
                                    }
                                }
                            }
                        }
                    }

                    Session.SealHandler.UpdateSealKeyRelease(release, _dataId);
                }
            }
        }

        public bool CanDeleteSealData(SealOverviewMemberBinding bindingObj)
        {
            // The current user must hold a seal key, and the member must be a non-role entry with
            // a right whose state is not yet released.
            return CurrentUserHasSealKey && bindingObj != null && !bindingObj.IsNoRight && !bindingObj.IsRole &&
                   bindingObj.State != SealCurrentState.StateReleased;
        }

        public void DeleteSealDataForLegitimate(SealOverviewMemberBinding bindingObj)
        {
            if (!CanDeleteSealData(bindingObj))
            {
                return;
            }

            if (!(bindingObj?.LegitimateId != null))
            {
                return;
            }

            Session.SealHandler.DeleteKeyReleasesForUser(Seal, bindingObj.LegitimateId.Value);
        }

        public void DeleteSeal()
        {
            if (!CurrentUserHasSealKey)
            {
                return;
            }

            // Data is read again, first as a container and otherwise as a container item; if
            // neither is found, nothing is deleted.
            Data = (JalrotorData)Session.ContainerHandler.GetContainer(_dataId) ?? Session.ContainerHandler.GetContainerItem(_dataId);
            if (Data == null)
            {
                return;
            }

            Session.SealHandler.DeleteSeal(Seal.Id, Data);
        }

        public List<string> GetPasswordKnowingUserNames()
        {
            // Data is set by LoadData or DeleteSeal, so one of them must have run first.
            return Session.PasswordHandler.GetPasswordKnowingUserNames(Data.Id);
        }

        private void ShowImportantDataChanged()
        {
            if (ShowOnlyImportantEntries)
            {
                _hiddenItems.Clear();
                _hiddenItems.AddRange(SealOverviewMembers);
                // Kept are members that need user action and, when the current user holds no seal
                // key, the user's own entry. Example: three members with one needing action leave
                // one shown and three parked.
                List<SealOverviewMemberBinding> filteredList = SealOverviewMembers
                    .Where(d => d.RequireUserAction || (!CurrentUserHasSealKey &&
                                                        d.LegitimateId == CurrentSession.User.Id)).ToList();

                SealOverviewMembers.Clear();
                SealOverviewMembers.AddRange(filteredList);
            }
            else
            {
                // Only parked members whose LegitimateId is not already shown are added back, so
                // nothing is doubled; they are appended after the shown members.
                IEnumerable<SealOverviewMemberBinding> hiddenItemsToShow =
                    _hiddenItems.Where(si => SealOverviewMembers.All(i => i.LegitimateId != si.LegitimateId));

                SealOverviewMembers.AddRange(hiddenItemsToShow);

                _hiddenItems.Clear();
            }
        }

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        public AddRangeObservableCollection<SealOverviewMemberBinding> SealOverviewMembers
        {
            get => _sealOverviewMembers;
            private set => SetProperty(ref _sealOverviewMembers, value);
        }

        public SealOverviewMemberBinding SelectedInformation
        {
            get => _selectedInformation;
            set => SetProperty(ref _selectedInformation, value);
        }

        public bool ShowOnlyImportantEntries
        {
            get => _showOnlyImportantEntries;
            set
            {
                // The filter runs on every assignment, after the field is stored, because
                // ShowImportantDataChanged reads ShowOnlyImportantEntries.
                SetProperty(ref _showOnlyImportantEntries, value);

                ShowImportantDataChanged();
            }
        }

        public bool CurrentUserHasSealKey
        {
            get => _currentUserHasSealKey;
            set => SetProperty(ref _currentUserHasSealKey, value);
        }

        public JalrotorSeal Seal
        {
            get => _seal;
            set => SetProperty(ref _seal, value);
        }

        public JalrotorData Data
        {
            get => _data;
            set => SetProperty(ref _data, value);
        }

        public bool IsItemSeal
        {
            get => _isItemSeal;
            set => SetProperty(ref _isItemSeal, value);
        }
    }
}
