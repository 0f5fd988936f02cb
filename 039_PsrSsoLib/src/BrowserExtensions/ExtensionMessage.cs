/*
 * Envelope exchanged with the browser extension. It holds a Command name, a MessageId, an untyped
 * Data payload and a flag saying whether that payload is encrypted. The constants are the known
 * command names. Most equal their identifier, but ParseWebsiteCommand is "DomResult" and
 * RequestAutofillCommand is "RequestAutofill", so comparisons must use the constants and not the
 * identifier text.
 */
namespace PsrSsoLib.BrowserExtensions
{
    public class ExtensionMessage
    {
        public const string GetDomCommand = "GetDomCommand";
        public const string FillDomCommand = "FillDomCommand";
        public const string SubmitCommand = "SubmitCommand";
        public const string ClickCommand = "ClickCommand";
        public const string SaveTemplateCommand = "SaveTemplateCommand";
        public const string AutofillCommand = "AutofillCommand";
        public const string LogMessageCommand = "LogMessageCommand";
        public const string TestTemplateCommand = "TestTemplateCommand";
        public const string AutofillAuthCommand = "AutofillAuthCommand";
        public const string ConnectionChangedCommand = "ConnectionChangedCommand";
        public const string UpdateOptionsCommand = "UpdateOptionsCommand";
        public const string InitExtensionCommand = "InitExtensionCommand";
        public const string GenerateKeyCommand = "GenerateKeyCommand";
        public const string ReloadSsoContainersCommand = "ReloadSsoContainersCommand";
        public const string InitSuccessfulCommand = "InitSuccessfulCommand";
        public const string ParseWebsiteCommand = "DomResult";
        public const string RequestAutofillCommand = "RequestAutofill";
        public const string PortExchangeCommand = "PortExchangeCommand";
        public const string CopyToClipboardCommand = "CopyToClipboardCommand";
        public const string DeleteTemplateCommand = "DeleteTemplateCommand";
        public const string SetLastFormSelectionCommand = "SetLastFormSelectionCommand";
        public const string AddPasswordCommand = "AddPasswordCommand";
        public const string GetTemplateGroupListCommand = "GetTemplateGroupListCommand";
        public const string GetDefaultOrganisationUnitTemplateGroupIdCommand = "GetDefaultOrganisationUnitTemplateGroupIdCommand";
        /// <summary>
        /// Leaves every property at its default: null strings, null Data and DataEncrypted false.
        /// This lets a serializer create an empty instance and then set the properties.
        /// </summary>
        public ExtensionMessage()
        {
        }

       /// <summary>
       /// data and dataEncrypted are optional. For example, new
       /// ExtensionMessage(ExtensionMessage.InitSuccessfulCommand, id) gives null Data and
       /// DataEncrypted false.
       /// </summary>
       public ExtensionMessage(string command, string messageId, object data = null, bool dataEncrypted = false)
        {
            Command = command;
            MessageId = messageId;
            Data = data;
            DataEncrypted = dataEncrypted;
        }

        /// <summary>
        ///  Gets or sets the command.
        /// </summary>
        public string Command { get; set; }

        /// <summary>
        /// Gets or sets the message id
        /// </summary>
        public string MessageId { get; set; }

        /// <summary>
        /// Typed as object, so a receiver must decide from Command which type to cast it to.
        /// </summary>
        public object Data { get; set; }

        /// <summary>
        /// Only stores the flag; this class neither encrypts nor decrypts Data.
        /// </summary>
        public bool DataEncrypted { get; set; }
    }
}
