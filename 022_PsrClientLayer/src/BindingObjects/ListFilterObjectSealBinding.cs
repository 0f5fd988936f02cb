/*
 * Wraps a seal filter object for binding. It offers a localized label for every seal search type
 * and resolves the referenced legitimate into a display name and image. The id is looked up as an
 * organisation unit first and as a role only when no unit is found. The constructor builds the
 * search-type map and then fills the display fields. UpdateAllFields or UpdateDisplayField can
 * refresh them later.
 */
using System;
using System.Windows.Media;
using PsrClientLayer.Extensions;
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterObjectSealBinding : ListFilterObjectBinding<ListFilterObjectSeal>
    {
        /// <summary>
        /// Icon of the resolved unit or role. It is null when the id could not be resolved.
        /// </summary>
        private ImageSource _objectImageSource;

        /// <summary>
        /// Maps each ListFilterObjectSealType member to its localized label, for example so a view
        /// can offer them as choices. It is filled once in the constructor and never changed here.
        /// </summary>
        public ObservableDictionary<ListFilterObjectSealType, string> SearchTypes { get; }

        #region public static implicit
        public static implicit operator ListFilterObjectSealBinding(ListFilterObjectSeal filterObjectSeal)
        {
            return new ListFilterObjectSealBinding(filterObjectSeal);
        }
        #endregion public static implicit

        public ListFilterObjectSealBinding(ListFilterObjectSeal filterObjectSeal)
            : base(filterObjectSeal)
        {
            SearchTypes = new ObservableDictionary<ListFilterObjectSealType, string>();
            // One entry per enum member. The member name is the resource key for its label.
            foreach (ListFilterObjectSealType searchType in Enum.GetValues(typeof(ListFilterObjectSealType)))
            {
                SearchTypes.Add(searchType,LanguageHelper.GetStringResourceByName(searchType.ToString(), typeof(ListFilterViewResource)));
            }
            // Runs after SearchTypes is built, so the map is complete before the first display
            // update.
            UpdateAllFields();
        }

        public void UpdateAllFields()
        {
            UpdateDisplayField();
        }

        /// <summary>
        /// Resolves LegitimateId into a name and image. A missing filter object or id gives empty
        /// text.
        /// </summary>
        public void UpdateDisplayField()
        {
            if (ListFilterObject == null)
            {
                DisplayText = String.Empty;
                return;
            }

            Guid? legitimateId = ListFilterObject.LegitimateId;
            // A null id and Guid.Empty both mean nothing is referenced. That path clears
            // DisplayText but leaves ObjectImageSource as it was.
            if (legitimateId == null || legitimateId == Guid.Empty)
            {
                DisplayText = String.Empty;
                return;
            }

            JalrotorOrganisationUnit organisationUnit = Session?.OrganisationUnitHandler.GetCachedOrganisationUnit((Guid) legitimateId);

            // The role lookup runs only when no organisation unit matched. A found role returns at
            // once.
            if (organisationUnit == null)
            {
                JalrotorRole role = Session?.RoleHandler.GetRole((Guid)legitimateId);
                if (role != null)
                {
                    DisplayText = role.DataName();
                    ObjectImageSource = role.GetImage();
                    return;
                }
            }

            // This is reached either with a found unit or with neither a unit nor a role. In the
            // second case the unknown-name text is shown and the image is cleared.
            if (organisationUnit != null)
            {
                DisplayText = organisationUnit.DataName();
                ObjectImageSource = organisationUnit.GetImage();
            }
            else
            {
                DisplayText = HandlerResource.UnknownJalrotorDataName;
                ObjectImageSource = null;
            }
        }

        public ImageSource ObjectImageSource
        {
            get { return _objectImageSource; }
            set
            {
                SetProperty(ref _objectImageSource, value);
            }
        }
    }
}
