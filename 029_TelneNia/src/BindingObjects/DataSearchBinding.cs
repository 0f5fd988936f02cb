using PelreTec.Structure;
using TelneNia.Base;

namespace TelneNia.BindingObjects
{
    /// <summary>
    /// Wraps one search hit.
    /// </summary>
    public class DataSearchBinding : PsrBindableBase
    {
        public DataSearchBinding(OmSessionId sessionId, OmDataEntity data) : base(sessionId)
        {
            Data = data;
        }

        public OmDataEntity Data { get; }

        public string DisplayText => Data.ExtendedDataName();
    }
}
