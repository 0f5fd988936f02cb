/*
 * Caches, per session, the Windows shell's type description for file extensions. GetInstance
 * creates one instance per SessionId under a shared lock, and DisposeInstance removes it and
 * empties its cache. GetFileTypeDescription lowercases the extension and returns a cached entry
 * when one exists. Otherwise it asks SHGetFileInfo, times and traces the call, and caches the
 * result, including null.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using PsrClientLayer.Handler;
using PsrClientLayer.Utils;
using PrisaRio;

namespace PsrClientLayer.Singletons
{
    public class TaskCanceledException : System.Exception
    {
        public TaskCanceledException() : base()
        {
        }
    }

    public class SingletonFileTypeDescription
    {
        private ObservableDictionary<string, string> _fileTypeDescriptions;

        [DllImport("shell32")]
        private static extern System.IntPtr SHGetFileInfo(string pszPath, 
            uint dwFileAttributes,
            out Shfileinfo psfi,
            uint cbFileInfo,
            uint flags);

        
        private SingletonFileTypeDescription()
        {            
        }

        private ObservableDictionary<string, string> FileTypeDescriptions
        {
            get
            {
                // The cache is created on first use, so an instance that is never queried holds no
                // dictionary.
                return _fileTypeDescriptions ?? (_fileTypeDescriptions = new ObservableDictionary<string, string>());
            }
        }




        private static readonly Dictionary<SessionId, SingletonFileTypeDescription> Instances =
        new Dictionary<SessionId, SingletonFileTypeDescription>();

        private static readonly object Synclock = new object();

        public static SingletonFileTypeDescription GetInstance(SessionId sessionId)
        {
            lock (Synclock)
            {
                if (!Instances.ContainsKey(sessionId))
                {
                    Instances.Add(sessionId, new SingletonFileTypeDescription());
                }

                return Instances[sessionId];
            }
        }

        public static void DisposeInstance(SessionId sessionId)
        {
            lock (Synclock)
            {
                if (!Instances.ContainsKey(sessionId))
                {
                    return;
                }

                var instance = Instances[sessionId];
                Instances.Remove(sessionId);
                // Clearing after removal means any caller still holding the old instance sees an
                // empty cache and repopulates it on demand.
                instance.FileTypeDescriptions.Clear();

            }
        }
        private const uint FileAttributeNormal = 0x00000080;
        private const uint ShgfiTypename = 0x000000400;
        private const uint ShgfiUsefileattributes = 0x000000010;
        /// <summary>
        /// Field order and fixed string sizes mirror the shell's SHFILEINFO layout so the out
        /// parameter marshals correctly; only szTypeName is read.
        /// </summary>
        private struct Shfileinfo
        {
            private readonly System.IntPtr hIcon;
            private readonly int iIcon;
            private readonly uint dwAttributes;
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 260)]
            private readonly string szDisplayName;

            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 80)]
            public readonly string szTypeName;
        }
        public string GetFileTypeDescription(string fileExtension)
        {
            // Invariant lowercasing makes ".PDF" and ".pdf" share one cache entry.
            fileExtension = fileExtension.ToLower(CultureInfo.InvariantCulture);
            if (FileTypeDescriptions.ContainsKey(fileExtension))
            {
                return FileTypeDescriptions[fileExtension];
            }

            var sw = new Stopwatch();
            sw.Start();
            // With the use-file-attributes flag and the normal-file attribute, the shell resolves
            // the type from the extension alone, so no file needs to exist at that path.
            var shell = SHGetFileInfo(fileExtension, FileAttributeNormal, out var shinfo, (uint) System.Runtime.InteropServices.Marshal.SizeOf(typeof(Shfileinfo)),
                ShgfiTypename | ShgfiUsefileattributes);
            // A zero return means the lookup failed; the null is still cached, so a later call for
            // the same extension returns null without asking the shell again.
            var retVal = System.IntPtr.Zero == shell ? null : shinfo.szTypeName;
            sw.Stop();
            PsrTrace.ReportMessage(null, $"Type description loaded for extension \"{fileExtension}\" ({sw.ElapsedMilliseconds}ms)", EscalationLevels.VerboseMessage, PsrTraceCategories.Data);
            return FileTypeDescriptions[fileExtension] = retVal;

        }
    }
}
