/*
 * Assignment action: insert, ignore, or insert as tag or organisation unit.
 */
namespace PsrClientLayer.Models
{
	public enum AssignmentActionType
	{
		ActionTypeInsert,
		ActionTypeIgnore,
		ActionTypeInsertAsTag,
		ActionTypeInsertAsOrganisationUnit
	}
}
