namespace JalrotorQualityLib
{
    /// <summary>
    /// Advice for a weak password; the names are the resource keys of the texts shown.
    /// </summary>
    public enum Suggestion
    {
        AddAnotherWordOrTwo,
        UseLongerKeyboardPattern,
        AvoidRepeatedWordsAndChars,
        AvoidSequences,
        AvoidRecentYears,
        AvoidDatesAndYears,
        CapitalizationDoesNotHelp,
        AllUppercaseDoesNotHelp,
        PredictableSubstitutionsDoNotHelp,
        ShortenPassword,
    }
}
