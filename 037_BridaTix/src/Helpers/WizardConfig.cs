namespace BridaTix.Helpers
{
    /// <summary>
    /// Configuration a wizard passes to its views (localisation placeholders).
    /// </summary>
    public class WizardConfig
    {
    }
}
