/*
 * Two application sync modes, AppSyncModeSmall being 0 and AppSyncModeAll 1.
 */
namespace PsrClientLayer.Models
{
	public enum AppSyncMode
	{
		AppSyncModeSmall,
		AppSyncModeAll
	}
}
