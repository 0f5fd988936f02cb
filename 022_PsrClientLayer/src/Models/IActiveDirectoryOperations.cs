/*
 * Callbacks receiving the Active Directory import object whose check or sync state changed.
 */
using PsrClientLayer.BindingObjects;

namespace PsrClientLayer.Models
{
    public interface IActiveDirectoryOperations
    {
        void CheckStateChanged(ActiveDirectoryImportObject importObject);

        void SyncStateChanged(ActiveDirectoryImportObject importObject);
    }
}
