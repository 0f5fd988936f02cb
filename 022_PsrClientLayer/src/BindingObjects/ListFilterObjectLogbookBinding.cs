/*
 * Wraps a logbook filter object for binding and derives three bindable texts from it.
 * ConfigurationText combines a localized date period with a localized logbook event through a
 * localized format pattern. DisplayText and ObjectImageSource show the organisation unit the
 * filter refers to, looked up in the session's organisation-unit cache. The constructor fills all
 * of these once. UpdateAllFields, or either update method on its own, can be called later to
 * refresh them after the filter object changes.
 */
using System;
using System.Windows.Media;
using PsrClientLayer.Extensions;
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterObjectLogbookBinding : ListFilterObjectBinding<ListFilterObjectLogbook>
    {
        /// <summary>
        /// Icon of the referenced organisation unit. Only UpdateDisplayField writes it.
        /// </summary>
        private ImageSource _objectImageSource;
        /// <summary>
        /// Text combining the filter's date period and logbook event, built by
        /// UpdateConfigurationField.
        /// </summary>
        private string _configurationText;

        #region public static implicit
        public static implicit operator ListFilterObjectLogbookBinding(ListFilterObjectLogbook listFilterObjectLogbook)
        {
            return new ListFilterObjectLogbookBinding(listFilterObjectLogbook);
        }
        #endregion public static implicit

        public ListFilterObjectLogbookBinding(ListFilterObjectLogbook listFilterObjectLogbook)
            : base(listFilterObjectLogbook)
        {
            UpdateAllFields();
        }

        public ImageSource ObjectImageSource
        {
            get { return _objectImageSource; }
            set
            {
                SetProperty(ref _objectImageSource, value);
            }
        }
        public string ConfigurationText
        {
            get { return _configurationText; }
            set
            {
                SetProperty(ref _configurationText, value);
            }
        }
        /// <summary>
        /// The configuration text is built first. It reads ListFilterObject without a null check,
        /// so a filter object is required before the null guard in UpdateDisplayField is ever
        /// reached.
        /// </summary>
        public void UpdateAllFields()
        {
            UpdateConfigurationField();
            UpdateDisplayField();
        }

        /// <summary>
        /// Looks up the referenced organisation unit and exposes its name and image. A missing
        /// filter object or id leaves empty text.
        /// </summary>
        public void UpdateDisplayField()
        {
            if (ListFilterObject == null)
            {
                DisplayText = String.Empty;
                return;
            }

            Guid? organisationUnitId = ListFilterObject.OrganisationUnitId;
            // Both a null id and Guid.Empty mean no unit is selected. This path clears DisplayText
            // but leaves ObjectImageSource as it was.
            if (organisationUnitId == null || organisationUnitId == Guid.Empty)
            {
                DisplayText = String.Empty;
                return;
            }

            // Session?. makes a missing session act like a cache miss: organisationUnit stays null
            // and the unknown-name branch below runs.
            JalrotorOrganisationUnit organisationUnit = Session?.OrganisationUnitHandler.GetCachedOrganisationUnit((Guid) organisationUnitId);
            if (organisationUnit != null)
            {
                DisplayText = organisationUnit.DataName();
                ObjectImageSource = organisationUnit.GetImage();
            }
            else
            {
                // The id is set but cannot be resolved, so a generic unknown-name text is shown
                // and the image is cleared.
                DisplayText = HandlerResource.UnknownJalrotorDataName;
                ObjectImageSource = null;
            }
        }

        /// <summary>
        /// Builds ConfigurationText from two localized enum names. DatePeriod and LogbookEvent
        /// member names are the resource keys.
        /// </summary>
        public void UpdateConfigurationField()
        {
            String strDatePeriod = LanguageHelper.GetStringResourceByName(ListFilterObject.DatePeriod.ToString(), typeof(ListFilterViewResource));
            String strLogbookEvent = LanguageHelper.GetStringResourceByName(ListFilterObject.LogbookEvent.ToString(), typeof(ListFilterViewResource));

            // The pattern is itself a resource. It gets the date-period text as argument 0 and the
            // event text as argument 1.
            String strformatationPattern = LanguageHelper.GetStringResourceByName("JalrotorLogbookEventFormatation", typeof(ListFilterViewResource));
            ConfigurationText = String.Format(strformatationPattern, strDatePeriod, strLogbookEvent);
        }
    }
}
