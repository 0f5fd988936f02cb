using System;

namespace PsrSsoClient.Communication
{
    /// <summary>
    /// Callbacks raised by the browser extension connection, one per command the extension can
    /// send.
    /// </summary>
    public interface IExtensionListener
    {
        /// <param name="id">the DataId of the SSO-Content</param>
        /// <param name="command">The command for extension</param>
        void OnInitExtension(Guid id, PsrSsoLib.BrowserExtensions.InitExtensionCommand command);

        /// <summary>
        /// Method is invoked if extension was successfully initialized
        /// </summary>
        /// <param name="id"></param>
        /// <param name="command"></param>
        void OnInitSuccessful(Guid id, PsrSsoLib.BrowserExtensions.InitExtensionCommand command);

        /// <summary>
        /// Function is invoked if extensionwants to enter values in the website
        /// </summary>
        /// <param name="id">Extension-ConatinerId</param>
        /// <param name="command">The AutoFillCommand for the WebSite</param>
        void OnAutofillRequest(Guid id, PsrSsoLib.BrowserExtensions.AutofillCommand command);

        /// <summary>
        /// Function is invoked if status of extension is changed regardless of extension-request
        /// </summary>
        /// <param name="id">The extension-Id</param>
        /// <param name="connected">true if extension started, false if extension shut down</param>
        void OnStatusChanged(Guid id, bool connected);

        /// <summary>
        /// Function is invoked if client wants to reload sso-containers form service
        /// </summary>
        /// <param name="id">The extension-Id</param>
        /// <param name="message">The refresh-command with Id to reload only one container</param>
        void OnReloadSsoContainers(Guid? id, PsrSsoLib.BrowserExtensions.ExtensionCommandBase message);

        /// <summary>
        /// Function is invoked if Extension wants to parse a Website
        /// </summary>
        /// <param name="id">The extenstion-Id</param>
        /// <param name="website">The parsed website with all informations</param>
        void OnParseWebsite(Guid id, PsrSsoLib.BrowserExtensions.WebSite website);

        /// <summary>
        /// Function is invoked if User wants to save a website as a template
        /// </summary>
        /// <param name="id">The extension-Id</param>
        /// <param name="script">The script with the Website-Informations</param>
        /// <returns>true if call ws sucessful otherwise false</returns>
        bool OnSaveTemplate(Guid id, PsrSsoLib.BrowserExtensions.FillScript script);

        /// <summary>
        /// Function is invoked if website wants to copy a text into the agent
        /// </summary>
        /// <param name="id">The extension-Id</param>
        /// <param name="command">The command with the text</param>
        void OnCopyToClipboard(Guid id, PsrSsoLib.BrowserExtensions.CopyToClipboardCommand command);

        /// <summary>
        /// Function is invoked if websocket connection is closed
        /// </summary>
        void ConnectionClosed();

        /// <summary>
        /// Function is invoked if extension wants to delete a template
        /// </summary>
        /// <param name="id">extension-id</param>
        /// <param name="command">command of extension</param>
        void OnDeleteTemplateCommand( Guid id, PsrSsoLib.BrowserExtensions.DeleteTemplateCommand command );
    }
}
