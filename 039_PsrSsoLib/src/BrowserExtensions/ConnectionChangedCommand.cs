/*
 * Bundles the state sent on a connection change: the SSO containers, the fill templates, an
 * add-template option, the agent's sessions and the agent version. Each AgentSession describes one
 * database session, with its forms, organisation units, current user and three user-right flags.
 */
using QuaveVia.PsrService;

namespace PsrSsoLib.BrowserExtensions
{
    /// <summary>
    /// Unlike the command payloads, this class does not derive from ExtensionCommandBase, so it has
    /// no MessageId.
    /// </summary>
    public class ConnectionChangedCommand
    {
        public ExtensionContainer[] SsoContainer { get; set; }
        public FillScript[] Templates { get; set; }
        public bool OptionCanAddTemplate { get; set; }
        public AgentSession[] AgentSessions { get; set; }
        public System.Version AgentVersion { get; set; }
    }

    public class AgentSession
    {
        public string SessionId { get; set; }
        public string DatabaseName { get; set; }
        public JalrotorContainer[] Forms { get; set; }
        public System.Guid? LastSelectedFormId { get; set; }
        public OrganisationUnitStructure[] OrganisationUnits { get; set; }
        public System.Guid CurrentUserId { get; set; }
        public string UserName { get; set; }
        public bool UserRightOptionCanShowPresetsInData { get; set; }
        public bool UserRightOptionSelectPresetTemplate { get; set; }
        public bool UserRightOptionCanUsePrivateData { get; set; }
    }
}
