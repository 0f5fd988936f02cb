/*
 * Holds the session id and service connection shared by derived handlers, with empty virtual Close
 * and InitializeHandlerLinks hooks that subclasses may override.
 */
using PsrClientLib;

using PrisaRio;

namespace PsrClientLayer.Handler
{
	internal abstract class HandlerBase
	{
		protected readonly SessionId SessionId;

		protected readonly PsrServiceClientLayer.Service.Connection Connection;
		protected HandlerBase(SessionId sessionId, PsrServiceClientLayer.Service.Connection connection)
		{
			SessionId = sessionId;
			Connection = connection;
		}

		public virtual void Close()
		{
		}

		public virtual void InitializeHandlerLinks()
		{
		}
	}
}
