namespace PsrMaintenanceServiceLayer.PsrMaintenanceService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="PsrMaintenanceService.IPsrMaintenanceService")]
    public interface IPsrMaintenanceService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrMaintenanceService/SetDatabase", ReplyAction="http://tempuri.org/IPsrMaintenanceService/SetDatabaseResponse")]
        void SetDatabase(string databaseName, string clientVersion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrMaintenanceService/SetSessionId", ReplyAction="http://tempuri.org/IPsrMaintenanceService/SetSessionIdResponse")]
        void SetSessionId(System.Guid clientInstanceId, string sessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrMaintenanceService/GetOrganisationUnitUserGuid", ReplyAction="http://tempuri.org/IPsrMaintenanceService/GetOrganisationUnitUserGuidResponse")]
        System.Nullable<System.Guid> GetOrganisationUnitUserGuid(string userName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrMaintenanceService/GetOrganisationUnitUserSalt", ReplyAction="http://tempuri.org/IPsrMaintenanceService/GetOrganisationUnitUserSaltResponse")]
        byte[] GetOrganisationUnitUserSalt(string userName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrMaintenanceService/GetOrganisationUnitServerPublicKey", ReplyAction="http://tempuri.org/IPsrMaintenanceService/GetOrganisationUnitServerPublicKeyResponse")]
        byte[] GetOrganisationUnitServerPublicKey(string userName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrMaintenanceService/GetKnownDatabaseNames", ReplyAction="http://tempuri.org/IPsrMaintenanceService/GetKnownDatabaseNamesResponse")]
        string[] GetKnownDatabaseNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrMaintenanceService/GetServerFileVersion", ReplyAction="http://tempuri.org/IPsrMaintenanceService/GetServerFileVersionResponse")]
        string GetServerFileVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrMaintenanceService/IsOfflineModeDisabled", ReplyAction="http://tempuri.org/IPsrMaintenanceService/IsOfflineModeDisabledResponse")]
        bool IsOfflineModeDisabled();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrMaintenanceService/IsMobileSynchronisationEnabled", ReplyAction="http://tempuri.org/IPsrMaintenanceService/IsMobileSynchronisationEnabledResponse")]
        bool IsMobileSynchronisationEnabled();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrMaintenanceService/IsSoftwareMaintenanceExpired", ReplyAction="http://tempuri.org/IPsrMaintenanceService/IsSoftwareMaintenanceExpiredResponse")]
        bool IsSoftwareMaintenanceExpired();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrMaintenanceService/GetWebClientUrl", ReplyAction="http://tempuri.org/IPsrMaintenanceService/GetWebClientUrlResponse")]
        string GetWebClientUrl();
    }
}
