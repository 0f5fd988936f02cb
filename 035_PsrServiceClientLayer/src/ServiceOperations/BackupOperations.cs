/*
 * Forwards backup and restore requests to the remote service through a shared Connection, each
 * wrapped in a lambda for PsrServiceOperation. The CurrentConnection argument is a separate value
 * passed on to the service, not the field used to reach it.
 */
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;

namespace PsrServiceClientLayer.ServiceOperations
{
    public class BackupOperations
    {
        private readonly PsrServiceClientLayer.Service.Connection _connection;
        public BackupOperations(PsrServiceClientLayer.Service.Connection connection)
        {
            _connection = connection;
        }

        public void StartBackup(string path, CurrentConnection connection)
        {
            _connection.PsrServiceOperation(x => x.StartBackup(path, connection));
        }

        public void StartRestore(string path, CurrentConnection connection)
        {
            _connection.PsrServiceOperation(x => x.StartRestore(path, connection));
        }
    }
}
