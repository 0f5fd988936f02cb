namespace JalrotorExceptionLib
{
    public enum JalrotorExceptionPlausibilityType
    {
        PlausibilityTypeMandatory,
        PlausibilityTypeMaximum,
        PlausibilityTypeMinimum,
        PlausibilityTypeWrongChars,
        PlausibilityTypeRegex,
        PlausibilityTypeFormat,
        PlausibilityTypeByDatabase,
        Logical,
        NotAllowed,
        Dublicated,
        TooLong,
    }
}
