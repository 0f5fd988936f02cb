/*
 * Holds the applications of one requested type that hang under a given parent, for a user to pick
 * one. `LoadData` reads the data bindings of `ApplicationsParentId` and keeps those that link an
 * application under a password. It then fetches each linked application and adds it to
 * `Applications` when its type equals `SearchApplicationType`.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using AlleRo;
using PsrClientLayer.Base;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public class ExecuteApplicationModel : PsrModelBase
    {
        private Guid _applicationsParentId;
        private JalrotorApplicationType _searchApplicationType;
        private ObservableCollection<JalrotorApplication> _applications;
        private JalrotorApplication _selectedApplication;

        /// <summary>
        /// Creates the collection first, so `Applications` is never null when the id and type are
        /// set or when `LoadData` runs later.
        /// </summary>
        public ExecuteApplicationModel(Guid applicationsParentGuid, JalrotorApplicationType searchType)
        {
            Applications = new ObservableCollection<JalrotorApplication>();
            ApplicationsParentId = applicationsParentGuid;
            SearchApplicationType = searchType;
        }

        public void LoadData()
        {
            var applicationsForDatabase = Session.DataBindingHandler.GetDataBindingByParent(ApplicationsParentId);
            // With no bindings it returns before `Clear`, so any applications from an earlier load
            // stay in the list.
            if (applicationsForDatabase == null || !applicationsForDatabase.Any())
            {
                return;
            }
            Applications.Clear();
            // Only application-under-password bindings count; other bindings of the same parent
            // are skipped.
            foreach (var applicationBinding in applicationsForDatabase.Where(b =>
                b.DataType == JalrotorEntityObjectType.EntityObjectTypeApplication && b.ParentDataType == JalrotorEntityObjectType.EntityObjectTypePassword))
            {
                var application = Session.ApplicationHandler.GetApplication(applicationBinding.DataId);
                // Bindings whose application is not found, or is of another type, add nothing.
                if (application == null || application.ApplicationType != SearchApplicationType)
                {
                    continue;
                }
                Applications.Add(application);
            }
        }
        
        public Guid ApplicationsParentId
        {
            get => _applicationsParentId;
            set => SetProperty(ref _applicationsParentId, value);
        }
       
        public JalrotorApplicationType SearchApplicationType
        {
            get => _searchApplicationType;
            set => SetProperty(ref _searchApplicationType, value);
        }

        public ObservableCollection<JalrotorApplication> Applications
        {
            get => _applications;
            set => SetProperty(ref _applications, value);
        }

        public JalrotorApplication SelectedApplication
        {
            get => _selectedApplication;
            set => SetProperty(ref _selectedApplication, value);
        }
    }
}
