using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Docking;
using PsrOfflineWpfClient.ViewModel.Base;
using PsrOfflineWpfClient.Wpf.DockingBase;
using DevExpress.Xpf.Docking.Base;
using System.IO;
using System.Windows;

namespace PsrOfflineWpfClient.Wpf.Services
{
    /// <summary>
    ///     Docklayoutmanager Service which is used to to store and restore layout
    /// </summary>
    public class DockLayoutManagerService : ServiceBase, IDockLayoutManagerService
    {
        #region Fields

        /// <summary>
        ///     The dock layout manager dependency property
        /// </summary>
        public static readonly DependencyProperty DockLayoutManagerProperty =
            DependencyProperty.Register("DockLayoutManager", typeof(DockLayoutManager), typeof(DockLayoutManagerService), new PropertyMetadata(null));

        #endregion Fields

        /// <summary>
        ///     Gets or sets the Dock Layout Manager
        /// </summary>
        public DockLayoutManager DockLayoutManager
        {
            get
            {
                return (DockLayoutManager)GetValue(DockLayoutManagerProperty);
            }

            set
            {
                SetValue(DockLayoutManagerProperty, value);
            }
        }

        /// <summary>
        ///     Saves the layout and returns it as a string.
        /// </summary>
        public string GetLayoutStream()
        {
            // The layout is written into memory and the stream rewound, so ReadToEnd starts at the
            // first byte rather than at the end.
            var stream = new MemoryStream();
            DockLayoutManager.SaveLayoutToStream(stream);
            stream.Seek(0, SeekOrigin.Begin);
            return new StreamReader(stream).ReadToEnd();
        }

        /// <summary>
        ///     Restores the layout from its serialized string.
        /// </summary>
        /// <param name="layoutString">The serialized layout.</param>
        public void SetLayoutStream(string layoutString)
        {
            // Null, empty or whitespace input leaves the current layout unchanged.
            if (string.IsNullOrWhiteSpace(layoutString))
            {
                return;
            }

            var stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(layoutString));
            stream.Seek(0, SeekOrigin.Begin);

            // DockLayoutManager must be set before either method is called, since both dereference
            // it.
            DockLayoutManager.RestoreLayoutFromStream(stream);
        }
    }
}
