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

        // Names callers use for the levels above
        Debug = DebugMessage, None = DebugMessage, Nil = DebugMessage,
        TraceInfo = VerboseMessage, NoError = VerboseMessage, Low = VerboseMessage,
        Info = NormalMessage, Information = NormalMessage, Concern = NormalMessage,
        Warning = WarningMessage, TraceWarning = WarningMessage, StarkWarning = WarningMessage, GUI_Warn = WarningMessage, Level2Minor = WarningMessage, Medium = WarningMessage,
        CheckUserInput = WarningMessage, CatchedException = WarningMessage, ExceptionHandled = WarningMessage, CustomerSolvableException = WarningMessage,
        Error = ErrorMessage, Errors = ErrorMessage, error = ErrorMessage, ErrorNotify = ErrorMessage, Exception = ErrorMessage, RuntimeError = ErrorMessage, Production = ErrorMessage,
        Critical = ErrorMessage, Serious = ErrorMessage, EscalationSevere = ErrorMessage, Fatal = ErrorMessage, Panic = ErrorMessage, EMail = ErrorMessage, MessageBox = ErrorMessage,
    }
}
