/*
 * Keeps named, user-saved templates of data rights for one data object and applies them to an
 * editable list. One of the two UpdateProperties overloads must run first. It sets the data
 * object, the bound list with its selection, and the mode flag RightsView, which decides whether
 * the rights list or the right-template list is used, then loads the stored template names. Save,
 * overwrite and delete write through Session.OptionHandler under a collection name picked from the
 * data object's type. UseRightTemplate reads a stored entry back, rebuilds the list around kept
 * server-key entries and passes the result to both handlers.
 */
using DevExpress.Mvvm;
using AlleRo;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Base;
using QuaveVia;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
namespace PsrClientLayer.Models
{
    public class RightTemplatesModel : PsrModelBase
    {
        private ObservableCollection<string> _rightTemplates;
        public ObservableCollection<string> RightTemplates
        {
            get { return _rightTemplates; }
            set { SetProperty(ref _rightTemplates, value); }
        }

        private string _selectedRightTemplate;
        public string SelectedRightTemplate
        {
            get { return _selectedRightTemplate; }
            set { SetProperty(ref _selectedRightTemplate, value); }
        }

        public EventHandler<AddRangeObservableCollection<DataRightBinding>> OnTemplateSelected;
        public EventHandler<AddRangeObservableCollection<DataRightTemplateBinding>> OnTemplateTemplateSelected;
        /// <summary>
        /// Must be set before UseRightTemplate, since its Id is copied into every new entry; its
        /// type also selects the storage collection name.
        /// </summary>
        public JalrotorData Data { get; set; }
        public bool IsReadonly { get; private set; }

        public AddRangeObservableCollection<DataRightBinding> DataRights { get; private set; }
        public ObservableCollection<DataRightBinding> SelectedDataRights { get; private set; }

        public AddRangeObservableCollection<DataRightTemplateBinding> DataRightTemplates { get; private set; }
        public ObservableCollection<DataRightTemplateBinding> SelectedDataRightTemplates { get; private set; }

        /// <summary>
        /// True after the overload taking DataRightBinding lists, false after the one taking
        /// DataRightTemplateBinding lists; every later method branches on it.
        /// </summary>
        public bool RightsView { get; private set; }

        public async Task UpdateProperties(JalrotorData data,
                    AddRangeObservableCollection<DataRightBinding> dataRights,
                    ObservableCollection<DataRightBinding> selectedRights,
                    bool isReadonly)
        {
            Data = data;
            DataRights = dataRights;
            SelectedDataRights = selectedRights;
            IsReadonly = isReadonly;
            RightsView = true;

            // A null result becomes an empty list, so later Add and Remove calls on RightTemplates
            // always have a collection to work on.
            var rightTemplates = await this.LoadAsync<List<string>>(() => { return Session.OptionHandler.GetCollectionOptionList(GetRightCollectionName()); });
            if (rightTemplates != null)
            {
                RightTemplates = new ObservableCollection<string>(rightTemplates);
            }
            else
            {
                RightTemplates = new ObservableCollection<string>();
            }
        }

        public async Task UpdateProperties(JalrotorData data,
                    AddRangeObservableCollection<DataRightTemplateBinding> dataRightTemplates,
                    ObservableCollection<DataRightTemplateBinding> selectedRights,
                    bool isReadonly)
        {
            // Sets only the template-mode members; DataRights and SelectedDataRights keep whatever
            // an earlier call to the other overload set, and the clear step in UseRightTemplate
            // still acts on them.
            Data = data;
            DataRightTemplates = dataRightTemplates;
            SelectedDataRightTemplates = selectedRights;
            IsReadonly = isReadonly;
            RightsView = false;

            var rightTemplates = await this.LoadAsync<List<string>>(() => { return Session.OptionHandler.GetCollectionOptionList(GetRightCollectionName()); });
            if (rightTemplates != null)
            {
                RightTemplates = new ObservableCollection<string>(rightTemplates);
            }
            else
            {
                RightTemplates = new ObservableCollection<string>();
            }
        }
        public void SaveRightTemplate(string name)
        {
            // Null only when the list for the current mode is null; then nothing is stored and no
            // name is added.
            var dataRights = GetRightTemplates();
            if (dataRights == null)
                return;
            Session.OptionHandler.UpdateCollectionOption(name, GetRightCollectionName(), dataRights, CurrentSession.User.Id);
            // The local name list is updated directly rather than reloaded from the option store.
            RightTemplates.Add(name);
            SelectedRightTemplate = null;
        }

        public void DeleteSelectedRightTemplate()
        {
            if (String.IsNullOrEmpty(SelectedRightTemplate))
                return;
            Session.OptionHandler.DeleteCollectionOption(SelectedRightTemplate, GetRightCollectionName(), CurrentSession.User.Id);
            // Remove drops only the first matching name.
            RightTemplates.Remove(SelectedRightTemplate);
            SelectedRightTemplate = null;
        }

        public void OverwriteRightTemplate()
        {
            if (String.IsNullOrEmpty(SelectedRightTemplate))
                return;
            var dataRights = GetRightTemplates();
            if (dataRights == null)
                return;
            // Replaces the entry stored under the selected name; the name list itself is
            // unchanged.
            Session.OptionHandler.UpdateCollectionOption(SelectedRightTemplate, GetRightCollectionName(), dataRights, CurrentSession.User.Id);
        }

        public void UseRightTemplate()
        {
            // Clearing comes before loading, so if no stored entry is found the lists stay cleared
            // apart from server keys, and neither handler is called.
            ClearRightsExceptServerKey();
            SelectedDataRights?.Clear();
            SelectedDataRightTemplates?.Clear();
            var dataRights = Session.OptionHandler.GetCollectionOption<List<RightTemplateHelper>>(SelectedRightTemplate, GetRightCollectionName());
            if (dataRights == null)
                return;
            foreach (var rt in dataRights)
            {
                // Server-key entries kept by the clear step are not added again from a template
                // that was stored with them.
                if (rt.DataRightType == typeof(JalrotorServerKey))
                    continue;
                // Stays null for any stored type other than a role, organisation-unit user or
                // group; such an entry is still added, with no Legitimate object.
                JalrotorData legitimate = null;
                if (rt.DataRightType == typeof(JalrotorRole))
                {
                    // On a cache miss a placeholder is built from the stored id and the DataName
                    // captured at save time, so the entry still shows a name even when the cache
                    // does not hold it.
                    legitimate = Session.RoleHandler.GetCachedRole(rt.LegitimateGuid, null);
                    if (legitimate == null)
                        legitimate = new JalrotorRole { Id = rt.LegitimateGuid, RoleName = rt.DataName };
                }
                else if (rt.DataRightType == typeof(JalrotorOrganisationUnitUser) || rt.DataRightType == typeof(JalrotorOrganisationUnitGroup))
                {
                    legitimate = Session.OrganisationUnitHandler.GetCachedOrganisationUnit(rt.LegitimateGuid, null);
                    if (legitimate == null)
                    {
                        if (rt.DataRightType == typeof(JalrotorOrganisationUnitUser))
                            legitimate = new JalrotorOrganisationUnitUser { Id = rt.LegitimateGuid, UserName = rt.DataName };
                        else if (rt.DataRightType == typeof(JalrotorOrganisationUnitGroup))
                            legitimate = new JalrotorOrganisationUnitGroup { Id = rt.LegitimateGuid, GroupName = rt.DataName };
                    }
                }
                // RightsView picks which entry type is built; both get the same fields, and
                // Data.Id is read here, so Data must not be null.
                if (RightsView)
                {
                    var dataRight = new JalrotorDataRight
                    {
                        LegitimateId = rt.LegitimateGuid,
                        Legitimate = legitimate,
                        Data = Data,
                        DataId = Data.Id,
                        Rights = rt.Rights,

                    };
                    DataRights?.Add(new DataRightBinding(dataRight));
                }
                else
                {
                    var template = new JalrotorDataRightTemplate
                    {
                        LegitimateId = rt.LegitimateGuid,
                        Legitimate = legitimate,
                        Data = Data,
                        DataId = Data.Id,
                        Rights = rt.Rights,
                    };
                    DataRightTemplates?.Add(new DataRightTemplateBinding(template));
                }
            }
            // The first entry may be a retained server-key entry, since template entries are
            // appended after the ones kept by the clear step.
            if (DataRights?.Count > 0)
            {
                SelectedDataRights?.Add(DataRights.FirstOrDefault());
            }
            if (DataRightTemplates?.Count > 0)
            {
                SelectedDataRightTemplates?.Add(DataRightTemplates.FirstOrDefault());
            }
            // Both handlers fire on every use that finds a stored entry; the one not matching the
            // mode receives whatever collection that mode last held, possibly null.
            OnTemplateSelected?.Invoke(this, DataRights);
            OnTemplateTemplateSelected?.Invoke(this, DataRightTemplates);
        }

        /// <summary>
        /// Server-key entries are kept only in the collection of the current mode; the other mode's
        /// collection, if an earlier UpdateProperties call set it, is emptied fully.
        /// </summary>
        private void ClearRightsExceptServerKey()
        {
            if (DataRights != null)
            {
                if (RightsView)
                {
                    // ToList takes a snapshot, so removing items does not change the collection
                    // being enumerated, which would throw.
                    foreach (var dataRight in DataRights.ToList())
                    {
                        if (!(dataRight.Legitimate is JalrotorServerKey))
                        {
                            DataRights?.Remove(dataRight);
                        }
                    }
                }
                else
                {
                    DataRights?.Clear();
                }
            }

            if (DataRightTemplates != null)
            {
                if (RightsView)
                {
                    DataRightTemplates?.Clear();
                }
                else
                {
                    foreach (var dataRightTemplate in DataRightTemplates.ToList())
                    {
                        if (!(dataRightTemplate.Legitimate is JalrotorServerKey))
                        {
                            DataRightTemplates?.Remove(dataRightTemplate);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Builds the list stored as a template. Entries without a Legitimate object or without
        /// their right object are left out. DataRightType records the runtime type of Legitimate,
        /// which UseRightTemplate later compares by exact type to decide how to rebuild it. Returns
        /// null if the current mode's collection is null.
        /// </summary>
        private List<RightTemplateHelper> GetRightTemplates()
        {
            if (RightsView)
            {
                return DataRights?
                    .Where(i => i.Legitimate != null && !(i.Legitimate is JalrotorServerKey) && i.DataRight != null)
                    .Select(item => new RightTemplateHelper()
                    {
                        LegitimateGuid = item.DataRight.LegitimateId,
                        DataRightType = item.Legitimate.GetType(),
                        Rights = item.DataRight.Rights,
                        DataName = item.DataRight.Legitimate?.ExtendedDataName()
                    }).ToList();
            }
            else
            {
                // As in the rights view, server-key entries are excluded here.
                return DataRightTemplates?
                    .Where(i => i.Legitimate != null && !(i.Legitimate is JalrotorServerKey) && i.DataRightTemplate != null)
                    .Select(item => new RightTemplateHelper()
                    {
                        LegitimateGuid = item.DataRightTemplate.LegitimateId,
                        DataRightType = item.Legitimate.GetType(),
                        Rights = item.DataRightTemplate.Rights,
                        DataName = item.DataRightTemplate.Legitimate?.ExtendedDataName()
                    }).ToList();
            }
        }

        /// <summary>
        /// Maps the data object's type to the option collection that holds its templates. A
        /// container of any other type gives an empty string, and any other data type, or a null
        /// Data, gives null.
        /// </summary>
        private string GetRightCollectionName()
        {
            if (Data is JalrotorOrganisationUnit)
            {
                return "user_organisationUnitDataRightCollection";
            }
            else if (Data is JalrotorRole)
            {
                return "user_roleDataRightCollection";
            }
            else if (Data is JalrotorContainer container)
            {
                switch (container.ContainerType)
                {
                    case JalrotorContainerType.ContainerPassword: return "user_passwordDataRightCollection";
                    case JalrotorContainerType.ContainerFormular: return "user_formularDataRightCollection";
                    case JalrotorContainerType.ContainerDocument: return "user_documentDataRightCollection";
                    default: return string.Empty;
                }
            }
            return null;
        }

    }
}
