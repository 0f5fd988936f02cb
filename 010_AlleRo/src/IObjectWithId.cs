using System;

namespace AlleRo
{
    /// <summary>
    /// An object identified by a Guid.
    /// </summary>
    public interface IObjectWithId
    {
        Guid Id { get; }
    }
}
