/*
 * Names the export formats; Csv is the only member.
 */
namespace PsrClientLayer.Base
{
    public enum ExportType
    {
        Csv
    }
}
