using System;
using System.Windows.Media;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.Wpf.Interfaces;

namespace PsrWpfClient.ViewModel.Rights
{
    /// <summary>
    /// Tab with the data right templates of an organisation unit; loaded on Initialize.
    /// </summary>
    public class DataRightTemplateViewModel : PsrViewModelBase, IDocumentBase
    {
        private double _scale = 1;

        public DataRightTemplateViewModel(JalrotorData data, IDocumentOperations documentOperations)
        {
            Model = new DataRightTemplateModel(data);
        }

        public DataRightTemplateModel Model { get; }

        public ImageSource TabImage => null;

        public string DocumentId => null;

        public double Scale { get => _scale; set => SetProperty(ref _scale, value, () => Scale); }

        public bool Prepare() => true;

        public void ActiveChanged(bool isActive)
        {
        }

        public async void Initialize()
        {
            try
            {
                Model.LoadTemplatesFinished(await Model.LoadAsync(Model.LoadTemplates));
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex, true);
            }
        }

        public void Refresh() => Initialize();

        public override void Dispose()
        {
            Model.Dispose();
        }
    }
}
