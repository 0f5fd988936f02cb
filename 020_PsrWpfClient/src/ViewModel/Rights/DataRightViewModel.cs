using System;
using System.Collections.Generic;
using System.Windows.Media;
using BridaTix.Ribbon;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.Wpf.Interfaces;

namespace PsrWpfClient.ViewModel.Rights
{
    /// <summary>
    /// Tab with the rights of one or more data objects; the rights are loaded on Initialize and
    /// written back by Save.
    /// </summary>
    [PsrRibbonPage("PageStart", 0, "GroupActions")]
    public class DataRightViewModel : PsrViewModelBase, IDocumentBase
    {
        private double _scale = 1;

        public DataRightViewModel(JalrotorData data, IDocumentOperations documentOperations)
        {
            Model = new DataRightModel(data, null);
        }

        public DataRightViewModel(List<JalrotorData> datas, IDocumentOperations documentOperations)
        {
            Model = new DataRightModel(datas, null);
        }

        public DataRightModel Model { get; }

        /// <summary>
        /// The view model this one is shown in, when it is not a tab of its own.
        /// </summary>
        public PsrViewModelBase Owner { get; private set; }

        public ImageSource TabImage => null;

        public string DocumentId => null;

        public double Scale { get => _scale; set => SetProperty(ref _scale, value, () => Scale); }

        public void ChangeOwner(PsrViewModelBase owner) => Owner = owner;

        public bool Prepare() => true;

        public void ActiveChanged(bool isActive)
        {
        }

        public async void Initialize()
        {
            try
            {
                Model.LoadRightsFinished(await Model.LoadAsync(Model.LoadRights));
                Model.LoadSealedRightsInDatasFinished(await Model.LoadAsync(Model.LoadSealedRightsInDatas));
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex, true);
            }
        }

        public void Refresh() => Initialize();

        [PsrRibbonItem("GroupActions", "Save", "ImageReleaseMulti", 0, true, KeyGesture = "CTRL+S")]
        public void Save()
        {
            try
            {
                Model.SaveRights();
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex, true);
            }
        }

        [PsrRibbonItem("GroupActions", "Discard", "ImageArrowLeftMulti", 1, false, KeyGesture = "ESC")]
        public void Discard()
        {
            Model.DiscardExecute();
        }
    }
}
