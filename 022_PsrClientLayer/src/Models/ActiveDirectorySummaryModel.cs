/*
 * Starts a server-side generation of an Active Directory import summary and tracks it with a
 * progress token. Callers read the generated items later using that same token.
 * UpdateActiveDirectorySummaryDetails has to come first: it stores the finish callback, registers
 * the token, resets the errors and triggers generation. Progress exceptions collect in ErrorList,
 * and completion invokes the stored callback.
 */
using System;
using System.Collections.Generic;
using PsrClientLayer.Base;
using PsrClientLayer.Enums;
using PsrClientLayer.Utils;
using JalrotorExceptionLib;
using PsrClientLib;
using PrisaRio;
using AlleLio.Language;
using QuaveVia.AdditionalObjects;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public class ActiveDirectorySummaryModel : PsrModelBase
    {
        /// <summary>
        /// This is the token id from the most recent registration. It stays 0 until
        /// UpdateActiveDirectorySummaryDetails has run, and GetActiveDirectorySummaryDetails reads
        /// with it.
        /// </summary>
        private int _tokenIdentity;
        private Action _finishedAction;
        private string _progressValue;

        public ActiveDirectorySummaryModel()
        {
            ErrorList = new List<ProgressTokenErrorArgs>();
        }

        public string ProgressValue
        {
            get => _progressValue;
            private set => SetProperty(ref _progressValue, value);
        }

        public List<ProgressTokenErrorArgs> ErrorList { get; }

        public IList<JalrotorActiveDirectoryItem> GetActiveDirectorySummaryDetails()
        {
            // Returns null when there is no session.
            return Session?.ActiveDirectoryHandler.GetActiveDirectorySummaryDetails(_tokenIdentity);
        }

        public void UpdateActiveDirectorySummaryDetails(Guid profileId, List<JalrotorActiveDirectoryObject> importObjects, List<Guid> excludeItems, Guid parentOrganisationUnitId, Action finishedAction, bool withSyncInfo)
        {
            // The callback is replaced on every call, and this happens even if the session check
            // below throws.
            _finishedAction = finishedAction;

            if (Session == null)
            {
                throw new JalrotorException("Connection to server down.", JalrotorExceptionCode.ConnectionToServerDown);
            }

            // The token is registered before generation starts, so the progress, finish and
            // exception events of this run reach the handlers below.
            _tokenIdentity = ProgressbarHelper.RegisterTokenNameAndShowProgressbar(
                tokenName: "ActiveDirectoryUpdateSummary",
                taskName: ActiveDirectoryImportViewResource.SummaryTaskName,
                psrAction: PsrAction.AdSummary,
                psrActionType: PsrActionType.None,
                sessionId: SessionId,
                onProgressFinished: OnProgressFinished,
                onProgressException: OnProgressException,
                progressInfoSelector: ProgressInfoSelector);
            ProgressValue = ActiveDirectoryImportViewResource.CurrentProgressLoading;
            // Errors are kept per run. They are cleared only here.
            ErrorList.Clear();
            Session?.ActiveDirectoryHandler.GenerateActiveDirectorySummaryDetails(profileId, importObjects, excludeItems, parentOrganisationUnitId, _tokenIdentity, withSyncInfo);
        }

        /// <summary>
        /// Passes the progress text through unchanged.
        /// </summary>
        private static string ProgressInfoSelector(string info, ProgressTaskEventArgs e)
        {
            return info;
        }

        private void OnProgressFinished(ProgressTaskEventArgs e)
        {
            _finishedAction?.Invoke();
        }

        private void OnProgressException(ProgressExceptionEventArgs e)
        {
            // Errors accumulate until the next call to UpdateActiveDirectorySummaryDetails.
            ErrorList.Add(e.TokenErrorArgs);
            PsrTrace.ReportMessage(null, $"AD OnProgressException: {e.TokenErrorArgs.Message}", EscalationLevels.DebugMessage, PsrTraceCategories.Data);
        }

        protected override void DisposeModel()
        {
        }
    }
}
