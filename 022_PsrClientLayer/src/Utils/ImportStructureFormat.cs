/*
 * Four import formats: a folder structure or CSV, each in two source layouts.
 */
namespace PsrClientLayer.Utils
{
    public enum ImportStructureFormat
    {
        ImportFolderStructureKeePass,
        ImportFolderStructureV7,
        ImportStructureCsvKeePass,
        ImportStructureCsvV7,
    }
}
