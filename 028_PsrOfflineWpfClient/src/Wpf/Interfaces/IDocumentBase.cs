/*
 * Contract for a document: initialize it, report activation changes, refresh it, and expose its
 * id, tab image and adjustable scale.
 */
using System.Windows.Media;

namespace PsrOfflineWpfClient.Wpf.Interfaces
{
    public interface IDocumentBase
    {
        void Initialize();

        void ActiveChanged(bool isActive);

        void Refresh();

        string DocumentId { get; }

        ImageSource TabImage { get; }

        double Scale { get; set; }
    }
}
