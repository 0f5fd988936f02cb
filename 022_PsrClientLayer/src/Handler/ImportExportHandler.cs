/*
 * Adds nothing to HandlerBase except a path computed once in the static constructor: a folder
 * named "Password Safe and Repository" inside the user's Personal folder.
 */
using System;
using System.IO;

namespace PsrClientLayer.Handler
{
	internal class ImportExportHandler : HandlerBase
	{
		public static readonly string PasswordSafeFolder;

		public ImportExportHandler(SessionId sessionId, PsrServiceClientLayer.Service.Connection connection)
			: base(sessionId, connection)
		{
		}
		static ImportExportHandler() {
			string personalPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			PasswordSafeFolder = personalPath + Path.DirectorySeparatorChar + "Password Safe and Repository";
		}
	}
}
