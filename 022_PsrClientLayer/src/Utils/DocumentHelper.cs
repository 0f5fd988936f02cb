/*
 * Moves document contents between encrypted containers and local files. A download looks up the
 * container's encrypted file and the caller's legitimate data rights, and turns those rights into
 * a passphrase with the current user key. It then decrypts to a file or a memory stream and
 * deletes the encrypted file. Uploads and property updates act only when the local file was
 * written after a given date, and they require write rights. Both then reload the container,
 * invoke the success callback and publish an edit event on the UI thread.
 */
using TorsaRo;
using JalrotorExceptionLib;
using PsrClientLayer.Base;
using PsrClientLayer.Extensions;
using PsrClientLayer.Handler;
using AlleLio.Language;
using MtoSerializationLib;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PsrClientLayer.Utils
{
    public static class DocumentHelper
    {
        /// <summary>
        /// One generator shared by the class and used only by GetNewFileName to draw file name
        /// suffixes.
        /// </summary>
        private static readonly Random Random = new Random();

        /// <summary>
        /// Builds a path in the session's storage folder from the name, a random number from 10000
        /// to 99999 and the document type appended as it is. For "Report" and ".pdf" this gives
        /// something like Report_48213.pdf. It does not check whether that file already exists.
        /// </summary>
        private static string GetNewFileName(
            HandlerSession session,
            string containerName,
            string containerDocumentType)
        {
            return Path.Combine(
                session.FileHandler.GetStorageFolder(),
                $"{containerName}_{Random.Next(10000, 100000)}{containerDocumentType}");
        }

        /// <summary>
        /// Decrypts the container's file to filePath and returns that path. Without filePath, a
        /// fresh name in the storage folder is used. Returns an empty string for a null or empty-id
        /// container, a missing container file, or no data rights. Throws JalrotorExceptionRight when
        /// the user key yields no passphrase.
        /// </summary>
        public static String DownloadFile(
            SessionId sessionId,
            JalrotorContainer container,
            Boolean isReadOnly,
            String filePath = null)
        {
            // A missing container or an empty id ends the download with an empty string before any
            // session is looked up.
            if (container == null || container.Id == Guid.Empty)
            {
                return String.Empty;
            }

            var session = HandlerManager.GetSession(sessionId);
            var containerFile = session.ContainerHandler.GetContainerFile(container.Id);

            if (String.IsNullOrEmpty(containerFile))
                return String.Empty;

            var dataRights = session.RightHandler.GetLegitimateDataRights(container.Id).ToList();

            // Having no legitimate data rights returns an empty string rather than throwing,
            // unlike a passphrase that cannot be recovered below.
            if (dataRights.Count == 0)
            {
                return String.Empty;
            }

            // The current user's key decrypts the data rights into the container passphrase, and
            // null means no passphrase came out of them.
            var passphrase =
                session.Connection.CurrentUserKey.DecryptDataRight(dataRights);

            if (passphrase == null)
            {
                throw new JalrotorExceptionRight(ExceptionResource.RightKeyMissing);
            }

            // Only a blank filePath is replaced by a generated name, and a given path is passed on
            // unchecked.
            if (String.IsNullOrWhiteSpace(filePath))
            {
                filePath =
                    GetNewFileName(
                        session,
                        CleanFileName(container.Name),
                        container.DocumentType);

                // Draws new random names until one is free, since a five-digit suffix can repeat.
                while (File.Exists(filePath))
                {
                    filePath =
                        GetNewFileName(
                            session,
                            CleanFileName(container.Name),
                            container.DocumentType);
                }
            }

            // The plain file has to exist here before its attributes are read below.
            JalrotorEncryption.DecryptFileWithPrivateKey(passphrase, containerFile, filePath);

            if (isReadOnly)
            {
                var attributes = File.GetAttributes(filePath);
                // Adds ReadOnly to the file's existing attributes instead of replacing them.
                File.SetAttributes(filePath, attributes | FileAttributes.ReadOnly);
            }
            // Removes the encrypted container file once the plain copy is written; if decryption
            // throws, this line is not reached.
            File.Delete(containerFile);

            return filePath;
        }

        /// <summary>
        /// Runs the same checks and passphrase steps as DownloadFile but decrypts into memory. It
        /// returns null where DownloadFile returns an empty string, and it creates no plain file on
        /// disk.
        /// </summary>
        public static MemoryStream DownloadFileStream(SessionId sessionId, JalrotorContainer container)
        {
            if (container == null || container.Id == Guid.Empty)
            {
                return null;
            }

            var session = HandlerManager.GetSession(sessionId);
            var containerFile = session.ContainerHandler.GetContainerFile(container.Id);

            if (String.IsNullOrEmpty(containerFile))
                return null;

            var dataRights = session.RightHandler.GetLegitimateDataRights(container.Id)?.ToList();

            if (dataRights?.Count == 0)
            {
                return null;
            }

            var passphrase = session.Connection.CurrentUserKey.DecryptDataRight(dataRights);

            if (passphrase == null)
            {
                throw new JalrotorExceptionRight(ExceptionResource.RightKeyMissing);
            }

            var stream = JalrotorEncryption.DecryptFileWithPrivateKeyToMemoryStream(passphrase, containerFile);
            // The encrypted container file is deleted after the stream has been filled.
            File.Delete(containerFile);

            return stream;
        }

        /// <summary>
        /// Hands the data id to the session's document handler, which returns the containers linked
        /// to it.
        /// </summary>
        public static List<JalrotorContainer> GetLinkedDocuments(SessionId sessionId, Guid dataId)
        {
            return HandlerManager.GetSession(sessionId).DocumentHandler.GetLinkedDocuments(dataId);
        }

        /// <summary>
        /// Reports whether the file is larger than the allowed document size, and a missing file
        /// counts as not too large. The limit is the smaller of 100 MiB and the option value in
        /// MiB. So MaxDocumentSizeMb 20 gives 20,971,520 bytes, while 250 is capped at 104,857,600
        /// bytes.
        /// </summary>
        private static Boolean IsFileSizeTooLarge(HandlerSession session, String fileName)
        {
            if (!File.Exists(fileName))
            {
                return false;
            }

            var maxDocSize = Math.Min((1024 * 1024) * 100, session.OptionHandler.MaxDocumentSizeMb * 1024 * 1024);
            var fileInfo = new FileInfo(fileName);
            return fileInfo.Length > maxDocSize;
        }

        /// <summary>
        /// Uploads a changed local file as the new encrypted content of a document container.
        /// Nothing happens when the file is missing or its last write time is not later than
        /// originalFileChangeDate.
        /// </summary>
        public static void UploadFile(
            SessionId sessionId,
            JalrotorContainer container,
            String fileName,
            DateTime originalFileChangeDate, Action onInsufficientRights,
            Action<JalrotorContainer> fileSavingStarted,
            Action<JalrotorContainer> fileSavedSuccessfully)
        {
            if (!File.Exists(fileName))
            {
                return;
            }

            var session = HandlerManager.GetSession(sessionId);
            var currentChangeDate = File.GetLastWriteTime(fileName);

            if (currentChangeDate > originalFileChangeDate)
            {
                // A file handle is requested before any validation, and an empty handle ends the
                // upload silently.
                var fileHandle = session.FileHandler.GetFileHandle();

                if (fileHandle == Guid.Empty)
                {
                    return;
                }

                if (IsFileSizeTooLarge(session, fileName))
                {
                    throw new JalrotorException("File too big", JalrotorExceptionCode.FileTooLarge);
                }

                if (!File.Exists(fileName))
                {
                    throw new Exception("process_ChangeDetection: File Not Found");
                }

                if (container == null)
                {
                    // ReSharper disable once NotResolvedInText
                    throw new ArgumentNullException("container", "process_ChangeDetection: No Container");
                }

                if (container.ContainerType != JalrotorContainerType.ContainerDocument)
                {
                    throw new Exception("process_ChangeDetection: Wrong Container Type");
                }

                if (container.PublicKey == null)
                {
                    throw new Exception("process_ChangeDetection: No Public Key");
                }

                // Missing write rights are reported only through onInsufficientRights, without an
                // exception.
                if (!container.CheckRights(sessionId, Rights.RightWrite))
                {
                    onInsufficientRights?.Invoke();
                    return;
                }

                // This callback is raised before any content changes. If encryption or upload
                // throws afterwards, fileSavedSuccessfully is never called.
                fileSavingStarted?.Invoke(container);

                // The container takes the file's last write time and its current byte length as
                // its timestamp and document size.
                container.TimeStamp = currentChangeDate;

                long fileSize = (new FileInfo(fileName))?.Length ?? 0L;
                container.DocumentSize = fileSize;

                // The encrypted copy goes to a temporary file in the storage folder named by a new
                // GUID, and it is deleted after the upload.
                var tempFilename = Path.Combine(session.FileHandler.GetStorageFolder(), Guid.NewGuid().ToString());
                JalrotorEncryption.EncryptFileWithPublicKey(container.PublicKey, fileName, tempFilename);
                session.FileHandler.UploadFile(fileHandle, tempFilename);
                File.Delete(tempFilename);
                
                // Binds the uploaded content to the container through the handle obtained at the
                // start.
                session.ContainerHandler.UpdateContainerFileHandle(container, fileHandle);

                // Reloads the container so that the callback and the edit event see the stored
                // state rather than the local object.
                container = session.ContainerHandler.GetContainer(container.Id);
                fileSavedSuccessfully?.Invoke(container);

                // The edit event is published on the UI thread, and nothing is published when no
                // aggregators are set.
                PsrBindableBase.RunOnUiThread(() =>
                {
                    CurrentSession.Aggregators?.PublishEditEvent(sessionId, container);
                });
            }
        }

        /// <summary>
        /// Stores the file's properties as JSON metadata on the container without uploading any
        /// content. It uses the same change-date gate as UploadFile. Missing write rights end it
        /// silently with no callback, and it does not touch TimeStamp.
        /// </summary>
        public static void UpdateDocumentProperties(
            SessionId sessionId,
            JalrotorContainer container,
            String fileName,
            DateTime originalFileChangeDate,
            Action<JalrotorContainer> fileInfoSavedSuccessfully)
        {
            if (!File.Exists(fileName))
            {
                return;
            }

            var session = HandlerManager.GetSession(sessionId);
            var currentChangeDate = File.GetLastWriteTime(fileName);

            if (currentChangeDate > originalFileChangeDate)
            {
                if (!File.Exists(fileName))
                {
                    throw new Exception("UpdateDocumentProperties: File Not Found");
                }

                if (container == null)
                {
                    // ReSharper disable once NotResolvedInText
                    throw new ArgumentNullException("container", "UpdateDocumentProperties: No Container");
                }

                if (container.ContainerType != JalrotorContainerType.ContainerDocument)
                {
                    throw new Exception("UpdateDocumentProperties: Wrong Container Type");
                }

                if (!container.CheckRights(sessionId, Rights.RightWrite))
                {
                    return;
                }

                // File properties come from the session's file handler and are serialized into
                // DocumentMeta, together with the new byte size, before UpdateContainer saves
                // them.
                var fileInfo = session.FileHandler.GetFileProperties(fileName);

                long fileSize = (new FileInfo(fileName))?.Length ?? 0L;
                container.DocumentSize = fileSize;

                container.DocumentMeta = JsonSerializer.SerializeObject(fileInfo);
                session.ContainerHandler.UpdateContainer(container);

                container = session.ContainerHandler.GetContainer(container.Id);
                fileInfoSavedSuccessfully?.Invoke(container);

                PsrBindableBase.RunOnUiThread(() =>
                {
                    CurrentSession.Aggregators?.PublishEditEvent(sessionId, container);
                });
            }
        }

        /// <summary>
        /// Removes each character that Path.GetInvalidFileNameChars lists for the platform, one
        /// Replace per character. On Windows, "Q1: Plan/Draft" becomes "Q1 PlanDraft". A null
        /// fileName makes the first Replace throw.
        /// </summary>
        public static string CleanFileName(string fileName)
        {
            var result = Path
                               .GetInvalidFileNameChars()
                               .Aggregate(
                                   fileName,
                                   (current, c) => current.Replace(c.ToString(), string.Empty));
            return result;
        }
    }
}
