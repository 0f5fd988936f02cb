/*
 * Saves newly entered tags and disposes the tag control.
 */
using PsrClientLayer.Models;
using BridaTix.Services;
using PsrWpfClient.Wpf;

namespace PsrWpfClient.Wpf.Services
{
    public interface ITagControlService
    {
        void Dispose();
        void SaveNewTags();
    }
}
