/*
 * History kinds with explicit values: passwords 0, documents 1.
 */
namespace PsrClientLayer.Models
{
    public enum HistoryType
    {
        HistoryTypePassword = 0,
        HistoryTypeDocuments = 1
    }
}
