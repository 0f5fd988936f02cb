/*
 * Names actions such as editing, moving, deleting, imports, exports, syncs, links, reports,
 * printing and clipboard copy. Values are implicit from 0 in declaration order, so Edit is 0 and
 * ResetAutologin is 34; inserting a member shifts every later number.
 */
namespace PsrClientLayer.Enums
{
    public enum PsrAction
    {
        Edit,
        Move,
        Duplicate,
        Delete,
        Destroy,
        ProtectPassword,
        ChangeUserType,
        RightInherit,
        ToggleFavorite,
        Reactivate,
        Link,
        DocumentUpload,
        DocumentDownload,
        Import,
        AdImport,
        Export,
        OfflineViewerExport,
        AdSync,
        OfflineSync,
        V7Sync,
        AdSummary,
        ExternalLinkOpenData,
        CreateExternalLink,
        CreateReport,
        ConvertDiscoveryServiceEntries,
        DownloadFavIcon,
        CopyToClipboard,
        CheckCredentials,
        Print,
        ShowNotification,
        Minimize,
        AutomaticLogin,
        RunDiscoveryService,
        RepairCorruptedData,
        ResetAutologin
    }
}
