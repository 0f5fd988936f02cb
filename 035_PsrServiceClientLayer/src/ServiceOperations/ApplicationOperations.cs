/*
 * Wraps the service's application operations: creating, updating, duplicating and deleting
 * applications, and adding, listing and deleting application records and their data. Each method
 * puts the like-named call into a lambda and passes it to the shared connection's
 * `PsrServiceOperation`. The result is returned unchanged, and nothing is checked, cached or
 * caught here, so exceptions from that call reach the caller.
 */
using System;
using System.Collections.Generic;
using AlleRo;
using QuaveVia.PsrService;

namespace PsrServiceClientLayer.ServiceOperations
{
	/// <summary>
	/// Holds only the connection it is given and no other state; several instances can share one
	/// connection.
	/// </summary>
	public class ApplicationOperations
	{
		private readonly Service.Connection _connection;

		public ApplicationOperations(Service.Connection connection)
		{
			_connection = connection;
		}

		/// <summary>
		/// `parentOrganisationUnitId` is nullable and forwarded as given, null included; this
		/// wrapper applies no default of its own.
		/// </summary>
		public JalrotorApplication AddApplication(JalrotorApplication application, Guid? parentOrganisationUnitId)
		{
			return
				_connection.PsrServiceOperation(x => x.AddApplication(application, parentOrganisationUnitId));
		}

		public JalrotorApplicationRecord AddApplicationRecord(Guid applicationId)
		{
			return
				_connection.PsrServiceOperation(x => x.AddApplicationRecord(applicationId));
		}

		/// <summary>
		/// Sends the whole `image` byte array in a single call; no size check or chunking happens
		/// on this side.
		/// </summary>
		public void AddApplicationRecordData(Guid applicationRecordId, byte[] image)
		{
			_connection.PsrServiceOperation(x => x.AddApplicationRecordData(applicationRecordId, image));
		}

		/// <summary>
		/// Every filter argument is nullable and forwarded unchanged, so a null simply reaches the
		/// service as null; no range check of `dateFrom` against `dateTo` happens here.
		/// </summary>
		public List<JalrotorApplicationRecord> GetApplicationRecordList(Guid? applicationId, Guid? organisationUnitUserId,
			DateTime? dateFrom, DateTime? dateTo, Guid? applicationRecordId)
		{
			return
				_connection.PsrServiceOperation(
					x => x.GetApplicationRecordList(applicationId, organisationUnitUserId, dateFrom, dateTo, applicationRecordId));
		}

		public List<JalrotorApplicationRecordData> GetApplicationRecordDatas(Guid applicationRecordId,
			DateTime? dateFrom, DateTime? dateTo)
		{
			return
				_connection.PsrServiceOperation(
					x => x.GetApplicationRecordDatas(applicationRecordId, dateFrom, dateTo));
		}

		public JalrotorApplication UpdateApplication(JalrotorApplication application)
		{
			return
				_connection.PsrServiceOperation(x => x.UpdateApplication(application));
		}

		public void DeleteApplication(JalrotorApplication application)
		{
			_connection.PsrServiceOperation(x => x.DeleteApplication(application));
		}

		public JalrotorApplication DuplicateApplication(Guid applicationId, string applicationName)
		{
			return
				_connection.PsrServiceOperation(x => x.DuplicateApplication(applicationId, applicationName));
		}

		public JalrotorApplication GetApplication(Guid id)
		{
			return
				_connection.PsrServiceOperation(x => x.GetApplication(id));
		}

		/// <summary>
		/// Returns the service's `IEnumerable` as is, without enumerating or copying it.
		/// </summary>
		public IEnumerable<JalrotorApplication> GetApplicationList(ListFilter filter)
		{
			return
				_connection.PsrServiceOperation(x => x.GetApplicationList(filter));
		}

		/// <summary>
		/// Takes a bool flag and returns a `ListFilter`, the same type that `GetApplicationList`
		/// accepts.
		/// </summary>
		public ListFilter GetApplicationListFilter(bool defaultFilter)
		{
			return
				_connection.PsrServiceOperation(x => x.GetApplicationListFilter(defaultFilter));
		}

		public List<JalrotorApplication> GetLinkedApplications(JalrotorApplicationType applicationType, JalrotorEntityObjectType linkedWithType)
		{
			return
				_connection.PsrServiceOperation(x => x.GetLinkedApplications(applicationType, linkedWithType));
		}

		public List<DateTime> GetApplicationRecordDataTimeStamps(Guid applicationRecordId)
		{
			return
				_connection.PsrServiceOperation(x => x.GetApplicationRecordDataTimeStamps(applicationRecordId));
		}

		public void DeleteApplicationRecord(Guid applicationRecordId)
		{
			_connection.PsrServiceOperation(x => x.DeleteApplicationRecord(applicationRecordId));
		}

        /// <summary>
        /// Returns the service's sequence unchanged for the given data id.
        /// </summary>
        public IEnumerable<JalrotorApplication> GetSamlApplicationsUsedByData(Guid dataId)
        {
            return
                _connection.PsrServiceOperation(x => x.GetSamlApplicationsUsedByData(dataId));
        }

	}
}
