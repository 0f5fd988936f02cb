using System;
using System.Collections.Generic;
using PsrServiceClientLayer.Service;
using System.Linq;
using QuaveVia.PsrService;

namespace PsrClientLayer.Handler

{
  /// <summary>
  /// Handler for pending data rights
  /// </summary>
  internal class PendingRightHandler : HandlerBase, IDisposable
  {
    #region overrides

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="sessionId"></param>
    /// <param name="connection"></param>
    public PendingRightHandler(SessionId sessionId, Connection connection) : base(sessionId, connection)
    {
    }

    #endregion overrides

    /// <summary>
    /// Clears all pending datarights related to the dataid
    /// </summary>
    /// <param name="dataId"></param>
    public void ResolvePendingDataRightTasksByDataId(Guid dataId)
    {
        // The tasks are materialized once, so the task objects changed in the loop are the same
        // objects sent on to be resolved.
        var tasks = GetPendingDataRightTasksByDataId(dataId).ToList();
        // Only key-encryption tasks need client work. Other task types are resolved unchanged.
        var encryptionTasks = tasks.OfType<PendingDataRightTaskEncryptRightKey>();

        foreach (var pendingDataRightTaskEncryptRightKey in encryptionTasks)
        {

            // The right key is held encrypted for the current user. It is decrypted with the
            // current user's key so it can be re-encrypted for the legitimate party.
            var key = Connection.CurrentUserKey.DecryptDataRight(new JalrotorDataRight()
            {
                LegitimateId = Connection.CurrentUser.Id,
                RightKey = pendingDataRightTaskEncryptRightKey.EncryptedRightKeyForCurrentUser
            });

            // A short-lived right handler is used for each task and disposed after the key is
            // encrypted for the legitimate party's public key.
            using (GenericRightHandler rightHandler = new GenericRightHandler(SessionId, Connection, null))
            {
                pendingDataRightTaskEncryptRightKey.EncryptedRightKeyForLegitimate = rightHandler.EncryptDataRightKey(key, pendingDataRightTaskEncryptRightKey.LegitimatePublicKey);
            }
        }

        // All fetched tasks are resolved in one call, including those that needed no encryption.
        // This must follow the loop so the re-encrypted keys are included.
        ResolvePendingDataRights(tasks);
    }

    /// <summary>
    /// Gets all tasks that are related to the dataid
    /// </summary>
    /// <param name="dataId"></param>
    /// <returns></returns>
    internal IEnumerable<PendingDataRightTask> GetPendingDataRightTasksByDataId(Guid dataId)
    {
      return Connection.RightOperations.GetPendingDataRightTasksByDataId(dataId);
    }

    /// <summary>
    /// Marks the given tasks as completed (and therefore anwsered)
    /// </summary>
    /// <param name="tasks"></param>
    internal void ResolvePendingDataRights(List<PendingDataRightTask> tasks)
    {
      Connection.RightOperations.ResolvePendingDataRights(tasks);
    }

    /// <summary>
    /// Returns all pending tasks, not only those for one data id, as a list.
    /// </summary>
    internal List<PendingDataRightTask> GetPendingDataRightTasks()
    {
      return Connection.RightOperations.GetPendingDataRightTasks().ToList();
    }

    /// <summary>
    /// IDisposeMethod
    /// </summary>
    public void Dispose()
    {
      // nothing yet, this helps to make the usage of this class extensible
    }
  }
}
