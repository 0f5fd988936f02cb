// Stand-in for Fleck's IWebSocketConnectionInfo: only the connection id SeltaTra reads.
using System;

namespace Fleck
{
    public interface IWebSocketConnectionInfo
    {
        Guid Id { get; }
    }
}
