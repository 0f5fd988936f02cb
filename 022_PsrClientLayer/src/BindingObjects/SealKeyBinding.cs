/*
 * Wraps a JalrotorSealKey for binding. Edits to the required count are written straight onto the
 * key, and then the supplied callback runs so the owner can react.
 */
using System;
using System.Runtime.CompilerServices;
using PsrClientLayer.Base;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class SealKeyBinding : PsrBindableBase
    {
        private readonly Action _valueChanged;

        public SealKeyBinding(JalrotorSealKey key, Action valueChanged)
        {
            SealKey = key;
            _valueChanged = valueChanged;

            // An unresolved legitimate is looked up by LegitimateId, first as a cached
            // organisation unit and then as a role. Without a Session, both lookups yield null.
            if (SealKey.Legitimate == null)
            {
                SealKey.Legitimate = Session?.OrganisationUnitHandler.GetCachedOrganisationUnit(SealKey.LegitimateId);
            }
            if (SealKey.Legitimate == null)
            {
                SealKey.Legitimate = Session?.RoleHandler.GetRole(SealKey.LegitimateId);
            }

            // Only a role legitimate allows editing the required count.
            RequiredCountEditable = SealKey.Legitimate is JalrotorRole;
        }

        public string Name { get { return SealKey.Legitimate.DataName(); } }

        public bool IsRequired
        {
            get { return SealKey.Required > 0; }
            set
            {
                // IsRequired is a boolean view of Required, where Required > 0 means true. Setting
                // it writes 1 or 0, so a count of 3 becomes 1 when set to true.
                SealKey.Required = value ? 1 : 0;
                OnPropertyChanged();
                _valueChanged();
            }
        }

        public int Required
        {
            get { return SealKey.Required; }
            set
            {
                SealKey.Required = value;
                OnPropertyChanged();
                _valueChanged();
            }
        }

        private bool _requiredCountEditable;
        public bool RequiredCountEditable
        {
            get { return _requiredCountEditable; }
            set
            {
                _requiredCountEditable = value;
                OnPropertyChanged();
            }
        }

        public JalrotorSealKey SealKey { get; set; }
    }
}
