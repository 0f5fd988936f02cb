using System;
using AlleRo;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Base;

namespace PsrWpfClient.ViewModel.ActiveDirectory
{
    /// <summary>
    /// Shows the properties of one Active Directory user or group, read from the directory.
    /// </summary>
    public class ActiveDirectoryObjectDetailsViewModel : PsrViewModelBase
    {
        private readonly Guid _profileId;
        private readonly ActiveDirectoryObjectDetailsModel _model = new ActiveDirectoryObjectDetailsModel();
        private JalrotorActiveDirectoryUser _user;
        private JalrotorActiveDirectoryGroup _group;

        public ActiveDirectoryObjectDetailsViewModel(Guid profileId, JalrotorActiveDirectoryObject directoryObject)
        {
            _profileId = profileId;
            DirectoryObject = directoryObject;
        }

        public JalrotorActiveDirectoryObject DirectoryObject { get; }

        public JalrotorActiveDirectoryUser User { get => _user; private set => SetProperty(ref _user, value); }

        public JalrotorActiveDirectoryGroup Group { get => _group; private set => SetProperty(ref _group, value); }

        public void Initialize()
        {
            try
            {
                if (DirectoryObject.ObjectType == JalrotorActiveDirectoryObjectType.User || DirectoryObject.ObjectType == JalrotorActiveDirectoryObjectType.DomainUser)
                    User = _model.GetActiveDirectoryUser(_profileId, DirectoryObject.ObjectGuid);
                else if (DirectoryObject.ObjectType == JalrotorActiveDirectoryObjectType.Group || DirectoryObject.ObjectType == JalrotorActiveDirectoryObjectType.WellknownGroup)
                    Group = _model.GetActiveDirectoryGroup(_profileId, DirectoryObject.ObjectGuid);
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            _model.Dispose();
        }
    }
}
