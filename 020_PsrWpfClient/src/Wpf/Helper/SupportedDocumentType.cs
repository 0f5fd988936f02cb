/*
 * Document types that can be told apart, with Unknown for anything else.
 */
namespace PsrWpfClient.Wpf.Helper
{
    public enum SupportedDocumentType
    {
        DocumentTypeExcel,
        DocumentTypeWord,
        DocumentTypePdf,
        DocumentTypeXml,
        DocumentTypeImage,
        DocumentTypeUnknown
    }
}
