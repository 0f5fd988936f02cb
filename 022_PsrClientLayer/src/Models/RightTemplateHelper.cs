/*
 * Groups a Guid, a Type, a Rights value and a string name in public fields, with no behavior.
 */
using System;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public class RightTemplateHelper
    {
        public Guid LegitimateGuid;

        public Type DataRightType;

        public Rights Rights;

        public string DataName;
    }
}
