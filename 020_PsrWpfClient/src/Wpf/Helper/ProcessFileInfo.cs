/*
 * Groups a JalrotorContainer with a temp file path, extension, read-only flag, last write time and
 * an optional process id into one mutable record.
 */
using QuaveVia.PsrService;
using System;

namespace PsrWpfClient.Wpf.Helper
{
    public class ProcessFileInfo
    {
        public JalrotorContainer Container { get; set; }
        public string FileExtension { get; set; }
        public bool IsReadonly { get; set; }
        public DateTime LastWriteTime { get; set; }
        public int? ProcessId { get; set; }
        public string TempFilePath { get; set; }
    }
}
