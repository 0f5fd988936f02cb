  /*
   * Pairs one container item's history record with a text describing its changes.
   */
  using QuaveVia.PsrService;

namespace PsrClientLayer.Models {
    public class ContainerItemHistoryChanges {
    public ContainerItemHistory History { get; set; }

    public string Changes { get; set; }
  }
}
