using System;
using System.Collections.Generic;
using System.Reflection;
using PsrServiceClientLayer.Service;
using System.IO;
using JalrotorClipboardLib;
using QuaveVia.PsrService;
using Shell32;

namespace PsrClientLayer.Handler
{
    /// <summary>
    /// Moves files to and from the server by handle, and reads local storage paths and shell file
    /// properties.
    /// </summary>
    internal class FileHandler : HandlerBase
    {
        /// <summary>
        /// Static and shared by every session: true marks a running upload, false marks one to
        /// stop. Not locked.
        /// </summary>
        private static readonly Dictionary<Guid, bool> UploadStreamsDictionary = new Dictionary<Guid, bool>();
        /// <summary>
        /// Initializes a new instance of the <see cref="FileHandler"/> class.
        /// </summary>
        /// <param name="sessionId">The session ID of this handler instance.</param>
        /// <param name="connection">The connection.</param>
        public FileHandler(SessionId sessionId, Connection connection) : base(sessionId, connection)
        {
        }

        /// <summary>
        /// Retrieves a file handle to the server
        /// </summary>
        /// <returns>file handle</returns>
        public Guid GetFileHandle()
        {
            return Connection.FileOperations.GetFileHandle();
        }

        /// <summary>
        /// Close a file handle previously retrieved via getFileHandle()
        /// </summary>
        /// <param name="fileHanlde">the file handle</param>
        public void CloseFileHandle(Guid fileHanlde)
        {
            Connection.FileOperations.CloseFileHandle(fileHanlde);
        }

        /// <summary>
        /// Uploads a file to the server. the file may be uploaded partially. see offset and length in the client function call
        /// </summary>
        /// <param name="fileHandle">A file handle retrieved via getFileHandle()</param>
        /// <param name="file">the file to be uploaded</param>
        public void UploadFile(Guid fileHandle, string file)
        {
            if (!File.Exists(file)) return;

            using (var fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // 65000-byte chunks; a short final read sends only bytesRead bytes.
                var buffer = new byte[65000];
                int bytesRead;
                while ((bytesRead = fs.Read(buffer, 0, 65000)) > 0)
                {
                    Connection.FileOperations.UploadFile(fileHandle, buffer, 0, bytesRead);
                }
            }
        }

        /// <summary>
        /// Stops a running upload and closes its file handle
        /// </summary>
        /// <param name="fileHandle">The file handle of the upload</param>
        public void AbortCurrentUpload(Guid fileHandle)
        {
            // The running loop sees the false flag before its next chunk and stops; the handle is
            // closed right away.
            UploadStreamsDictionary[fileHandle] = false;
            CloseFileHandle(fileHandle);
        }

        /// <summary>
        /// Upload a file in chunks of 65000 bytes
        /// </summary>
        /// <param name="fileHandle">Obtained file handle</param>
        /// <param name="file">Path of the local file</param>
        /// <param name="currentStateCallback">Called every time a chunk is uploaded</param>
        public void UploadFileWithPercentage(Guid fileHandle, string file, Action<long, long> currentStateCallback) // long completeFileSize, long transferedBytes
        {
            if (!File.Exists(file)) return;
            // Must be set before the loop, which indexes this key; a missing key would throw.
            UploadStreamsDictionary[fileHandle] = true;

            using (var fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                var completeFileSize = fs.Length;
                long transferedBytes = 0;
                var buffer = new byte[65000];
                int bytesRead;

                while ((bytesRead = fs.Read(buffer, 0, 65000)) > 0)
                {
                    // An abort or a disposed connection returns at once, while a logout only
                    // breaks out of the loop; both end the upload early.
                    if (UploadStreamsDictionary[fileHandle] == false) return;

                    if (Connection.IsLoggedIn == false) break;

                    if (Connection.IsDisposed) return;

                    Connection.FileOperations.UploadFile(fileHandle, buffer, 0, bytesRead);
                    transferedBytes += bytesRead;

                    // Update the percentage
                    currentStateCallback?.Invoke(completeFileSize, transferedBytes);
                }
            }
        }

        /// <summary>
        /// Gives the document storage folder: under the user's folder option if one is set,
        /// otherwise under %appdata%. Creates the folder if needed.
        /// </summary>
        public string GetStorageFolder()
        {
            var envPath = "%appdata%";

            // Check if there is an option for the folders.
            if (Connection.IsLoggedIn && Connection.CurrentUser != null)
            {
                var option = HandlerManager.GetSession(SessionId).OptionHandler.GetOption("ConfigApplicationUserDirectory", Connection.CurrentUser, false, false) as MtoOptionFolder;

                // The option path can hold environment variables, which are expanded below.
                if (option != null) envPath = option.ValueFolderPath;
            }

            // Now check if the folder exists and create it otherwise.
            var returnValue = Path.Combine(Environment.ExpandEnvironmentVariables(envPath), "FENRANO", "Password Safe and Repository Client", "DocumentStorage");

            if (!Directory.Exists(returnValue)) Directory.CreateDirectory(returnValue);

            return returnValue;
        }

        /// <summary>
        /// Reads the shell detail columns of a file into name/value pairs. Empty values are left
        /// out.
        /// </summary>
        public Dictionary<string, string> GetFileProperties(string filename)
        {
            var returnValue = new Dictionary<string, string>();

            var file = new FileInfo(filename);
            var folder = GetShell32NamespaceFolder(file.DirectoryName);

            // folder will be null when it couldn't be opened
            if (folder == null) return returnValue;

            var item = folder.ParseName(file.Name);
 
            // 32767 = Hardcoded limit
            for (var i = 0; i < 32767; i++)
            {
                // the index (name) of the property is always accessed by setting itemName to null
                var propertyName = folder.GetDetailsOf(null, i);
                // read the value from the shell with the current iteration
                var propertyValue = folder.GetDetailsOf(item, i);

                // no name means, no more properties can be read
                if (String.IsNullOrEmpty(propertyName)) break; 

                // only fill the dic, when we have a value
                if (!String.IsNullOrEmpty(propertyValue)) returnValue.Add(propertyName, propertyValue);
            }

            return returnValue;
        }

        /// <summary>
        /// Late-bound Shell.Application, so no early-bound Shell32 interop call is made. Returns
        /// null if the folder can't be opened.
        /// </summary>
        private static Folder GetShell32NamespaceFolder(object folder)
        {
            var shellAppType = Type.GetTypeFromProgID("Shell.Application");

            var shell = Activator.CreateInstance(shellAppType);
            return (Folder) shellAppType.InvokeMember("NameSpace",
                BindingFlags.InvokeMethod, null, shell, new[] {folder});
        }
    }
}
