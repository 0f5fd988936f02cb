/*
 * Describes the state an import wizard binds to: file format, separator, text qualifier, source
 * path and encoding, an optional parent organisation unit and right templates, a template group
 * and tags. It also holds the parsed rows, the column names and their property mappings. File
 * existence and read access checks are offered, and LoadImportDataMappings takes a column header
 * name prefix.
 */
using System;
using System.Collections.Generic;
using System.Text;
using AlleRo;
using PsrClientLayer.BindingObjects;
using QuaveVia.PsrService;

namespace PsrClientLayer.Base
{
    public interface IImportWizardModel
    {
        ImportType SelectedImportType { get; set; } 

        string SelectedSeparator { get; set; } 

        string TextQualifier { get; set; } 
 
        string ImportPath { get; set; } 

        Encoding SelectedEncoding { get; set; }
        
        bool ConfigureParentOrganisationUnitId { get; } 

        bool ParentOrganisationUnitIdRequired { get; }
        
        bool UseDataRightTemplates { get; }

        Guid ParentOrganisationUnitId { get; set; }

        List<string[]> ParsedImportData { get; }

        AddRangeObservableCollection<PropertyMapping> ImportDataColumMappings { get; }

        /// <summary>
        /// Each entry pairs an int with a column name string, held in a collection that can take
        /// several items at once.
        /// </summary>
        AddRangeObservableCollection<Tuple<int, string>> DataColumnNames { get; }
         
        AddRangeObservableCollection<DataRightTemplateBinding> CurrentDataRightTemplates { get; set; }
 
        Guid SelectedTemplateGroupId { get; set; }

        List<JalrotorTag> Tags { get; }

        bool UserCanAddTag { get; }

        bool DoesFileExists(string filePath);
        
        bool HasReadAccessToFile(string filePath);
        
        void LoadImportDataMappings(string fallbackColumnHeaderNamePrefix);
    }
}
