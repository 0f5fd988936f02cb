/*
 * Makes the grid's group expansion state part of its saved layout. The constructor tells the
 * DevExpress serializer to store the whole layout, and the States property is marked for
 * serialization. Reading States snapshots the currently visible group rows with their expanded
 * flag, and writing it replays those flags onto the grid. States are keyed by row handle, so they
 * only line up when the restored grid produces the same grouping.
 */
using DevExpress.Utils.Serializing;
using DevExpress.Xpf.Core.Serialization;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace BridaTix.Controls
{
    /// <summary>
    /// Übernimmt die Änderung des Gruppierungszustands
    /// </summary>
    public class SaveGroupingGridControl : JalrotorGridControl
    {
        /// <summary>
        /// Standard-Ctor
        /// </summary>
        public SaveGroupingGridControl()
        {
            DXSerializer.SetStoreLayoutMode(this, StoreLayoutMode.All);
        }

        /// <summary>
        /// Setzt und liest den Expandstate
        /// </summary>
        [XtraSerializableProperty]
        public ObservableCollection<GroupInfo> States
        {
            get
            {
                return GetGroupStates();
            }
            set
            {
                SaveGroupStates(value);
            }
        }

        private void SaveGroupStates(IEnumerable<GroupInfo> states)
        {
            // The expand and collapse calls are deferred through the dispatcher so they run after
            // the current work, such as the rest of a layout restore, has finished. Handles that
            // are no longer group rows at that point are skipped.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                foreach (GroupInfo state in states.Where(state => IsGroupRowHandle(state.RowHandle)))
                {
                    if (state.State)
                    {
                        ExpandGroupRow(state.RowHandle);
                    }
                    else
                    {
                        CollapseGroupRow(state.RowHandle);
                    }
                }
            }));
        }

        private ObservableCollection<GroupInfo> GetGroupStates()
        {
            ObservableCollection<GroupInfo> res = new ObservableCollection<GroupInfo>();
            // Only visible rows are walked, so groups nested inside a collapsed group are not
            // recorded and get no stored state on restore.
            for (int i = 0; i < VisibleRowCount; i++)
            {
                int RowHandle = GetRowHandleByVisibleIndex(i);
                if (IsGroupRowHandle(RowHandle))
                    res.Add(new GroupInfo
                    {
                        RowHandle = RowHandle,
                        State = IsGroupRowExpanded(RowHandle)
                    });
            }
            return res;
        }
    }

    /// <summary>
    /// Kapselt die Gruppen-Info
    /// Muss das reflexive Kopieren unterstützen
    /// </summary>
    [Serializable]
    public class GroupInfo
    {
        /// <summary>
        /// Zeilen-Handle
        /// </summary>
        public int RowHandle
        {
            get; set;
        }

        /// <summary>
        /// Gruppiert-Status
        /// </summary>
        public bool State
        {
            get; set;
        }
    }
}
