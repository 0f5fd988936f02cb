/*
 * Contract for documents: prepare, initialize, react to activation and refresh, plus an ID, a tab
 * image and a settable scale.
 */
using System.Windows.Media;

namespace PsrWpfClient.Wpf.Interfaces
{
    public interface IDocumentBase
    {
        bool Prepare();
        void Initialize();
        void ActiveChanged(bool isActive);
        void Refresh();
        string DocumentId { get; }

        ImageSource TabImage { get; }
        double Scale { get; set; }
    }
}
