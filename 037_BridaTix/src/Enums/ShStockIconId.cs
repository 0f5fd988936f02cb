using System;

namespace BridaTix.Enums
{
  /// <summary>Describes the stock icon IDs</summary>
  public enum ShStockIconId : uint
  {
    /// <summary>Document of a type with no associated application.</summary>
    SiidDocNoAssoc = 0,

    /// <summary>Document of a type with an associated application.</summary>
    SiidDocAssoc = 1,

    /// <summary>Generic application with no custom icon.</summary>
    SiidApplication = 2,

    /// <summary>Folder (generic, unspecified state).</summary>
    SiidFolder = 3,

    /// <summary>Folder (open).</summary>
    SiidFolderOpen = 4,

    /// <summary>5.25-inch floppy disk drive.</summary>
    SiidDrive525 = 5,

    /// <summary>3.5-inch floppy disk drive.</summary>
    SiidDrive35 = 6,

    /// <summary>Removable drive.</summary>
    SiidDriveRemove = 7,

    /// <summary>Fixed drive (hard disk).</summary>
    SiidDriveFixed = 8,

    /// <summary>Network drive (connected).</summary>
    SiidDriveNet = 9,

    /// <summary>Network drive (disconnected).</summary>
    SiidDriveNetDisabled = 10,

    /// <summary>CD drive.</summary>
    SiidDriveCd = 11,

    /// <summary>RAM disk.</summary>
    SiidDriveRam = 12,

    /// <summary>The entire network</summary>
    SiidWorld = 13,

    /// <summary>A computer on the network</summary>
    SiidServer = 15,

    /// <summary>A local printer or print destination</summary>
    SiidPrinter = 16,

    /// <summary>The Network virtual folder</summary>
    SiidMyNetwork = 17,

    /// <summary>Find</summary>
    SiidFind = 22,

    /// <summary>Help</summary>
    SiidHelp = 23,

    /// <summary>Overlay for shared items</summary>
    SiidShare = 28,

    /// <summary>Overlay for shortcuts to items</summary>
    SiidLink = 29,

    /// <summary>Overlay for slow items</summary>
    SiidSlowFile = 30,

    /// <summary>Empty recycle bin</summary>
    SiidRecycler = 31,

    /// <summary>Full recycle bin</summary>
    SiidRecyclerFull = 32,

    /// <summary>Audio CD Media</summary>
    SiidMediaCdAudio = 40,

    /// <summary>Security lock</summary>
    SiidLock = 47,

    /// <summary>AutoList</summary>
    SiidAutoList = 49,

    /// <summary>Network printer</summary>
    SiidPrinterNet = 50,

    /// <summary>Server share</summary>
    SiidServerShare = 51,

    /// <summary>Fax printer</summary>
    SiidPrinterFax = 52,

    /// <summary>Network fax printer</summary>
    SiidPrinterFaxNet = 53,

    /// <summary>Print to File</summary>
    SiidPrinterFile = 54,

    /// <summary>Stack</summary>
    SiidStack = 55,

    /// <summary>Media Super Video CD</summary>
    SiidMediaSvCd = 56,

    /// <summary>A folder that contains only subfolders as child items</summary>
    SiidStuffEdFolder = 57,

    /// <summary>Unknown drive type</summary>
    SiidDriveUnknown = 58,

    /// <summary>DVD Drive</summary>
    SiidDriveDvd = 59,

    /// <summary>DVD Media</summary>
    SiidMediaDvd = 60,

    /// <summary>DVD-RAM Media</summary>
    SiidMediaDvdRam = 61,

    /// <summary>DVD-RW Media</summary>
    SiidMediaDvdRw = 62,

    /// <summary>DVD-R Media</summary>
    SiidMediaDvdR = 63,

    /// <summary>DVD-ROM Media</summary>
    SiidMediaDvdRom = 64,

    /// <summary>CD+ (Enhanced CD) Media</summary>
    SiidMediaCdAudioPlus = 65,

    /// <summary>CD-RW Media</summary>
    SiidMediaCdRw = 66,

    /// <summary>CD-R Media</summary>
    SiidMediaCdR = 67,

    /// <summary>A writable CD in the process of being burned</summary>
    SiidMediaCdBurn = 68,

    /// <summary>Blank writable CD Media</summary>
    SiidMediaBlankCd = 69,

    /// <summary>CD-ROM Media</summary>
    SiidMediaCdrom = 70,

    /// <summary>An audio file</summary>
    SiidAudioFiles = 71,

    /// <summary>An image file</summary>
    SiidImageFiles = 72,

    /// <summary>A video file</summary>
    SiidVideoFiles = 73,

    /// <summary>A mixed file</summary>
    SiidMixedFiles = 74,

    /// <summary>Folder back</summary>
    SiidFolderBack = 75,

    /// <summary>Folder front</summary>
    SiidFolderFront = 76,

    /// <summary>Security shield</summary>
    SiidShield = 77,

    /// <summary>Warning</summary>
    SiidWarning = 78,

    /// <summary>Informational</summary>
    SiidInfo = 79,

    /// <summary>Error</summary>
    SiidError = 80,

    /// <summary>Key / Secure</summary>
    SiidKey = 81,

    /// <summary>Software</summary>
    SiidSoftware = 82,

    /// <summary>Rename</summary>
    SiidRename = 83,

    /// <summary>Delete</summary>
    SiidDelete = 84,

    /// <summary>Audio DVD Media</summary>
    SiidMediaAudioDvd = 85,

    /// <summary>Movie DVD Media</summary>
    SiidMediaMovieDvd = 86,

    /// <summary>Enhanced CD Media</summary>
    SiidMediaEnhancedCd = 87,

    /// <summary>Enhanced DVD Media</summary>
    SiidMediaEnhancedDvd = 88,

    /// <summary>HD-DVD Media</summary>
    SiidMediaHddvd = 89,

    /// <summary>BluRay Media</summary>
    SiidMediaBluray = 90,

    /// <summary>Video CD</summary>
    SiidMediaVcd = 91,

    /// <summary>DVD+R Media</summary>
    SiidMediaDvdPlusR = 92,

    /// <summary>DVD+RW Media</summary>
    SiidMediaDvdPlusRw = 93,

    /// <summary>A desktop computer</summary>
    SiidDesktopPc = 94,

    /// <summary>A mobile computer (laptop)</summary>
    SiidMobilePc = 95,

    /// <summary>Users</summary>
    SiidUsers = 96,

    /// <summary>Smart Media</summary>
    SiidMediaSmartMedia = 97,

    /// <summary>Compact Flash</summary>
    SiidMediaCompactFlash = 98,

    /// <summary>A cell phone</summary>
    SiidDeviceCellphone = 99,

    /// <summary>A camera</summary>
    SiidDeviceCamera = 100,

    /// <summary>A video camera</summary>
    SiidDeviceVideocamera = 101,

    /// <summary>An audio player</summary>
    SiidDeviceAudioplayer = 102,

    /// <summary>Connect to network</summary>
    SiidNetworkConnect = 103,

    /// <summary>The Internet</summary>
    SiidInternet = 104,

    /// <summary>ZIP file</summary>
    SiidZipFile = 105,

    /// <summary>Settings</summary>
    SiidSettings = 106,

    /// <summary>HDDVD Drive</summary>
    SiidDriveHddvd = 132,

    /// <summary>BluRay Drive</summary>
    SiidDriveBd = 133,

    /// <summary>BluRay ROM Media</summary>
    SiidMediaHddvdRom = 134,

    /// <summary>BluRay R Media</summary>
    SiidMediaHddvdR = 135,

    /// <summary>BluRay RAM Media</summary>
    SiidMediaHddvdRam = 136,

    /// <summary>Unknown media Type</summary>
    SiidMediaBdRom = 137,

    /// <summary>Unknown media Type</summary>
    SiidMediaBdR = 138,

    /// <summary>Unknown media Type</summary>
    SiidMediabDre = 139,

    /// <summary>Geometric shape showing drives</summary>
    SiidClusteredDrive = 140,

    /// <summary>Max items</summary>
    SiidMaxIcons = 175,
  }
}
