/*
 * Exposes file-handle calls on the service: the Guid handle returned by GetFileHandle is the value
 * that UploadFile and CloseFileHandle take.
 */
using System;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;

namespace PsrServiceClientLayer.ServiceOperations
{
  public class FileOperations
  {
    private readonly Connection _connection;

    public FileOperations(Connection connection)
    {
      _connection = connection;
    }

    public Guid GetFileHandle()
    {
      return _connection.PsrServiceOperation(service => service.GetFileHandle());
    }

    public void CloseFileHandle(Guid fileHanlde)
    {
      _connection.PsrServiceOperation(service => service.CloseFileHandle(fileHanlde));
    }

    /// <summary>
    /// offset and count go to the service method UpoadFile as given; no bounds check against
    /// data.Length happens here.
    /// </summary>
    public void UploadFile(Guid fileHandle, byte[] data, int offset, int count)
    {
      _connection.PsrServiceOperation(service => service.UpoadFile(fileHandle, data, offset, count));
    }
  }
}
