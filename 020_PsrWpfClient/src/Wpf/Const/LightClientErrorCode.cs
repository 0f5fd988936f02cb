/*
 * Error codes for the light client: 0 is Unknown, the 10s concern saving a password and the 20s
 * the default form.
 */
namespace PsrWpfClient.Wpf.Const
{
    public enum LightClientErrorCode
    {
        Unknown = 0,
        SavePasswordUnknown = 10,
        SavePasswordPlausibilityField = 11,
        NoDefaultForm = 20,
        DefaultFormNotFound = 21,
        DefaultFormMissingFields = 22,
        DefaultFormImpossiblePlausibility = 23,
    }
}
