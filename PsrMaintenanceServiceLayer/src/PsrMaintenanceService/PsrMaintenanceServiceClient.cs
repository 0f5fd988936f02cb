namespace PsrMaintenanceServiceLayer.PsrMaintenanceService {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class PsrMaintenanceServiceClient : System.ServiceModel.ClientBase<PsrMaintenanceServiceLayer.PsrMaintenanceService.IPsrMaintenanceService>, PsrMaintenanceServiceLayer.PsrMaintenanceService.IPsrMaintenanceService {
        
        public PsrMaintenanceServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public void SetDatabase(string databaseName, string clientVersion) {
            base.Channel.SetDatabase(databaseName, clientVersion);
        }
        
        public void SetSessionId(System.Guid clientInstanceId, string sessionId) {
            base.Channel.SetSessionId(clientInstanceId, sessionId);
        }
        
        public System.Nullable<System.Guid> GetOrganisationUnitUserGuid(string userName) {
            return base.Channel.GetOrganisationUnitUserGuid(userName);
        }
        
        public byte[] GetOrganisationUnitUserSalt(string userName) {
            return base.Channel.GetOrganisationUnitUserSalt(userName);
        }
        
        public byte[] GetOrganisationUnitServerPublicKey(string userName) {
            return base.Channel.GetOrganisationUnitServerPublicKey(userName);
        }
        
        public string[] GetKnownDatabaseNames() {
            return base.Channel.GetKnownDatabaseNames();
        }
        
        public string GetServerFileVersion() {
            return base.Channel.GetServerFileVersion();
        }
        
        public bool IsOfflineModeDisabled() {
            return base.Channel.IsOfflineModeDisabled();
        }
        
        public bool IsMobileSynchronisationEnabled() {
            return base.Channel.IsMobileSynchronisationEnabled();
        }
        
        public bool IsSoftwareMaintenanceExpired() {
            return base.Channel.IsSoftwareMaintenanceExpired();
        }
        
        public string GetWebClientUrl() {
            return base.Channel.GetWebClientUrl();
        }
    }
}
