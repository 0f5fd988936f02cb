namespace PrisaRio
{
    /// <summary>
    /// Stufen des Meldungschweregrads
    /// </summary>
    public enum EscalationLevels : byte
    {
        DebugMessage = 0,
        VerboseMessage,
        NormalMessage,
        WarningMessage,
        /// <summary>
        /// The value 4 is not used, so ErrorMessage is 5. Any comparisons made with &gt;= still
        /// work.
        /// </summary>
        ErrorMessage = 5,
    }
}
