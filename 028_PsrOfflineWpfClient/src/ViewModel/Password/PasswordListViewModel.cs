using System;
using System.Collections.Generic;
using System.Linq;
using WelroDex;
using TelneNia.Model;
using PelreTec.Structure;
using PsrOfflineWpfClient.ViewModel.Base;

namespace PsrOfflineWpfClient.ViewModel.Password
{
    /// <summary>
    /// View model of the password list: its reading area layout and the tags of the selected passwords.
    /// </summary>
    public class PasswordListViewModel : PsrListViewModelBase
    {
        public PasswordListViewModel()
        {
            Model = new PasswordListModel(App.Client.SessionId);
            OrientationOptionName = OptionDefaults.PasswordUiOrientation;
            GridWidthOptionName = "PasswordUiGridWidth";
        }

        public PasswordListModel Model { get; }

        public override void Initialize()
        {
            LoadReadingAreaSettings();
        }

        protected override IList<OmContainer> GetSelectedDatas()
        {
            return Model.SelectedPasswords.ToList();
        }

        protected override void AddDataTags(IEnumerable<OmDataTag> dataTags, OmContainer editedDataObject, List<Exception> errors)
        {
            Model.AddDataTags(dataTags, errors);
        }

        protected override void RemoveDataTags(IEnumerable<OmDataTag> dataTags, OmContainer editedDataObject, List<Exception> errors)
        {
            Model.RemoveDataTags(dataTags, errors);
        }

        protected override void ReadingAreaSwitched(bool switchedOff = false)
        {
        }

        protected override void DisposeListViewModel()
        {
            Model.Dispose();
        }
    }
}
