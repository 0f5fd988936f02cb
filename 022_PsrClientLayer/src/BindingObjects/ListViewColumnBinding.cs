/*
 * Holds a list view's column data as ordered key/value pairs together with header flags and a data
 * line index. Only FolderStructureHistory raises change notifications, through SetProperty; the
 * auto-properties do not notify bound views.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PsrClientLayer.Base;

namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// the column array of a listview
    /// </summary>
    public class ListViewColumnBinding : PsrBindableBase
    {
        public Guid PasswordGuid { get; set; }
        public bool IsFirstRowHeader { get; set; }


        public int DataLineIndex { get; set; }


        public List<KeyValuePair<string, string>> ColumnArray { get; set; }


        public bool IsHeader { get; set; }

        private ObservableCollection<QuaveVia.FolderStructureBase.FolderStructureHistory> _folderStructureHistory;

        public ObservableCollection<QuaveVia.FolderStructureBase.FolderStructureHistory> FolderStructureHistory
        {
            get => _folderStructureHistory;
            set => SetProperty(ref _folderStructureHistory, value);
        }

    }
}
