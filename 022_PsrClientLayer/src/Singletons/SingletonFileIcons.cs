/*
 * Turns a file extension into a WPF image of the icon Windows associates with that extension,
 * keeping a separate cache for each session. GetInstance returns the session's object.
 * GetIconForExtension answers from the cache, or creates an empty temporary file with the
 * extension, reads its associated icon, deletes the file and converts the icon through a GDI
 * bitmap handle in LoadBitmapSource. DisposeInstance drops the session's object and empties its
 * cache.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using PsrClientLayer.Handler;
using PsrClientLayer.Utils;
using PrisaRio;

namespace PsrClientLayer.Singletons
{
    public class SingletonFileIcons
    {
        [DllImport("gdi32")]
        private static extern int DeleteObject(IntPtr o);

        private ObservableDictionary<string, BitmapSource> _fileIcons;

        private static readonly Dictionary<SessionId, SingletonFileIcons> Instances = new Dictionary<SessionId, SingletonFileIcons>();
        private static readonly object Synclock = new object();

        private SingletonFileIcons()
        {
        }

        private ObservableDictionary<string, BitmapSource> FileIcons
        {
            get { return _fileIcons ?? (_fileIcons = new ObservableDictionary<string, BitmapSource>()); }
        }

        public static SingletonFileIcons GetInstance(SessionId sessionId)
        {
            lock (Synclock)
            {
                // Creates the session's object on the first request, so later calls with the same
                // session share one object and one cache.
                if (!Instances.ContainsKey(sessionId))
                    Instances.Add(sessionId, new SingletonFileIcons());
                return Instances[sessionId];
            }
        }

        public static void DisposeInstance(SessionId sessionId)
        {
            lock (Synclock)
            {
                if (!Instances.ContainsKey(sessionId))
                    return;
                var instance = Instances[sessionId];
                Instances.Remove(sessionId);
                // Clean up resources
                instance?.FileIcons?.Clear();
            }
        }

        public BitmapSource GetIconForExtension(string extension)
        {
            // Lower-casing with the invariant culture makes ".PDF" and ".pdf" share one cache
            // entry. The extension is appended directly to a Guid, so it needs its leading dot:
            // ".pdf" gives "<guid>.pdf", while "pdf" gives a name with no extension at all.
            extension = extension.ToLower(CultureInfo.InvariantCulture);
            if (FileIcons.ContainsKey(extension))
                return FileIcons[extension];

            var stopwatch = new Stopwatch();
            stopwatch.Start();
            var tempPath = Path.GetTempPath();
            var fileToLoad = Path.Combine(tempPath, Guid.NewGuid() + extension);
            try
            {
                // An empty file is enough because the icon depends only on the extension, and
                // Close releases the stream so the file can be read and deleted.
                File.Create(fileToLoad).Close();
            }
            catch (Exception exception)
            {
                PsrTrace.ReportMessage(null, string.Format("Temporary file for getting extension icon for ext \"{0}\" could not be created", extension),
                    exception,
                    PsrTraceCategories.WpfAndUi, EscalationLevels.ErrorMessage);
                // Returns the generic Windows logo without caching it, so the next call for this
                // extension tries again.
                return LoadBitmapSource(SystemIcons.WinLogo.ToBitmap());
            }
            Icon result;
            try
            {
                result = Icon.ExtractAssociatedIcon(fileToLoad);
            }
            catch (Exception exception)
            {
                PsrTrace.ReportMessage(null,
                    string.Format("Getting icon for extension \"{0}\"", extension), exception,
                    PsrTraceCategories.WpfAndUi, EscalationLevels.ErrorMessage);
                result = null;
            }
            finally
            {
                // This runs whether or not extraction succeeded, so no temporary file is left
                // behind.
                File.Delete(fileToLoad);
            }
            // A failed extraction is cached as the Windows logo for this extension.
            if (result == null)
                result = SystemIcons.WinLogo;
            stopwatch.Stop();
            PsrTrace.ReportMessage(null, string.Format("Icon loaded for extension \"{0}\" ({1}ms)", extension, stopwatch.ElapsedMilliseconds), EscalationLevels.NormalMessage, PsrTraceCategories.WpfAndUi);
            return FileIcons[extension] = LoadBitmapSource(result.ToBitmap());
        }

        private BitmapSource LoadBitmapSource(Bitmap image)
        {
            var handle = image.GetHbitmap();
            try
            {
                return Imaging.CreateBitmapSourceFromHBitmap(handle, IntPtr.Zero, Int32Rect.Empty,
                    BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                // GetHbitmap allocates a GDI object that the garbage collector does not free, so
                // the handle is deleted here even if the conversion throws.
                DeleteObject(handle);
            }
        }
    }
}
