using PelreTec.Structure;
using TelneNia.Base;

namespace TelneNia.BindingObjects
{
    /// <summary>
    /// A tag of the session's tag list with the number of assignments made while it is loaded.
    /// </summary>
    public class TagBinding : PsrBindableBase
    {
        private int _usageCount;

        public TagBinding(OmSessionId sessionId, OmTag tag) : base(sessionId)
        {
            Tag = tag;
        }

        public OmTag Tag { get; }

        public int UsageCount { get => _usageCount; private set => SetProperty(ref _usageCount, value); }

        public void IncremetUsage() => UsageCount++;

        public void DecremetUsage() => UsageCount--;
    }
}
