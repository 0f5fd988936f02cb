namespace PelreTec.Structure
{
    /// <summary>
    /// The value of the "Type" column of the Options table that selects the option subtype; same
    /// order as OmOptionTypes.
    /// </summary>
    public enum OptionTypes
    {
        String,
        DateTime,
        Boolean,
        List,
        File,
        Folder,
        Time,
        Integer,
        Double,
        Password,
        IntegerExt,
        DoubleExt,
    }
}
