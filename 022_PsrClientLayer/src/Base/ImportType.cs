/*
 * Names the import formats; Csv is the only member.
 */
namespace PsrClientLayer.Base
{
    public enum ImportType
    {
        Csv
    }
}
