/*
 * Wraps the application operations of the shared connection for one session: most methods pass
 * their arguments to Connection.ApplicationOperations and return its result unchanged.
 * AddApplication alone adds a step. It creates the application and then, when both a parent
 * organisation unit and a right list are given, runs an InheritanceModel over those rights. Errors
 * from that model come back through an event, which the handler routes to the caller's callback;
 * the callback is kept in a field between AddApplication and that event.
 */
using System;
using System.Collections.Generic;
using PsrClientLayer.Models;
using PsrKeyLib;
using AlleLio.Language;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;

namespace PsrClientLayer.Handler
{
    /// <summary>
    /// Handler class for application entities.
    /// </summary>
    internal class ApplicationHandler : HandlerBase
    {
        /// <summary>
        /// Holds the callback from the most recent AddApplication call, and each call overwrites
        /// it. InheritanceErrorOccurred reads it when an error event fires, so a null here means
        /// inheritance errors are dropped.
        /// </summary>
        private Action<Exception> _inheritanceExceptionOccurred;

        /// <inheritdoc />
        public ApplicationHandler(SessionId sessionId, Connection connection) : base(sessionId, connection) { }

        public JalrotorApplication AddApplication(JalrotorApplication application, Guid? parentOrganisationUnitId = null, List<JalrotorDataRightTemplate> rightList = null, Guid? templateGroupId = null, Action<Exception> inheritanceExceptionOccurred = null)
        {
            // Stored before the service call, so the callback is in place before UseRightTemplate
            // subscribes to the inheritance model and starts it.
            _inheritanceExceptionOccurred = inheritanceExceptionOccurred;
            // The parent id goes to the service even when no right list is given; in that case the
            // created application is returned with no template step.
            var result = Connection.ApplicationOperations.AddApplication(application, parentOrganisationUnitId);
            // Both values must be present: a parent with a null rightList, or a right list with no
            // parent, skips the templates.
            if (parentOrganisationUnitId != null && rightList != null)
            {
                result = UseRightTemplate(result, parentOrganisationUnitId.Value, rightList, templateGroupId);
            }
            return result;
        }

        public JalrotorApplicationRecord AddApplicationRecord(Guid applicationId)
        {
            return Connection.ApplicationOperations.AddApplicationRecord(applicationId);
        }

        public void AddApplicationRecordData(Guid applicationRecordId, byte[] image)
        {
            Connection.ApplicationOperations.AddApplicationRecordData(applicationRecordId, image);
        }

        public List<JalrotorApplicationRecord> GetApplicationRecordList(Guid? applicationId, Guid? organisationUnitUserId, DateTime? dateFrom, DateTime? dateTo, Guid? applicationRecordId)
        {
            return Connection.ApplicationOperations.GetApplicationRecordList(applicationId, organisationUnitUserId, dateFrom, dateTo, applicationRecordId);
        }

        public List<JalrotorApplicationRecordData> GetApplicationRecordDatas(Guid applicationRecordId, DateTime? dateFrom, DateTime? dateTo)
        {
            return Connection.ApplicationOperations.GetApplicationRecordDatas(applicationRecordId, dateFrom, dateTo);
        }

        /// <summary>
        /// Returns the same application instance it receives; nothing here replaces or reloads that
        /// object.
        /// </summary>
        private JalrotorApplication UseRightTemplate(JalrotorApplication application, Guid parentId, List<JalrotorDataRightTemplate> rightList, Guid? templateGroupId)
        {
            // A Guid.Empty parent, a null list or a null application skips the inheritance, but an
            // empty non-null list still reaches the model.
            if (parentId == Guid.Empty || rightList == null || application == null)
            {
                return application;
            }

            var inheritance = new InheritanceModel(rightList, application)
              { ParentId = parentId, TemplateGroupId = templateGroupId ?? Guid.Empty };
            // Subscribing before Start lets errors raised while the model runs reach
            // InheritanceErrorOccurred.
            inheritance.InheritanceErrorOccurred += InheritanceErrorOccurred;
            inheritance.Start();
            return application;
        }

        private void InheritanceErrorOccurred(object sender, InheritanceExceptionEventArgs args)
        {
            // Only the exception is passed on; nothing happens when no callback was given.
            _inheritanceExceptionOccurred?.Invoke(args.Exception);
        }

        public JalrotorApplication UpdateApplication(JalrotorApplication application)
        {
            return Connection.ApplicationOperations.UpdateApplication(application);
        }

        public void DeleteApplication(JalrotorApplication application)
        {
            Connection.ApplicationOperations.DeleteApplication(application);
        }

        public JalrotorApplication DuplicateApplication(Guid applicationId, string applicationName)
        {
            return Connection.ApplicationOperations.DuplicateApplication(applicationId, applicationName);
        }

        public JalrotorApplication GetApplication(Guid id)
        {
            return Connection.ApplicationOperations.GetApplication(id);
        }

        public IEnumerable<JalrotorApplication> GetApplicationList(ListFilter filter)
        {
            return Connection.ApplicationOperations.GetApplicationList(filter);
        }

        public List<JalrotorApplication> GetLinkedApplications(JalrotorApplicationType applicationType, AlleRo.JalrotorEntityObjectType linkedWithType)
        {
            return Connection.ApplicationOperations.GetLinkedApplications(applicationType, linkedWithType);
        }

        public List<DateTime> GetApplicationRecordDataTimeStamps(Guid applicationRecordId)
        {
            return Connection.ApplicationOperations.GetApplicationRecordDataTimeStamps(applicationRecordId);
        }

        public void DeleteApplicationRecord(Guid applicationRecordId)
        {
            Connection.ApplicationOperations.DeleteApplicationRecord(applicationRecordId);
        }

        public IEnumerable<JalrotorApplication> GetSamlApplicationsUsedByData(Guid dataId)
        {
            return Connection.ApplicationOperations.GetSamlApplicationsUsedByData(dataId);
        }

    }
}
