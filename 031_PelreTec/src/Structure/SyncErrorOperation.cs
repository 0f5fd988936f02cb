/*
 * Sync error operation kinds, numbered implicitly from zero: None 0, Add 1, Edit 2, Delete 3.
 */
namespace PelreTec.Structure
{
	public enum SyncErrorOperation
	{
		SyncErrorOperationNone,
		SyncErrorOperationAdd,
		SyncErrorOperationEdit,
		SyncErrorOperationDelete,
	};
}
