/*
 * Lists the steps of an SSO configuration, from selecting a control to graphical recognition.
 */
namespace PsrWpfClient.View.SSO
{
    public enum ConfigStep
    {
        SelectControl,
        SelectAction,
        DefineDirectField,
        DefineScript,
        SelectConfigItem,
        EditConfigName,
        EditConfig,
        EditConfigItem,
        DefineGraphicalRecognition
    }
}
