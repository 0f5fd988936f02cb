/*
 * Wraps a rights filter object for binding and derives two texts from it. RightDisplayText
 * describes the rights flag combination. DisplayText and ObjectImageSource describe the legitimate
 * it applies to. The legitimate is resolved from an embedded object, then the session's
 * organisation-unit cache, then its role handler. The constructor fills everything once, and
 * UpdateAllFields or UpdateDisplayField can be called again after the filter object changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using PsrClientLayer.Extensions;
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterObjectRightBinding : ListFilterObjectBinding<ListFilterObjectRight>
    {
        /// <summary>
        /// Text form of the Right flags, such as the all-rights label or a slash-joined list of
        /// single right names.
        /// </summary>
        private string _rightDisplayText;
        /// <summary>
        /// Icon of the resolved legitimate. It is null when the legitimate could not be resolved.
        /// </summary>
        private ImageSource _objectImageSource;

        #region public static implicit
        public static implicit operator ListFilterObjectRightBinding(ListFilterObjectRight filterObjectRight)
        {
            return new ListFilterObjectRightBinding(filterObjectRight);
        }
        #endregion public static implicit

        public ListFilterObjectRightBinding(ListFilterObjectRight filterObjectRight)
            : base(filterObjectRight)
        {
            UpdateAllFields();
        }

        public void UpdateAllFields()
        {
            UpdateDisplayField();
        }

        /// <summary>
        /// Flag test: adding the bits of right changes nothing only if all of them are already in
        /// Right. Example: Right = 0b0101 and right = 0b0100 gives OR 0b0101, so the right is set.
        /// With right = 0b0010 the OR is 0b0111, so it is not set.
        /// </summary>
        private bool IsRightSet(Rights right)
        {
            return ((ListFilterObject.Right) | right) == ListFilterObject.Right;
        }

        public void UpdateDisplayField()
        {
            if (ListFilterObject == null)
            {
                RightDisplayText = String.Empty;
                DisplayText = String.Empty;
                return;
            }

            // A Right of 0 skips this block entirely, so RightDisplayText keeps its previous
            // value.
            if (ListFilterObject.Right != 0)
            {
                if (ListFilterObject.Right == DataRightTemplateBinding.AllRights)
                {
                    RightDisplayText = DataRightViewResource.RightsAll;
                }
                else if (ListFilterObject.Right == (DataRightTemplateBinding.AllRights | Rights.RightAppend))
                {
                    RightDisplayText = DataRightViewResource.RightsAll + " + (" + RightHandlerResource.RightAppend + ")";
                }
                else
                {
                    string rightString = String.Empty;
                    // Enum.GetValues returns every named Rights member in ascending value order.
                    // Each member whose bits are all present is kept, so the joined text follows
                    // that order.
                    IEnumerable<Rights> rights = ((Rights[])Enum.GetValues(typeof(Rights))).Where(IsRightSet);
                    foreach (Rights right in rights)
                    {
                        // A separator goes in only between names. For example, two matching rights
                        // A and B give "A/B".
                        if (!String.IsNullOrEmpty(rightString))
                        {
                            rightString += "/";
                        }

                        // Uses Session directly here, without the ?. guard used in the lookups
                        // further down.
                        rightString += Session.RightHandler.GetRightsString(right);
                    }
                    RightDisplayText = rightString;
                }
            }

            // LegitimateId is a plain Guid here. Guid.Empty marks "no legitimate", and that path
            // leaves ObjectImageSource unchanged.
            Guid legitimateId = ListFilterObject.LegitimateId;
            if (legitimateId == Guid.Empty)
            {
                DisplayText = String.Empty;
                return;
            }

            // An embedded Legitimate object takes priority, so neither handler lookup is needed
            // when the service already supplied it.
            if (ListFilterObject.Legitimate != null)
            {
                DisplayText = ListFilterObject.Legitimate.DataName();
                ObjectImageSource = ListFilterObject.Legitimate.GetImage();
                return;
            }

            // Organisation units are tried before roles. An id found as a unit never reaches the
            // role lookup.
            JalrotorOrganisationUnit organisationUnit = Session?.OrganisationUnitHandler.GetCachedOrganisationUnit(legitimateId);
            if (organisationUnit != null)
            {
                DisplayText = organisationUnit.DataName();
                ObjectImageSource = organisationUnit.GetImage();
                return;
            }

            JalrotorRole role = Session?.RoleHandler.GetRole(legitimateId);
            if (role != null)
            {
                DisplayText = role.DataName();
                ObjectImageSource = role.GetImage();
                return;
            }

            // The id matched neither a unit nor a role, or the session is missing, so the generic
            // unknown-name text is shown and the image is cleared.
            DisplayText = HandlerResource.UnknownJalrotorDataName;
            ObjectImageSource = null;
        }

        public string RightDisplayText
        {
            get { return _rightDisplayText; }
            set
            {
                SetProperty(ref _rightDisplayText, value);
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
