/*
 * Gives client code access to seals and seal templates by passing each call through one shared
 * Connection. Every public method builds a lambda that calls the operation of the same name on the
 * object that PsrServiceOperation supplies, with its own arguments in the same order. Methods that
 * return a value return whatever PsrServiceOperation yields; the others discard nothing because
 * the call has no result. No state is kept beyond the connection, and this class requires no order
 * of calls.
 */
using System;
using System.Collections.Generic;
using AlleRo;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;

namespace PsrServiceClientLayer.ServiceOperations
{
    public class SealOperations
    {
        /// <summary>
        /// Assigned once in the constructor and never replaced, so every call made through one
        /// instance uses the same connection.
        /// </summary>
        private readonly Connection _connection;

        public SealOperations(Connection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// The result comes from the service call, not from the seal argument, so it need not be
        /// the same instance; callers should keep the returned seal.
        /// </summary>
        public JalrotorSeal AddSeal(JalrotorSeal seal, Guid dataId, JalrotorEntityObjectType dataType)
        {
            return _connection.PsrServiceOperation(x => x
                .AddSeal(seal, dataId, dataType));
        }

        /// <summary>
        /// Unlike AddSeal this returns nothing, although dataId and dataType are passed in the same
        /// positions as for AddSeal.
        /// </summary>
        public void UpdateSeal(JalrotorSeal seal, Guid dataId, JalrotorEntityObjectType dataType)
        {
            _connection.PsrServiceOperation(x => x
                .UpdateSeal(seal, dataId, dataType));
        }

        /// <summary>
        /// The release is tied to passwordId here, not to a seal id; both arguments are forwarded
        /// without any check.
        /// </summary>
        public void UpdateSealKeyRelease(JalrotorSealKeyRelease release, Guid passwordId)
        {
            _connection.PsrServiceOperation(x => x
                .UpdateSealKeyRelease(release, passwordId));
        }

        public void DeleteSeal(Guid sealId)
        {
            _connection.PsrServiceOperation(x => x
                .DeleteSeal(sealId));
        }

        public JalrotorSealTemplate AddSealTemplate(JalrotorSealTemplate sealTemplate)
        {
            return _connection.PsrServiceOperation(x => x
                .AddSealTemplate(sealTemplate));
        }

        public JalrotorSealTemplate UpdateSealTemplate(JalrotorSealTemplate sealTemplate)
        {
            return _connection.PsrServiceOperation(x => x
                .UpdateSealTemplate(sealTemplate));
        }

        public void DeleteSealTemplate(Guid sealTemplateId)
        {
            _connection.PsrServiceOperation(x => x
                .DeleteSealTemplate(sealTemplateId));
        }

        /// <summary>
        /// breakContainer and requestReason are forwarded without any check, so an empty or null
        /// reason reaches the service unchanged.
        /// </summary>
        public void SendSealPermissionRequest(Guid sealId, JalrotorContainer breakContainer, string requestReason)
        {
            _connection.PsrServiceOperation(x => x
                .SendSealPermissionRequest(sealId, breakContainer, requestReason));
        }

        /// <summary>
        /// When userId is omitted it stays null and is passed on as null, so the service alone
        /// decides what a missing user means.
        /// </summary>
        public bool HasSentSealPermissionRequest(Guid sealId, Guid? userId = null)
        {
            return _connection.PsrServiceOperation(x => x
                .HasSentSealPermissionRequest(sealId, userId));
        }

        public JalrotorSeal GetSeal(Guid sealId)
        {
            return _connection.PsrServiceOperation(x => x
                .GetSeal(sealId));
        }

        /// <summary>
        /// Returns the seal that the service call gives back, so callers should use that object and
        /// not an earlier GetSeal result.
        /// </summary>
        public JalrotorSeal BreakSeal(Guid sealId)
        {
            return _connection.PsrServiceOperation(x => x
                .BreakSeal(sealId));
        }

        public JalrotorSealKey GetSealKey(Guid sealKeyId, Guid legitimateId)
        {
            return _connection.PsrServiceOperation(x => x
                .GetSealKey(sealKeyId, legitimateId));
        }

        public int GetSealCountByOrganisationUnit(Guid orgaId)
        {
            return _connection.PsrServiceOperation(x => x
                .GetSealCountByOrganisationUnit(orgaId));
        }

        public void DeleteKeyReleasesForUser(JalrotorSeal seal, Guid legitimateId)
        {
            _connection.PsrServiceOperation(x => x
                .DeleteKeyReleasesForUser(seal, legitimateId));
        }

        public IEnumerable<JalrotorSealTemplate> GetSealTemplateList(ListFilter filter)
        {
            return _connection.PsrServiceOperation(x => x
                .GetSealTemplateList(filter));
        }

        public JalrotorSealTemplate GetSealTemplate(Guid id)
        {
            return _connection.PsrServiceOperation(x => x
                .GetSealTemplate(id));
        }

        public ListFilter GetSealTemplateListFilter(bool defaultFilter)
        {
            return _connection.PsrServiceOperation(x => x
                .GetSealTemplateListFilter(defaultFilter));
        }

        /// <summary>
        /// ignoreSealKey defaults to false and is forwarded as given; the SealOpenType result comes
        /// straight from the service with no mapping here.
        /// </summary>
        public SealOpenType GetSealOpenType(JalrotorSeal seal, Guid dataId, Guid userId, bool ignoreSealKey = false)
        {
            return _connection.PsrServiceOperation(x => x
                .GetSealOpenType(seal, dataId, userId, ignoreSealKey));
        }

        public bool HasRelease(JalrotorSeal seal, Guid legitimateId)
        {
            return _connection.PsrServiceOperation(x => x
                .HasRelease(seal, legitimateId));
        }

        public bool CanMultiBreak(Guid sealId)
        {
            return _connection.PsrServiceOperation(x => x
                .CanMultiBreak(sealId));
        }

        /// <summary>
        /// Both ids are passed unchanged, and the overview object comes back exactly as
        /// PsrServiceOperation returns it.
        /// </summary>
        public SealOverviewData GetSealOverviewData(Guid sealId, Guid dataId)
        {
            return _connection.PsrServiceOperation(x => x
                .GetSealOverviewData(sealId, dataId));
        }

        /// <summary>
        /// Returns nothing, so callers get no confirmation from this layer that the notification
        /// was recorded.
        /// </summary>
        public void AddNotifyTriggerAlertSealTemplateUse(Guid id)
        {
            _connection.PsrServiceOperation(x => x
                .AddNotifyTriggerAlertSealTemplateUse(id));
        }
    }
}
