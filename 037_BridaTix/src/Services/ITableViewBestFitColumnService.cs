/*
 * Sizes a table view's columns to fit their content on request.
 */
namespace BridaTix.Services
{
  public interface ITableViewBestFitColumnService
  {
    void BestFitColumns();
  }
}
