/*
 * Highlights the differences between two history snapshots by changing row brushes. Compare first
 * walks the primary snapshot's item histories and matches them by CompareItemId. A row with no
 * counterpart, or one that HistoryCompare reports as different, is coloured light sky blue, and a
 * differing counterpart gets the compare colour. A second pass gives the compare colour to
 * compare-side rows whose name has no match on the primary side.
 */
using System;
using System.Linq;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PrisaRio;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models {
  public class PasswordHistoryCompareModel {
    private readonly ContainerHistoryBinding _history;
    private readonly ContainerHistoryBinding _compareHistory;

    public PasswordHistoryCompareModel(ContainerHistoryBinding history, ContainerHistoryBinding compareHistory) {
      _history = history;
      _compareHistory = compareHistory;
    }

    public void Compare() {
      // If either snapshot has no item histories, Compare stops before changing any brush.
      if (_history?.History?.ItemHistoryBindings == null) {
        return;
      }

      if (_compareHistory?.History?.ItemHistoryBindings == null) {
        return;
      }

      foreach (var historyItem in _history.History.ItemHistoryBindings) {
        var compareItem = _compareHistory.History.ItemHistoryBindings.FirstOrDefault(i => i.CompareItemId == historyItem.CompareItemId);

        // When an item is absent from the compare snapshot, only its primary-side row is
        // highlighted.
        if (compareItem == null) {
          var item = GetBindingForHistoryItem(historyItem.ContainerItem.Id, _history);

          if (item != null) {
            item.BackgroundBrush = System.Windows.Media.Brushes.LightSkyBlue;
          }
        }
        else if (!historyItem.ContainerItem.HistoryCompare(compareItem.ContainerItem)) {
          var item = GetBindingForHistoryItem(historyItem.ContainerItem.Id, _history);

          if (item != null) {
            item.BackgroundBrush = System.Windows.Media.Brushes.LightSkyBlue;
          }

          var compareItemBinding = GetBindingForHistoryItem(compareItem.ContainerItem.Id, _compareHistory);

          if (compareItemBinding != null) {
            compareItemBinding.BackgroundBrush = new System.Windows.Media.SolidColorBrush(_compareHistory.CompareColor);
          }
        }
      }

      // This pass matches by item name, not by id. If either container list is null, the pass is
      // skipped, but the colours from the first pass stay.
      if (_compareHistory.ContainerBinding?.ContainerItems == null || _history.ContainerBinding?.ContainerItems == null) {
        return;
      }

      foreach (var historyItem in _compareHistory.ContainerBinding.ContainerItems) {
        var compareItem = _history.ContainerBinding.ContainerItems.FirstOrDefault(i => i.ContainerItem.Name == historyItem.ContainerItem.Name);

        if (compareItem == null) {
          historyItem.BackgroundBrush = new System.Windows.Media.SolidColorBrush(_compareHistory.CompareColor);
        }
      }
    }

    /// <summary>
    /// Looks up the displayed row whose item Id equals id. It returns null when history, its
    /// container or its items are missing, or when no row matches, so callers leave the colour
    /// unchanged.
    /// </summary>
    private ContainerItemBinding GetBindingForHistoryItem(Guid id, ContainerHistoryBinding history) {
      if (history == null) {
        return null;
      }

      var container = history.ContainerBinding;

      if (container == null) {
        return null;
      }

      var containerItems = container.ContainerItems;

      if (containerItems == null) {
        return null;
      }

      return containerItems.FirstOrDefault(i => i.ContainerItem.Id.Equals(id));
    }
  }
}
