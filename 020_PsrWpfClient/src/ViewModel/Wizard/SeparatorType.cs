/*
 * Field separators for the wizard, including a custom one.
 */
namespace PsrWpfClient.ViewModel.Wizard
{
    public enum SeparatorType
    {
        SeparatorSpace,
        SeparatorTabStop,
        SeparatorSemicolon,
        SeparatorComma,
	    SeparatorCustom
    }
}
