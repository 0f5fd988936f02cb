/*
 * Lists, adds and deletes login locks through the shared Connection, keyed either by a user Guid
 * or by a client IP string.
 */
using System.Collections.Generic;
using System;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;

namespace PsrServiceClientLayer.ServiceOperations
{
  public class LoginLockOperations
  {
    private readonly Connection _connection;

    public LoginLockOperations(Connection connection)
    {
      _connection = connection;
    }

    public IEnumerable<JalrotorLoginLock> GetLoginLockList()
    {
      return _connection.PsrServiceOperation(service => service.GetLoginLockList());
    }

    public IEnumerable<JalrotorLoginLock> GetUserLoginLocks(Guid userId)
    {
      return _connection.PsrServiceOperation(service => service.GetUserLoginLocks(userId));
    }

    /// <summary>
    /// AddUserLoginLock sends only a user id, while AddLoginLock sends a full JalrotorLoginLock;
    /// both return the lock the service hands back.
    /// </summary>
    public JalrotorLoginLock AddUserLoginLock(Guid userId)
    {
      return _connection.PsrServiceOperation(service => service.AddUserLoginLock(userId));
    }

    public JalrotorLoginLock AddLoginLock(JalrotorLoginLock loginLock)
    {
      return _connection.PsrServiceOperation(service => service.AddLoginLock(loginLock));
    }

    public void DeleteUserLoginLocks(Guid userId)
    {
      _connection.PsrServiceOperation(service => service.DeleteUserLoginLocks(userId));
    }

    /// <summary>
    /// The client IP string is passed on as given; no format check is made here.
    /// </summary>
    public void DeleteClientLoginLocks(string clientIp)
    {
      _connection.PsrServiceOperation(service => service.DeleteClientLoginLocks(clientIp));
    }
  }
}
