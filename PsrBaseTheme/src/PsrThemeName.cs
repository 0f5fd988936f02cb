namespace PsrBaseTheme
{
    /// <summary>
    /// The client themes; the name is what the settings store.
    /// </summary>
    public enum PsrThemeName
    {
        Light,
        Dark
    }
}
