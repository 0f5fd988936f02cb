/*
 * Builds reports through the server connection, computing password-quality reports partly on the
 * client. For that report type, GenerateReport goes to GenerateClientOnlyReport, which lists the
 * password containers that match the filter. For each container that is not sealed,
 * AnalyzePassword decrypts each password item and checks it against a policy. The collected
 * PasswortQualityInfo entries are then passed to GeneratePasswordQualityReport. Every other report
 * type, and the progress-token calls, go straight to Connection.ReportOperations.
 */
using JalrotorExceptionLib;
using AlleRo;
using PsrClientLayer.Extensions;
using PsrKeyLib;
using PsrMaintenanceServiceLayer;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using PsrLicenseLib;
using TorsaRo;
using AlleLio;
using AlleLio.Language;

namespace PsrClientLayer.Handler
{
    internal class ReportHandler : HandlerBase
    {
        public ReportHandler(SessionId sessionId, Connection connection) : base(sessionId, connection) { }

        public ReportResult GenerateReport(JalrotorReportQueryConfig queryConfig)
        {
            // PasswordQuality is the only type handled here, because it needs decrypted passwords;
            // the server renders every other type.
            if (queryConfig.ReportType == MtoReportTypes.PasswordQuality)
            {
                return GenerateClientOnlyReport(queryConfig);
            }
            else
            {
                return Connection.ReportOperations.GenerateReport(queryConfig);
            }
        }

        public void GenerateReportWithProgressToken(JalrotorReportQueryConfig queryConfig, int tokenIdentity)
        {
            Connection.ReportOperations.GenerateReportWithProgressToken(queryConfig, tokenIdentity);
        }

        public ReportResult GetReportResultFromToken(int tokenIdentity)
        {
            return Connection.ReportOperations.GetReportResultFromToken(tokenIdentity);
        }

        public ReportTypeGrouping GetPossibleGroupingForReport(MtoReportTypes reportType)
        {
            return Connection.ReportOperations.GetPossibleGroupingForReport(reportType);
        }

        private ReportResult GenerateClientOnlyReport(JalrotorReportQueryConfig queryConfig)
        {
            // When the config's Filter is a ContainerListFilter, that same object is changed in
            // place, so queryConfig.Filter ends up with SaveFilter set to false. A null or other
            // filter type is replaced by a default ContainerListFilter.
            var filter = queryConfig.Filter as ContainerListFilter ?? new ContainerListFilter();
            filter.SaveFilter = false;
            // A null or empty id means there is no report-level policy. AnalyzePassword then
            // checks each item against that item's own policy.
            Guid pwSelectedPolicyId = queryConfig.GuidForFilteringPurposes ?? Guid.Empty;
            string pwPolicyName = ReportHandlerResource.NoPolicySpecifiedForReport;
            JalrotorPolicy pwPolicy = null;

            if (pwSelectedPolicyId != Guid.Empty)
            {
                pwPolicy = Connection.PolicyOperations.GetPolicy(pwSelectedPolicyId);

                // An id that does not resolve to a policy stops the whole report rather than
                // falling back to per-item policies.
                if (pwPolicy == null)
                {
                    throw new InvalidOperationException(ReportHandlerResource.IdIsNoPolicyId);
                }

                pwPolicyName = pwPolicy.Name;
            }

            var containers = Connection.ContainerOperations.GetContainerList(JalrotorContainerType.ContainerPassword, filter);
            var pwItemsQualityInfos = new List<PasswortQualityInfo>();

            foreach (var pw in containers)
            {

                // Holds the container-level data and the report policy name (or the no-policy
                // text). Per-item entries are copied from it.
                var pwItemQualityInfoBase = new PasswortQualityInfo(pw, pwPolicyName);

                // A sealed container yields one entry that carries only the sealed error, and its
                // items are never decrypted. An unsealed container yields one entry per password
                // item, which is none if it has no password items.
                if (pw.IsSealed(SessionId))
                {
                    pwItemQualityInfoBase.PolicyErrors.Add(ReportHandlerResource.PasswordIsSealed);
                    pwItemsQualityInfos.Add(pwItemQualityInfoBase);
                }
                else
                {
                    pwItemsQualityInfos.AddRange(AnalyzePassword(queryConfig, pw, pwItemQualityInfoBase, pwPolicy));
                }
            }
            return Connection.ReportOperations.GeneratePasswordQualityReport(queryConfig, pwItemsQualityInfos);
        }

        /// <summary>
        /// Returns one entry per password item of the container. Each entry starts as a copy of
        /// baseItem, and policy errors are added to it. The report-level policy, when present,
        /// overrides the item's own policy.
        /// </summary>
        private List<PasswortQualityInfo> AnalyzePassword(JalrotorReportQueryConfig queryConfig, JalrotorContainer pw, PasswortQualityInfo baseItem, JalrotorPolicy policy)
        {
            var resultList = new List<PasswortQualityInfo>();
            foreach (var item in pw.Items.Where(i => i.IsPasswordItem()))
            {
                // The entry is added before any check, so protected items, items with no policy
                // and valid items all still appear in the report.
                var pwItemQualityInfo = new PasswortQualityInfo(baseItem, item.Name);
                resultList.Add(pwItemQualityInfo);
                if (item.IsProtected(SessionId))
                {
                    pwItemQualityInfo.PolicyErrors.Add(ReportHandlerResource.PasswordIsProtected);
                    continue;
                }

                string decryptedPw;
                try
                {
                    // The report type name and the export logbook event are passed with the
                    // decryption.
                    decryptedPw = item.Decrypt(SessionId, queryConfig.ReportType.ToString(), JalrotorLogbookEvent.MtoLogbookEventExport);

                }
                catch (JalrotorExceptionRight ex)
                {
                    // Only SecurityFailed is absorbed. The item is then validated as an empty
                    // password, and every other right failure ends the report.
                    if (ex.ExceptionCode != JalrotorExceptionCode.SecurityFailed)
                    {
                        throw;
                    }

                    decryptedPw = "";
                }


                // A missing policy is loaded by PolicyId and stored on the item object, so later
                // reads of item.Policy reuse it.
                if (item.Policy == null)
                {
                    if (item.PolicyId.HasValue)
                    {
                        item.Policy = Connection.PolicyOperations.GetPolicy(item.PolicyId.Value);
                    }
                }

                // Example: if the report policy is P and the item's policy is Q, the item is
                // validated against P and PwPolicyName is "P". If there is no report policy, Q is
                // used and CurrentPolicyName is also set to "Q". If the item has no policy,
                // PwPolicyName is the no-policy text, but a report policy P is still used for
                // validation.
                var itemPolicy = policy;
                if (item.Policy != null)
                {
                    // With no report-level policy, each item is checked against its own policy.
                    if (itemPolicy == null)
                    {
                        itemPolicy = item.Policy;
                        pwItemQualityInfo.CurrentPolicyName = item.Policy?.Name;
                    }

                    pwItemQualityInfo.PwPolicyName = itemPolicy.Name;
                }
                else
                {
                    pwItemQualityInfo.PwPolicyName = ReportHandlerResource.PasswordHasNoPolicy;
                }

                // Without any policy the entry keeps only its name data and no errors.
                if (itemPolicy == null)
                {
                    continue;
                }

                // The current user's name is the only entry of the string list passed to the
                // validation.
                var errorList = itemPolicy.IsValidPolicyPassword(decryptedPw, new List<string> { CurrentSession.User.UserName });
                if (errorList.Count == 0)
                {
                    continue;
                }

                // Errors whose text is null or whitespace are not listed.
                foreach (var exception in errorList)
                {
                    string validationErrorText = exception.GetExceptionText();
                    if (!string.IsNullOrWhiteSpace(validationErrorText))
                    {
                        pwItemQualityInfo.PolicyErrors.Add(validationErrorText);
                    }
                }
            }
            return resultList;
        }
    }
}
