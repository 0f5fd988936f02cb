using System.Windows;

namespace JalrotorClipboardLib
{
    public static class ClipboardHelper
    {
        /// <summary>
        /// With bypassWindowsClipboardHistory the text is marked with the formats Windows reads to
        /// keep it out of the clipboard history and cloud clipboard.
        /// </summary>
        public static void CopyToClipboard(string text, bool bypassWindowsClipboardHistory = false)
        {
            var data = new DataObject(DataFormats.UnicodeText, text ?? string.Empty);
            if (bypassWindowsClipboardHistory)
            {
                data.SetData("ExcludeClipboardContentFromMonitorProcessing", new System.IO.MemoryStream(new byte[4]));
                data.SetData("CanIncludeInClipboardHistory", new System.IO.MemoryStream(new byte[4]));
                data.SetData("CanUploadToCloudClipboard", new System.IO.MemoryStream(new byte[4]));
            }

            Clipboard.SetDataObject(data, true);
        }
    }
}
