/*
 * Plain data holder pairing a title string with an untyped content object.
 */
using System.Windows.Controls;

namespace PsrWpfClient.Wpf.DockingBase
{
    /// <summary>
    ///     Document
    /// </summary>
    public class DocumentData
    {
        public string Title { get; set; }

        public object Content { get; set; }
    }
}
