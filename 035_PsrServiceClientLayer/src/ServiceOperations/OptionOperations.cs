/*
 * Exposes option writes, reads and deletes, collection options, admin checks and default-option
 * creation as plain methods on one object. Each method builds a lambda that calls the matching
 * operation on the lambda's parameter with the caller's arguments, and hands it to the shared
 * Connection's PsrServiceOperation. Whatever that call returns is returned unchanged. Nothing is
 * validated, converted or cached here. The only state is the Connection given at construction, and
 * this class imposes no order on its calls.
 */
using System;
using System.Collections.Generic;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;

namespace PsrServiceClientLayer.ServiceOperations
{
    public class OptionOperations
    {
        /// <summary>
        /// Set once in the constructor and used by every method, so the class keeps no per-call
        /// state of its own.
        /// </summary>
        readonly Connection _connection;

        /// <summary>
        /// The connection is stored as given, with no null check. A null connection is accepted
        /// here and fails with a NullReferenceException on the first method call instead.
        /// </summary>
        public OptionOperations(Connection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Only this update gives dataId a default of null. Callers may omit it here, but must pass
        /// it, even as null, to every other Update method.
        /// </summary>
        public void UpdateStringOption(string name, string category, JalrotorOptionGroup group, string value, Guid? dataId = null)
        {
            _connection.PsrServiceOperation(x => x.UpdateStringOption(name, category, group, value, dataId));
        }

        public void UpdateSignedOption(string name, string category, JalrotorOptionGroup group, string value, Guid? dataId)
        {
            _connection.PsrServiceOperation(x => x.UpdateSignedOption(name, category, group, value, dataId));
        }

        public void UpdateIntegerOption(string name, string category, JalrotorOptionGroup group, int value, Guid? dataId)
        {
            _connection.PsrServiceOperation(x => x.UpdateIntegerOption(name, category, group, value, dataId));
        }

        public void UpdateDoubleOption(string name, string category, JalrotorOptionGroup group, double value, Guid? dataId)
        {
            _connection.PsrServiceOperation(x => x.UpdateDoubleOption(name, category, group, value, dataId));
        }

        public void UpdateDateTimeOption(string name, string category, JalrotorOptionGroup group, DateTime value, Guid? dataId)
        {
            _connection.PsrServiceOperation(x => x.UpdateDateTimeOption(name, category, group, value, dataId));
        }

        public void UpdateBooleanOption(string name, string category, JalrotorOptionGroup group, bool value, Guid? dataId)
        {
            _connection.PsrServiceOperation(x => x.UpdateBooleanOption(name, category, group, value, dataId));
        }

        public void UpdateFileOption(string name, string category, JalrotorOptionGroup group, string value, Guid? dataId)
        {
            _connection.PsrServiceOperation(x => x.UpdateFileOption(name, category, group, value, dataId));
        }

        public void UpdateFolderOption(string name, string category, JalrotorOptionGroup group, string value, Guid? dataId)
        {
            _connection.PsrServiceOperation(x => x.UpdateFolderOption(name, category, group, value, dataId));
        }

        /// <summary>
        /// The time value is taken as an int, not a DateTime or TimeSpan. Any conversion is the
        /// caller's job, because the value is forwarded exactly as received.
        /// </summary>
        public void UpdateTimeOption(string name, string category, JalrotorOptionGroup group, int value, Guid? dataId)
        {
            _connection.PsrServiceOperation(x => x.UpdateTimeOption(name, category, group, value, dataId));
        }

        public void UpdateIntegerExtOption(string name, string category, JalrotorOptionGroup group, int value, Guid? dataId)
        {
            _connection.PsrServiceOperation(x => x.UpdateIntegerExtOption(name, category, group, value, dataId));
        }

        public void UpdateDoubleExtOption(string name, string category, JalrotorOptionGroup group, double value,
            Guid? dataId)
        {
            _connection.PsrServiceOperation(x => x.UpdateDoubleExtOption(name, category, group, value, dataId));
        }

        /// <summary>
        /// No encryption happens in this method. The array reference goes straight into the lambda,
        /// so the caller supplies bytes that are already prepared.
        /// </summary>
        public void UpdateGlobalEncryptedOption(string name, string category, JalrotorOptionGroup group, byte[] value,
            Guid? dataId)
        {
            _connection.PsrServiceOperation(x => x.UpdateGlobalEncryptedOption(name, category, group, value, dataId));
        }

        public void UpdateListOption(string name, string category, JalrotorOptionGroup group, string value, Guid? dataId)
        {
            _connection.PsrServiceOperation(x => x.UpdateListOption(name, category, group, value, dataId));
        }

        /// <summary>
        /// Collection options are addressed by a name and collection string instead of category and
        /// group. Get, GetList and Delete for collection options use the same pair.
        /// </summary>
        public void UpdateCollectionOption(string name, string collection, string value, Guid? dataId)
        {
            _connection.PsrServiceOperation(x => x.UpdateCollectionOption(name, collection, value, dataId));
        }

        /// <summary>
        /// Reads by a JalrotorData object rather than by a Guid, unlike the update and delete
        /// methods, which take a dataId.
        /// </summary>
        public JalrotorOption GetOption(string name, JalrotorData data)
        {
            return _connection.PsrServiceOperation(x => x.GetOption(name, data));
        }

        public List<JalrotorOption> GetOptions(List<JalrotorOptionGroup> groups, JalrotorData data)
        {
            return _connection.PsrServiceOperation(x => x.GetOptions(groups, data));
        }

        public JalrotorOptionString GetCollectionOption(string name, string collection)
        {
            return _connection.PsrServiceOperation(x => x.GetCollectionOption(name, collection));
        }

        public List<string> GetCollectionOptionList(string collection)
        {
            return _connection.PsrServiceOperation(x => x.GetCollectionOptionList(collection));
        }

        public void DeleteOption(string name, Guid? dataId)
        {
            _connection.PsrServiceOperation(x => x.DeleteOption(name, dataId));
        }

        public void DeleteCollectionOption(string name, string collection, Guid? dataId)
        {
            _connection.PsrServiceOperation(x => x.DeleteCollectionOption(name, collection, dataId));
        }

        /// <summary>
        /// Here dataId is a non-nullable Guid, so this delete cannot be called without a concrete
        /// id. The groups list is forwarded as given, whether empty or null.
        /// </summary>
        public void DeleteDataOptions(List<JalrotorOptionGroup> groups, Guid dataId)
        {
            _connection.PsrServiceOperation(x => x.DeleteDataOptions(groups, dataId));
        }

        public bool HasGroupSecurityLevel(JalrotorOptionGroup group)
        {
            return _connection.PsrServiceOperation(x => x.HasGroupSecurityLevel(group));
        }

        public bool IsDatabaseAdminById(Guid dataId)
        {
            return _connection.PsrServiceOperation(x => x.IsDatabaseAdminById(dataId));
        }

        /// <summary>
        /// Paired with IsDatabaseAdminById above, which asks through the id instead of the data
        /// object.
        /// </summary>
        public bool IsDatabaseAdminByData(JalrotorData data)
        {
            return _connection.PsrServiceOperation(x => x.IsDatabaseAdminByData(data));
        }

        /// <summary>
        /// Always passes true to the operation. No overload passes false, so callers cannot choose
        /// the other setting through this class.
        /// </summary>
        public void CreateDefaultOptions()
        {
            _connection.PsrServiceOperation(x => x.CreateDefaultOptions(true));
        }

        public void CreateDefaultUserRightsAdmin(Guid userId)
        {
            _connection.PsrServiceOperation(x => x.CreateDefaultUserRightsAdmin(userId));
        }
    }
}
