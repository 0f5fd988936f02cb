/*
 * Filter entry keyed by LegitimateId; Ident comes only from that id, so entries that differ only
 * in Right pair as equal.
 */
using System;
using PelreTec.Structure;

namespace ElnoTra.FilterObjects
{
    public class ListFilterObjectRight : ListFilterObject
    {
        private Guid _legitimateId;
        public Guid LegitimateId
        {
            get { return _legitimateId; }
            set
            {
                _legitimateId = value;
                Ident = _legitimateId.ToString();
            }
        }

        public OmRights Right { get; set; }
    }
}
