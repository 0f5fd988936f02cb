/*
 * Forwards login lock queries and changes for the session to Connection.LoginLockOperations,
 * adding no caching, checks or conversion, and returns whatever the service returns.
 */
using System;
using System.Collections.Generic;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;

namespace PsrClientLayer.Handler
{
    internal class LoginLockHandler : HandlerBase
    {
        public LoginLockHandler(SessionId sessionId, Connection connection) : base(sessionId, connection)
        {
        }

        public IEnumerable<JalrotorLoginLock> GetLoginLockList()
        {
            return Connection.LoginLockOperations.GetLoginLockList();
        }

        public IEnumerable<JalrotorLoginLock> GetUserLoginLocks(Guid userId)
        {
            return Connection.LoginLockOperations.GetUserLoginLocks(userId);
        }

        /// <summary>
        /// Takes only a user id, while AddLoginLock takes a full lock object; both return the lock
        /// the service sends back.
        /// </summary>
        public JalrotorLoginLock AddUserLoginLock(Guid userId)
        {
            return Connection.LoginLockOperations.AddUserLoginLock(userId);
        }

        public JalrotorLoginLock AddLoginLock(JalrotorLoginLock loginLock)
        {
            return Connection.LoginLockOperations.AddLoginLock(loginLock);
        }

        public void DeleteUserLoginLocks(Guid userId)
        {
            Connection.LoginLockOperations.DeleteUserLoginLocks(userId);
        }
    }
}
