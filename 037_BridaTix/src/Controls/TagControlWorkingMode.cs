using DevExpress.Mvvm;
using BridaTix.Services;

namespace BridaTix.Controls
{
  /// <summary>
  /// Selects where the tag selection control takes its tags from.
  /// </summary>
  public enum TagControlWorkingMode
  {
    /// <summary>
    /// The tag selection is working with the server as source
    /// </summary>
    WorkingModeLive,

    /// <summary>
    /// The tag selection is working inMemory as source
    /// </summary>
    WorkingModeMemory,

    /// <summary>
    /// The tag selection is working vor searching
    /// </summary>
    WorkingModeSearch,
  }
}
