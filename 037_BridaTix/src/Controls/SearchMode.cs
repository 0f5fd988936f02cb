/*
 * Mode passed to ITagActions.SearchTags choosing how a search string is matched.
 */
namespace BridaTix.Controls
{
  public enum SearchMode
  {
    StartsWith = 0,
    Full = 1,
    Exact = 2,
  }
}
