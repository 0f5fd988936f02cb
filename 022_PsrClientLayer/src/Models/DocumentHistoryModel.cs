/*
 * Sets up document history by passing the document history type to the base model, and turns known
 * field identifiers into localized document labels. Any other identifier is returned unchanged.
 */
using System;
using AlleLio.Language;

namespace PsrClientLayer.Models {
  public class DocumentHistoryModel : ContainerHistoryModel {
    public DocumentHistoryModel(Guid dataId) : base(dataId, HistoryType.HistoryTypeDocuments) { }

    public static string GetDocumentHistoryItemResource(string id) {
      if (id == GuidNameFieldName) {
        return HistoryViewResource.DocumentName;
      }

      if (id == GuidDescriptionFieldName) {
        return HistoryViewResource.DocumentDescription;
      }

      if (id == GuidSizeFieldName) {
        return HistoryViewResource.DocumentSize;
      }

      return id;
    }

    /// <summary>
    /// The override is empty, so disposal adds nothing beyond the base model.
    /// </summary>
    protected override void DisposeModel() { }
  }
}
