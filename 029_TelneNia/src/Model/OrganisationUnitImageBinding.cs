/*
 * Wraps an organisation unit for display, adding an id and a selection flag. The id is set apart
 * from the unit, and the footer matches on it when toggling selection. Only IsSelected raises
 * change notification.
 */
using System;
using TelneNia.Base;
using TelneNia.Handler;
using PelreTec.Structure;

namespace TelneNia.Model
{
    public class OrganisationUnitImageBinding : PsrBindableBase
    {
        #region fields

        private bool _isSelected;

        #endregion

        #region constructor

        public OrganisationUnitImageBinding(OmSessionId sessionId, Guid id, OmOrganisationUnit unit) : base(sessionId)
        {
            this.Id = id;
            this.OrganisationUnit = unit;
        }

        #endregion

        #region properties

        public Guid Id { get; set; }

        public OmOrganisationUnit OrganisationUnit { get; set; }

        public string RightsText { get; set; }

        public bool IsSelected
        {
            get => this._isSelected;
            set
            {
                this._isSelected = value;
                this.OnPropertyChanged(nameof(this.IsSelected));
            }
        }

        #endregion
    }
}
