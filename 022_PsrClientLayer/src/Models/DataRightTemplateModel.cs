using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// The data right templates an organisation unit hands on, in its default template group.
    /// </summary>
    public class DataRightTemplateModel : PsrModelBase
    {
        public DataRightTemplateModel(JalrotorData data)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
        }

        public JalrotorData Data { get; }

        public AddRangeObservableCollection<DataRightTemplateBinding> CurrentTemplateBindings { get; } = new AddRangeObservableCollection<DataRightTemplateBinding>();

        public ObservableCollection<DataRightTemplateBinding> SelectedDataRights { get; } = new ObservableCollection<DataRightTemplateBinding>();

        public bool IsReadonly { get; set; } = true;

        public List<DataRightTemplateBinding> LoadTemplates()
        {
            var templateGroupId = Session.TemplateHandler.GetDefaultOrganisationUnitTemplateGroupId(Data.Id, false);
            return Session.TemplateHandler.GetHierarchyDataRightTemplate(Data.Id, null, Guid.Empty, templateGroupId)
                ?.Select(t => new DataRightTemplateBinding(t)).ToList() ?? new List<DataRightTemplateBinding>();
        }

        public void LoadTemplatesFinished(List<DataRightTemplateBinding> templates)
        {
            SelectedDataRights.Clear();
            CurrentTemplateBindings.Clear();
            CurrentTemplateBindings.AddRange(templates);
        }
    }
}
