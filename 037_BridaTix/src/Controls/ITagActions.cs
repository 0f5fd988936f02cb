/*
 * Contract a tag control uses to create, compare, search, color and describe tag items, which it
 * handles only as object. Items can be held in memory through CreateNewInMemoryItem,
 * AddInMemoryItem and RemoveInMemoryItem and later written out by SaveInMemoryItems, which returns
 * a list; a ribbon service is exposed as well.
 */
using System.Collections;
using System.Threading.Tasks;
using BridaTix.Services;

namespace BridaTix.Controls
{
  public interface ITagActions
  {
    object AddNewTagItemByName(string tagName);

    object AddNewTagForInMemoryTag(object tagItem);

    void DecrementUsage(object tagItem);

    IList OpenTagManagement(bool takeSelectedTags);

    bool TagItemNameEquals(object firstTagItem, string secondTagName);

    bool TagItemNameEquals(object firstTagItem, object secondTagItem);

    bool IsNewTag(object tagItem);

    IList SearchTags(string searchString, SearchMode searchMode);

    void UpdateTagList(object tagItem);

    IList GetTagItemsToWorkWith();

    object ChangeDescriptionInDialog(object tagItem);

    object CreateNewInMemoryItem(string tagName);

    void AddInMemoryItem(object tagItem);

    void RemoveInMemoryItem(object tagItem);

    int GetTagColor(object tagItem);

    void SetTagColor(object tagItem, int colorValue);

    IList SaveInMemoryItems();

    Task<bool> ShowTagManagementButton();

    IRibbonService RibbonService { get; }
  }
}
