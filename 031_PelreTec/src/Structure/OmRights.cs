/*
 * Access rights as single-bit flags that combine with bitwise OR, so Read plus Write gives 3.
 */
using System.Runtime.Serialization;

namespace PelreTec.Structure
{
	[System.Flags]
	public enum OmRights
	{
		[EnumMember] RightRead = 1,
		[EnumMember] RightWrite = 2,
		[EnumMember] RightDelete = 4,
		[EnumMember] RightRight = 8,
		[EnumMember] RightMove = 16,
		[EnumMember] RightExport = 32,
		[EnumMember] RightPrint = 64,
		[EnumMember] RightAppend = 128,
		/// <summary>
		/// None is 0, so no right bits are set.
		/// </summary>
		None = 0,
	}
}
