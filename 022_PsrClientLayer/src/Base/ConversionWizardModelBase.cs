/*
 * Holds the shared state of a conversion wizard: the parent organisation unit, the selected
 * template group, the bindable data-right and data-tag template lists, and the tags.
 * SaveRightTemplates takes the currently selected right templates and runs one InheritanceModel
 * for each given data object, passing along ParentOrganisationUnitId and SelectedTemplateGroupId.
 * Inheritance errors go to the progress task of the latest SaveRightTemplates call. Each error is
 * labelled with the data object being processed when it was raised. Subclasses do the conversion
 * itself through Initialize and RunConversion, and can notify listeners through
 * RaiseConfigChanged.
 */
using AlleRo;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Handler;
using PsrClientLayer.Models;
using PsrClientLayer.Singletons;
using AlleLio;
using AlleLio.Language;
using Language = AlleLio.Language;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PsrClientLayer.Base
{
    public abstract class ConversionWizardModelBase : PsrModelBase, IConversionWizardModel
    {
        /// <summary>
        /// The data object whose templates are being applied. It is set before each
        /// InheritanceModel starts, so InheritanceErrorOccurred can attach errors to it. It stays
        /// at the last object after the loop.
        /// </summary>
        private JalrotorData _currentRightTemplateData;
        /// <summary>
        /// Progress task from the latest SaveRightTemplates call. While it is null, inheritance
        /// errors are silently ignored.
        /// </summary>
        private ProgressTask _task;

        public abstract bool ConfigureParentOrganisationUnitId { get; }

        public virtual Guid ParentOrganisationUnitId { get; set; }

        public abstract bool UseDataRightTemplates { get; }

        private AddRangeObservableCollection<DataRightTemplateBinding> _currentDataRightTemplates;
        public AddRangeObservableCollection<DataRightTemplateBinding> CurrentDataRightTemplates
        {
            get { return _currentDataRightTemplates; }
            set { SetProperty(ref _currentDataRightTemplates, value); }
        }

        private AddRangeObservableCollection<DataTagTemplateBinding> _currentDataTagTemplates;
        public AddRangeObservableCollection<DataTagTemplateBinding> CurrentDataTagTemplates
        {
            get { return _currentDataTagTemplates; }
            set { SetProperty(ref _currentDataTagTemplates, value); }
        }

        private Guid _selectedTemplateGroupId;
        public Guid SelectedTemplateGroupId
        {
            get { return _selectedTemplateGroupId; }
            set { SetProperty(ref _selectedTemplateGroupId, value); }
        }

        public List<JalrotorTag> Tags { get; set; }

        /// <summary>
        /// Gets the task name. This is translated in the View and displayed in the <see cref="ProgressFormModel"/>.
        /// </summary>
        public abstract string TaskName { get; }

        /// <summary>
        /// Gets the conversion error list title. This is displayed in the <see cref="ErrorListModel"/>
        /// </summary>
        public abstract string ConversionErrorListTitle { get; }

        protected ConversionWizardModelBase()
        {
            CurrentDataRightTemplates = new AddRangeObservableCollection<DataRightTemplateBinding>();
            CurrentDataTagTemplates = new AddRangeObservableCollection<DataTagTemplateBinding>();
            Tags = new List<JalrotorTag>();
        }

        /// <summary>
        /// Handler subscribed to every InheritanceModel; it turns the exception into an error entry
        /// on _task. When no data object is current, the entry gets a null name and Guid.Empty as
        /// its id.
        /// </summary>
        private void InheritanceErrorOccurred(object sender, InheritanceExceptionEventArgs args)
        {
            if (_task == null)
            {
                return;
            }
            if (args?.Exception == null)
            {
                return;
            }
            if (_currentRightTemplateData == null)
            {
                _task.AddError(ExceptionHelper.GetExceptionText(args.Exception), null, Guid.Empty);
                return;
            }
            _task.AddError(ExceptionHelper.GetExceptionText(args.Exception), _currentRightTemplateData.DataName(), _currentRightTemplateData.Id);
        }

        protected void RaiseConfigChanged()
        {
            ConfigChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SaveRightTemplates(ProgressTask task, IEnumerable<JalrotorData> jalrotorDatas)
        {
            // With no binding collection, nothing is applied and _task keeps its previous value.
            if (CurrentDataRightTemplates == null)
            {
                return;
            }
            _task = task;
            // The template list is taken once, so every data object in this run gets the same
            // templates.
            List<JalrotorDataRightTemplate> templates = CurrentDataRightTemplates.Select(t => t.DataRightTemplate).ToList();
            foreach (JalrotorData d in jalrotorDatas)
            {
                task.SetProgressInfo(string.Format(Language.DynamicImportWizardViewResource.ProgressSaveRightTemplate, d.ExtendedDataName()));
                // This must be set before Start so that errors raised during Start are attributed
                // to d.
                _currentRightTemplateData = d;
                var inheritanceModel = new InheritanceModel(templates, d) {ParentId = ParentOrganisationUnitId, TemplateGroupId = SelectedTemplateGroupId};
                inheritanceModel.InheritanceErrorOccurred += InheritanceErrorOccurred;
                inheritanceModel.Start();
            }
        }

        /// <summary>
        /// Runs a conversion using the given <see cref="progressHandle"/>.
        /// </summary>
        /// <param name="progressHandle">The progress handle the app has used to initialize the progressForm.</param>
        /// <returns>Returns an error list.</returns>
        public abstract List<Tuple<string, string, Guid>> RunConversion(IProgressHandle progressHandle);

        public abstract bool UserCanAddTag { get; }

        public abstract void Initialize();

        public event EventHandler ConfigChanged;
    }
}
