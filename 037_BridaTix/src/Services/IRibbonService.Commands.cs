/*
 * Ribbon operations addressed by name: refresh command availability, update bar items and gallery
 * enabling, show or hide a view model's contextual page, and focus search.
 */
using BridaTix.Ribbon;

namespace BridaTix.Services
{
  public partial interface IRibbonService
  {
    void UpdateCommandCanExecute(params string[] names);
    void UpdateBarItem(string name, UpdateBarItem updateBarItem);
    void ShowContextualPage(object viewModel);
    void HideContextualPage(object viewModel);
    void UpdateGalleryEnabled(string galleryName, bool isEnabled);

    void FocusSearch();
  }
}
