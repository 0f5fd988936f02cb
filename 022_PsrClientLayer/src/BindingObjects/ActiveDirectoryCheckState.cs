/*
 * Four check box display states: unchecked, checked, filled black, filled gray.
 */
namespace PsrClientLayer.BindingObjects
{
	public enum ActiveDirectoryCheckState
	{
		Unchecked,
		Checked,
		FilledBlack,
		FilledGray
	}
}
