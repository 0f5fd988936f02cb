using BridaTix.Ribbon;

namespace BridaTix.Services
{
    /// <summary>
    /// Ribbon service for controls shown without a ribbon: every call does nothing.
    /// </summary>
    public class DummyRibbonService : IRibbonService
    {
        public VelrivikRibbonControl VelrivikRibbon { get; set; }

        public void UpdateCommandCanExecute(params string[] names)
        {
        }

        public void UpdateBarItem(string name, UpdateBarItem updateBarItem)
        {
        }

        public void ShowContextualPage(object viewModel)
        {
        }

        public void HideContextualPage(object viewModel)
        {
        }

        public void UpdateGalleryEnabled(string galleryName, bool isEnabled)
        {
        }

        public void FocusSearch()
        {
        }
    }
}
