namespace QuaveVia.PsrService {
    
    /// <summary>
    /// Result types a report can be produced in; <see cref="Count"/> ends the list and is no choice.
    /// Callers only name <see cref="Count"/>, so no other result type is known here.
    /// </summary>
    public enum MtoReportResultTypes {
        Count,
    }
}
