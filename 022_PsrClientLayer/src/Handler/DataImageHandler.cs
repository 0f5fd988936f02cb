/*
 * Manages data images for one session: it forwards reads, saves and deletes to the server and
 * keeps icon and logo bytes in a per-image folder under a local image cache. GetIconPath and
 * GetLogoPath serve a cached file and fall back to GetIcon or GetLogo to download it. Every cache
 * path comes from GetStorageFolder, which reads a user-directory option and creates the folder on
 * demand. Favicon download tries the fetcher library first, then a public favicon service, writes
 * a temporary file, uploads it through the session's file handler and saves a new data image that
 * is published as an add event.
 */
using FaviconFetcher;
using PsrClientLayer.Singletons;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;

namespace PsrClientLayer.Handler
{
    internal class DataImageHandler : HandlerBase
    {
        /// <summary>
        /// Edge length in pixels of the square size passed to the fetcher as the wanted favicon
        /// size.
        /// </summary>
        private const int OptimalFaviconSize = 64;
        /// <summary>
        /// Format string whose single placeholder takes the bare domain, without a scheme.
        /// </summary>
        private const string FaviconDownloadUrl = "https://www.google.com/s2/favicons?domain={0}";

        public DataImageHandler(
            SessionId sessionId,
            Connection connection) :
            base(sessionId, connection)
        {
        }

        public JalrotorDataImage GetDataImage(Guid id)
        {
            return Connection.DataImageOperations.GetDataImage(id);
        }

        public IList<JalrotorDataImage> GetDataImageList(ListFilter filter)
        {
            return Connection.DataImageOperations.GetDataImageList(filter);
        }

        public IList<JalrotorDataImage> GetChangedImagesSinceDate(DateTime date)
        {
            return Connection.DataImageOperations.GetChangedImagesSinceDate(date);
        }

        public IList<Guid> GetChangedImageIdsSinceDate(DateTime date)
        {
            return Connection.DataImageOperations.GetChangedImageIdsSinceDate(date);
        }

        /// <summary>
        /// Null input returns null without a server call; an empty Id means the image is new and is
        /// added, any other Id updates the existing record.
        /// </summary>
        public JalrotorDataImage SaveDataImage(JalrotorDataImage dataImage)
        {
            if (dataImage == null)
            {
                return null;
            }

            if (dataImage.Id != Guid.Empty)
            {
                return UpdateDataImage(dataImage);
            }

            return AddDataImage(dataImage);
        }

        public void DeleteDataImage(JalrotorDataImage dataImage)
        {
            Connection.DataImageOperations.DeleteDataImage(dataImage);
        }

        /// <summary>
        /// Downloads the icon into the image's cache folder as a file named Icon, overwriting any
        /// earlier copy because the file is opened with FileMode.Create. An empty Id or a null
        /// stream returns null.
        /// </summary>
        public string GetIcon(Guid id)
        {
            if (id == Guid.Empty)
            {
                return null;
            }

            var stream = Connection.DataImageOperations.GetIcon(id);

            if (stream == null)
            {
                return null;
            }

            var file = Path.Combine(GetStorageFolder(id), "Icon");

            using (var fileStream = new FileStream(file, FileMode.Create))
            {
                stream.CopyTo(fileStream);
            }

            var f = new FileInfo(file);
            // A zero-length download leaves no file behind, so the next GetIconPath call asks the
            // server again.
            if (f.Length == 0)
            {
                File.Delete(file);
            }

            return file;
        }

        /// <summary>
        /// Serves the cached icon when the file exists and only otherwise asks the server.
        /// </summary>
        public string GetIconPath(Guid id)
        {
            var file = Path.Combine(GetStorageFolder(id), "Icon");

            if (!File.Exists(file))
            {
                return GetIcon(id);
            }
            else
            {
                return file;
            }
        }

        /// <summary>
        /// Same steps as GetIcon, stored as a file named Logo in the same folder.
        /// </summary>
        public string GetLogo(Guid id)
        {
            if (id == Guid.Empty)
            {
                return null;
            }

            var stream = Connection.DataImageOperations.GetLogo(id);

            if (stream == null)
            {
                return null;
            }

            var file = Path.Combine(GetStorageFolder(id), "Logo");

            using (var fileStream = new FileStream(file, FileMode.Create))
            {
                stream.CopyTo(fileStream);
            }

            var f = new FileInfo(file);
            if (f.Length == 0)
            {
                File.Delete(file);
            }

            return file;
        }

        public string GetLogoPath(Guid id)
        {
            var file = Path.Combine(GetStorageFolder(id), "Logo");

            if (!File.Exists(file))
            {
                return GetLogo(id);
            }
            else
            {
                return file;
            }
        }

        /// <summary>
        /// Deletes the cached Icon and Logo files of one image, leaving the folder itself in place.
        /// </summary>
        public void RemoveImagesFromFileSystem(Guid id)
        {   
            var storageDir = GetStorageFolder(id);

            if (!Directory.Exists(storageDir))
            {
                return;
            }

            var icon = Path.Combine(storageDir, "Icon");

            if (File.Exists(icon))
            {
                File.Delete(icon);
            }

            var logo = Path.Combine(storageDir, "Logo");

            if (File.Exists(logo))
            {
                File.Delete(logo);
            }
        }

        /// <summary>
        /// Builds the cache path from the user directory, a fixed subpath and, when an id is given,
        /// a subfolder named after it; the folder is created if absent, so callers can write into
        /// it at once.
        /// </summary>
        public string GetStorageFolder(Guid? id = null)
        {
            // Fallback when the option is missing or is not a folder option; the variable is
            // expanded below, as is any variable in a configured path.
            var userDirectory = "%appdata%";

            var userDirectoryOption = Connection.OptionOperations.GetOption(
                "ConfigApplicationUserDirectory", CurrentSession.User);

            if (userDirectoryOption is MtoOptionFolder folder)
            {
                userDirectory = folder.ValueFolderPath;
            }

            var storage = Path.Combine(
                Environment.ExpandEnvironmentVariables(userDirectory),
                "FENRANO",
                "Password Safe and Repository Client",
                "ImageCache");

            if (id != null)
            {
                storage = Path.Combine(storage, id.ToString());
            }

            if (!Directory.Exists(storage))
            {
                Directory.CreateDirectory(storage);
            }

            return storage;
        }

        /// <summary>
        /// Fetches image by a domain. Then, saves it into database.
        /// </summary>
        /// <param name="isSecureHttp">Indicates if it is a secure http url (https or not).</param>
        /// <param name="urlDomain">Domain of webpage where to search for a favicon image.</param>
        public void DownloadFaviconAndSaveToDatabase(bool isSecureHttp, string urlDomain, string dataName, Action<string, Exception> addToDebugLog, Action successfullySaved = null)
        {
            var webadress = (isSecureHttp ? "https://" : "http://") + urlDomain;
            
            // A fresh Guid names a temporary file directly under the roaming application data
            // folder, so parallel downloads do not share a file.
            var iconPath = Environment.ExpandEnvironmentVariables(Path.Combine("%appdata%", "FENRANO", Guid.NewGuid().ToString()));

            bool result;
            try
            {
                var fetcher = new Fetcher();
                using (var image = fetcher.FetchClosest(new Uri(webadress), new Size(OptimalFaviconSize, OptimalFaviconSize)))
                {
                    if (image != null)
                    {
                        image.Save(iconPath);
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any fetcher failure is logged and treated like no image found, so the fallback
                // below still runs.
                addToDebugLog?.Invoke("Error using FaviconFetcher - try to use Google Service for favicon download", ex);
                
                result = false;
            }
            
            //Query Google service
            if (!result
                || !File.Exists(iconPath)
                || new FileInfo(iconPath).Length == 0)
            {
                // Reached when the fetcher failed, found nothing, or wrote a missing or empty
                // file; a failure of this download is not caught here.
                var uri = string.Format(FaviconDownloadUrl, urlDomain);

                using (var client = new WebClient())
                {
                    client.DownloadFile(uri, iconPath);
                }
            }


            // An empty file after both attempts means no favicon, and the method returns without
            // saving.
            if (new FileInfo(iconPath).Length == 0)
            {
                return;
            }

            try
            {
                SaveNewDataImage(urlDomain, dataName, iconPath);

                successfullySaved?.Invoke();
            }
            finally
            {
                // The temporary file is removed whether saving succeeded or threw.
                File.Delete(iconPath);    
            }
        }

        /// <summary>
        /// Uploads the icon file under a new file handle, then saves a new data image that
        /// references that handle; the image has no Id, so SaveDataImage adds it. A missing file
        /// returns before any server call.
        /// </summary>
        public void SaveNewDataImage(string url, string dataName, string iconPath)
        {
            if (!File.Exists(iconPath))
            {
                return;
            }

            var iconHandle = Connection.FileOperations.GetFileHandle();

            HandlerManager.GetSession(SessionId).FileHandler
                .UploadFile(iconHandle, iconPath);
                
            var result = SaveDataImage(new JalrotorDataImage
                {
                    Name = dataName,
                    IconFileHandle = iconHandle,
                    SearchValue = url
                });

            // Only an image the server actually saved is announced on the session's aggregators.
            if (result != null)
            {
                CurrentSession.Aggregators.PublishAddEvent(SessionId, result);
            }
        }

        public JalrotorDataImage GetDataImageByDataId(Guid dataId)
        {
            return Connection.DataImageOperations.GetDataImageByDataId(dataId);
        }

        #region Private Methods
        public JalrotorDataImage SearchForDataImage(string searchValue, bool isUrl = true)
        {
            return Connection.DataImageOperations.SearchForDataImage(searchValue, isUrl);
        }

        private JalrotorDataImage AddDataImage(JalrotorDataImage dataImage)
        {
            return Connection.DataImageOperations.AddDataImage(dataImage);
        }

        private JalrotorDataImage UpdateDataImage(JalrotorDataImage dataImage)
        {
            return Connection.DataImageOperations.UpdateDataImage(dataImage);
        }

        #endregion
    }
}
