using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using JalrotorExceptionLib;
using AlleLio.Language;
using PsrClientLayer.Base;
using PsrClientLayer.Handler;
using PsrClientLayer.Utils;
using QuaveVia.PsrService;
using System.Threading.Tasks;
using PsrWpfClient.ExceptionHandling;

namespace PsrWpfClient.Wpf.Helper
{
    /// <summary>
    /// Opens documents outside the client: a stored document is decrypted to the session storage
    /// folder and opened in its default program; a link opens its path.
    /// </summary>
    public static class DocumentsHelper
    {
        // Watchers of opened documents stay referenced for the life of the client.
        private static readonly List<FileSystemWatcher> Watchers = new List<FileSystemWatcher>();

        /// <summary>
        /// Downloads in the background. A read-only copy gets the read-only attribute; otherwise
        /// every save of the opened file is uploaded as the document's new content.
        /// </summary>
        public static void DownloadAndOpen(JalrotorContainer container, bool isReadOnly = true)
        {
            var sessionId = App.Client.SessionId;
            Task.Run(() =>
            {
                try
                {
                    var fileName = DocumentHelper.DownloadFile(sessionId, container, isReadOnly);
                    if (string.IsNullOrEmpty(fileName))
                    {
                        return;
                    }

                    var fileChangeDate = File.GetLastWriteTime(fileName);
                    Process.Start(fileName);
                    if (!isReadOnly)
                    {
                        UploadOnChange(sessionId, container, fileName, fileChangeDate);
                    }
                }
                catch (Exception ex)
                {
                    PsrBindableBase.RunOnUiThread(() => ExceptionNotificationHelper.ShowMessage(ex));
                }
            });
        }

        private static void UploadOnChange(SessionId sessionId, JalrotorContainer container, string fileName, DateTime fileChangeDate)
        {
            var watcher = new FileSystemWatcher(Path.GetDirectoryName(fileName), Path.GetFileName(fileName));
            FileSystemEventHandler upload = (sender, args) =>
            {
                lock (watcher)
                {
                    try
                    {
                        DocumentHelper.UploadFile(sessionId, container, fileName, fileChangeDate,
                            () => PsrBindableBase.RunOnUiThread(() => ExceptionNotificationHelper.ShowMessage(new JalrotorExceptionRight(ExceptionResource.RightInsufficientRight))),
                            null,
                            savedContainer =>
                            {
                                container = savedContainer;
                                fileChangeDate = File.GetLastWriteTime(fileName);
                            });
                    }
                    catch (Exception ex)
                    {
                        PsrBindableBase.RunOnUiThread(() => ExceptionNotificationHelper.ShowMessage(ex));
                    }
                }
            };
            watcher.Changed += upload;
            watcher.Renamed += (sender, args) => upload(sender, args);
            watcher.EnableRaisingEvents = true;
            lock (Watchers)
            {
                Watchers.Add(watcher);
            }
        }

        /// <summary>
        /// Opens the path of a linked document in its default program.
        /// </summary>
        public static void OpenInDefaultProgram(JalrotorContainer container)
        {
            Process.Start(container.DocumentPath);
        }

        public static void ShowDocumentInExplorer(JalrotorContainer container)
        {
            Process.Start("explorer.exe", $"/select,\"{container.DocumentPath}\"");
        }

        /// <summary>
        /// Chooses the viewer by the file extension, in any casing.
        /// </summary>
        public static SupportedDocumentType GetDocumentType(string fileName)
        {
            switch (Path.GetExtension(fileName)?.ToLowerInvariant())
            {
                case ".pdf":
                    return SupportedDocumentType.DocumentTypePdf;
                case ".xlsx":
                case ".xlsm":
                case ".xls":
                case ".xltx":
                case ".xltm":
                case ".xlt":
                case ".csv":
                    return SupportedDocumentType.DocumentTypeExcel;
                case ".docx":
                case ".doc":
                case ".odt":
                case ".rtf":
                case ".txt":
                    return SupportedDocumentType.DocumentTypeWord;
                case ".xml":
                case ".xaml":
                    return SupportedDocumentType.DocumentTypeXml;
                case ".png":
                case ".jpg":
                case ".jpeg":
                case ".bmp":
                case ".gif":
                case ".tif":
                case ".tiff":
                case ".ico":
                    return SupportedDocumentType.DocumentTypeImage;
                default:
                    return SupportedDocumentType.DocumentTypeUnknown;
            }
        }
    }
}
