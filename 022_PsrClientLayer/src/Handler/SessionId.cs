using System;

namespace PsrClientLayer.Handler
{
    /// <summary>
    /// Identifies one client session; equal ids name the same session (used as dictionary key).
    /// </summary>
    public class SessionId
    {
        public SessionId(string id)
        {
            Id = id;
        }

        public string Id { get; }

        public override bool Equals(object obj) => obj is SessionId other && string.Equals(Id, other.Id, StringComparison.Ordinal);

        public override int GetHashCode() => Id?.GetHashCode() ?? 0;

        public override string ToString() => Id;
    }
}
