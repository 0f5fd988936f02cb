namespace TelneNia
{
    /// <summary>
    /// Id of an offline session; equal ids name the same session, so it serves as a dictionary key.
    /// </summary>
    public class OmSessionId
    {
        public OmSessionId(string id)
        {
            Id = id;
        }

        public string Id { get; }

        public override bool Equals(object obj) => obj is OmSessionId other && other.Id == Id;

        public override int GetHashCode() => Id?.GetHashCode() ?? 0;
    }
}
