/*
 * Describes the state a conversion wizard binds to: an optional parent organisation unit, the
 * current data right and data tag templates, a selected template group and a list of tags.
 * Read-only flags report whether the parent unit and right templates apply and whether the user
 * may add tags, and ConfigChanged signals listeners when the configuration changes.
 */
using System;
using System.Collections.Generic;
using AlleRo;
using PsrClientLayer.BindingObjects;
using QuaveVia.PsrService;

namespace PsrClientLayer.Base
{
    public interface IConversionWizardModel
    {
        bool ConfigureParentOrganisationUnitId { get; }
        bool UseDataRightTemplates { get; }
       
        Guid ParentOrganisationUnitId { get; set; }
        
        AddRangeObservableCollection<DataRightTemplateBinding> CurrentDataRightTemplates { get; set; }
        AddRangeObservableCollection<DataTagTemplateBinding> CurrentDataTagTemplates { get; set; }
        Guid SelectedTemplateGroupId { get; set; }
        List<JalrotorTag> Tags { get; set; }
        bool UserCanAddTag { get; }

        event EventHandler ConfigChanged;
    }
}
