namespace PsrAuthServiceLib.PsrAuthService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PublicKeyCredentialType", Namespace="http://schemas.datacontract.org/2004/07/JalrotorFido2.Objects")]
    public enum PublicKeyCredentialType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PublicKey = 0,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="PsrAuthService.IPsrAuthService")]
    public interface IPsrAuthService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/GetFirstAuthentication", ReplyAction="http://tempuri.org/IPsrAuthService/GetFirstAuthenticationResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultCompleted))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationUserKeySignatureRequirement))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultLoginFailed))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthConfigurationRequirements))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthCredentialRequirements))]
        PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult GetFirstAuthentication(PsrAuthenticationObjectLib.Authentication.Request.FirstAuthenticatorRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/GetFirstAuthentication", ReplyAction="http://tempuri.org/IPsrAuthService/GetFirstAuthenticationResponse")]
        System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> GetFirstAuthenticationAsync(PsrAuthenticationObjectLib.Authentication.Request.FirstAuthenticatorRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/InitializeFirstFactorReset", ReplyAction="http://tempuri.org/IPsrAuthService/InitializeFirstFactorResetResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultCompleted))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationUserKeySignatureRequirement))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultLoginFailed))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthConfigurationRequirements))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthCredentialRequirements))]
        PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult InitializeFirstFactorReset(PsrAuthenticationObjectLib.Authentication.Request.InitializeFirstFactorResetRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/InitializeFirstFactorReset", ReplyAction="http://tempuri.org/IPsrAuthService/InitializeFirstFactorResetResponse")]
        System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> InitializeFirstFactorResetAsync(PsrAuthenticationObjectLib.Authentication.Request.InitializeFirstFactorResetRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/AuthenticateUserKeySignatureCredential", ReplyAction="http://tempuri.org/IPsrAuthService/AuthenticateUserKeySignatureCredentialResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultCompleted))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationUserKeySignatureRequirement))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultLoginFailed))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthConfigurationRequirements))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthCredentialRequirements))]
        PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult AuthenticateUserKeySignatureCredential(PsrAuthenticationObjectLib.Authentication.AuthData.AuthenticationUserKeySignatureCredential credential);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/AuthenticateUserKeySignatureCredential", ReplyAction="http://tempuri.org/IPsrAuthService/AuthenticateUserKeySignatureCredentialResponse")]
        System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> AuthenticateUserKeySignatureCredentialAsync(PsrAuthenticationObjectLib.Authentication.AuthData.AuthenticationUserKeySignatureCredential credential);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/AuthenticatePasswordHash", ReplyAction="http://tempuri.org/IPsrAuthService/AuthenticatePasswordHashResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultCompleted))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationUserKeySignatureRequirement))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultLoginFailed))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthConfigurationRequirements))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthCredentialRequirements))]
        PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult AuthenticatePasswordHash(PsrAuthenticationObjectLib.Authentication.AuthData.PasswordHashCredential credential);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/AuthenticatePasswordHash", ReplyAction="http://tempuri.org/IPsrAuthService/AuthenticatePasswordHashResponse")]
        System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> AuthenticatePasswordHashAsync(PsrAuthenticationObjectLib.Authentication.AuthData.PasswordHashCredential credential);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/AuthenticateAdPassword", ReplyAction="http://tempuri.org/IPsrAuthService/AuthenticateAdPasswordResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultCompleted))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationUserKeySignatureRequirement))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultLoginFailed))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthConfigurationRequirements))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthCredentialRequirements))]
        PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult AuthenticateAdPassword(PsrAuthenticationObjectLib.Authentication.AuthData.AdPasswordCredential credential);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/AuthenticateAdPassword", ReplyAction="http://tempuri.org/IPsrAuthService/AuthenticateAdPasswordResponse")]
        System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> AuthenticateAdPasswordAsync(PsrAuthenticationObjectLib.Authentication.AuthData.AdPasswordCredential credential);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/AuthenticateRadiusToken", ReplyAction="http://tempuri.org/IPsrAuthService/AuthenticateRadiusTokenResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultCompleted))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationUserKeySignatureRequirement))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultLoginFailed))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthConfigurationRequirements))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthCredentialRequirements))]
        PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult AuthenticateRadiusToken(PsrAuthenticationObjectLib.Authentication.AuthData.RadiusTokenCredential credential);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/AuthenticateRadiusToken", ReplyAction="http://tempuri.org/IPsrAuthService/AuthenticateRadiusTokenResponse")]
        System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> AuthenticateRadiusTokenAsync(PsrAuthenticationObjectLib.Authentication.AuthData.RadiusTokenCredential credential);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/AuthenticatePki", ReplyAction="http://tempuri.org/IPsrAuthService/AuthenticatePkiResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultCompleted))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationUserKeySignatureRequirement))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultLoginFailed))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthConfigurationRequirements))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthCredentialRequirements))]
        PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult AuthenticatePki(PsrAuthenticationObjectLib.Authentication.AuthData.PkiCredential credential);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/AuthenticatePki", ReplyAction="http://tempuri.org/IPsrAuthService/AuthenticatePkiResponse")]
        System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> AuthenticatePkiAsync(PsrAuthenticationObjectLib.Authentication.AuthData.PkiCredential credential);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/AuthenticateYubico", ReplyAction="http://tempuri.org/IPsrAuthService/AuthenticateYubicoResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultCompleted))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationUserKeySignatureRequirement))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultLoginFailed))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthConfigurationRequirements))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthCredentialRequirements))]
        PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult AuthenticateYubico(PsrAuthenticationObjectLib.Authentication.AuthData.YubicoOneTimePasswordCredential credential);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/AuthenticateYubico", ReplyAction="http://tempuri.org/IPsrAuthService/AuthenticateYubicoResponse")]
        System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> AuthenticateYubicoAsync(PsrAuthenticationObjectLib.Authentication.AuthData.YubicoOneTimePasswordCredential credential);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/AuthenticateRsa", ReplyAction="http://tempuri.org/IPsrAuthService/AuthenticateRsaResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultCompleted))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationUserKeySignatureRequirement))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultLoginFailed))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthConfigurationRequirements))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthCredentialRequirements))]
        PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult AuthenticateRsa(PsrAuthenticationObjectLib.Authentication.AuthData.RsaSecurIdTokenCredential credential);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/AuthenticateRsa", ReplyAction="http://tempuri.org/IPsrAuthService/AuthenticateRsaResponse")]
        System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> AuthenticateRsaAsync(PsrAuthenticationObjectLib.Authentication.AuthData.RsaSecurIdTokenCredential credential);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/AuthenticateSafeNet", ReplyAction="http://tempuri.org/IPsrAuthService/AuthenticateSafeNetResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultCompleted))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationUserKeySignatureRequirement))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultLoginFailed))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthConfigurationRequirements))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthCredentialRequirements))]
        PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult AuthenticateSafeNet(PsrAuthenticationObjectLib.Authentication.AuthData.SafeNetOneTimePasswordCredential credential);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/AuthenticateSafeNet", ReplyAction="http://tempuri.org/IPsrAuthService/AuthenticateSafeNetResponse")]
        System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> AuthenticateSafeNetAsync(PsrAuthenticationObjectLib.Authentication.AuthData.SafeNetOneTimePasswordCredential credential);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/AuthenticateFido2", ReplyAction="http://tempuri.org/IPsrAuthService/AuthenticateFido2Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultCompleted))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationUserKeySignatureRequirement))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultLoginFailed))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthConfigurationRequirements))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthCredentialRequirements))]
        PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult AuthenticateFido2(PsrAuthenticationObjectLib.Authentication.AuthData.Fido2Credential credential);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/AuthenticateFido2", ReplyAction="http://tempuri.org/IPsrAuthService/AuthenticateFido2Response")]
        System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> AuthenticateFido2Async(PsrAuthenticationObjectLib.Authentication.AuthData.Fido2Credential credential);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/AuthenticateSmartCard", ReplyAction="http://tempuri.org/IPsrAuthService/AuthenticateSmartCardResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultCompleted))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationUserKeySignatureRequirement))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultLoginFailed))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthConfigurationRequirements))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthCredentialRequirements))]
        PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult AuthenticateSmartCard(PsrAuthenticationObjectLib.Authentication.AuthData.SmartCardCredential credential);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/AuthenticateSmartCard", ReplyAction="http://tempuri.org/IPsrAuthService/AuthenticateSmartCardResponse")]
        System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> AuthenticateSmartCardAsync(PsrAuthenticationObjectLib.Authentication.AuthData.SmartCardCredential credential);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/AuthenticateApp", ReplyAction="http://tempuri.org/IPsrAuthService/AuthenticateAppResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultCompleted))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationUserKeySignatureRequirement))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultLoginFailed))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthConfigurationRequirements))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthCredentialRequirements))]
        PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult AuthenticateApp(PsrAuthenticationObjectLib.Authentication.AuthData.AppCredential credential);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/AuthenticateApp", ReplyAction="http://tempuri.org/IPsrAuthService/AuthenticateAppResponse")]
        System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> AuthenticateAppAsync(PsrAuthenticationObjectLib.Authentication.AuthData.AppCredential credential);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/AuthenticateLoginToken", ReplyAction="http://tempuri.org/IPsrAuthService/AuthenticateLoginTokenResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultCompleted))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationUserKeySignatureRequirement))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultLoginFailed))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthConfigurationRequirements))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthCredentialRequirements))]
        PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult AuthenticateLoginToken(PsrAuthenticationObjectLib.Authentication.AuthData.LoginTokenCredential credential);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/AuthenticateLoginToken", ReplyAction="http://tempuri.org/IPsrAuthService/AuthenticateLoginTokenResponse")]
        System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> AuthenticateLoginTokenAsync(PsrAuthenticationObjectLib.Authentication.AuthData.LoginTokenCredential credential);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/AuthenticateGoogleAuth", ReplyAction="http://tempuri.org/IPsrAuthService/AuthenticateGoogleAuthResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultCompleted))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationUserKeySignatureRequirement))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultLoginFailed))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthConfigurationRequirements))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthCredentialRequirements))]
        PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult AuthenticateGoogleAuth(PsrAuthenticationObjectLib.Authentication.AuthData.GoogleAuthCredential credential);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/AuthenticateGoogleAuth", ReplyAction="http://tempuri.org/IPsrAuthService/AuthenticateGoogleAuthResponse")]
        System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> AuthenticateGoogleAuthAsync(PsrAuthenticationObjectLib.Authentication.AuthData.GoogleAuthCredential credential);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/GetServerPublicKey", ReplyAction="http://tempuri.org/IPsrAuthService/GetServerPublicKeyResponse")]
        byte[] GetServerPublicKey(string databaseName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/GetServerPublicKey", ReplyAction="http://tempuri.org/IPsrAuthService/GetServerPublicKeyResponse")]
        System.Threading.Tasks.Task<byte[]> GetServerPublicKeyAsync(string databaseName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/GetUserAdProfilePublicKey", ReplyAction="http://tempuri.org/IPsrAuthService/GetUserAdProfilePublicKeyResponse")]
        byte[] GetUserAdProfilePublicKey(string databaseName, string userName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/GetUserAdProfilePublicKey", ReplyAction="http://tempuri.org/IPsrAuthService/GetUserAdProfilePublicKeyResponse")]
        System.Threading.Tasks.Task<byte[]> GetUserAdProfilePublicKeyAsync(string databaseName, string userName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/ConfigureAuthentication", ReplyAction="http://tempuri.org/IPsrAuthService/ConfigureAuthenticationResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthConfiguration.AppAuthConfiguration))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthConfiguration.Fido2AuthenticationConfiguration))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthConfiguration.GoogleAuthConfiguration))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthConfiguration.PkiConfiguration))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthConfiguration.RsaSecurIdTokenConfiguration))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthConfiguration.SafeNetOneTimePasswordConfiguration))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthConfiguration.YubicoOneTimePasswordConfiguration))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthConfiguration.SmartCardConfiguration))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthConfiguration.PasswordHashAuthConfiguration))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthConfiguration.DeleteFactorConfiguration))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultCompleted))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationUserKeySignatureRequirement))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResultLoginFailed))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthConfigurationRequirements))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(PsrAuthenticationObjectLib.Authentication.AuthResult.PossibleAuthCredentialRequirements))]
        PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult ConfigureAuthentication(PsrAuthenticationObjectLib.Authentication.AuthConfiguration.AuthenticationConfiguration config);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrAuthService/ConfigureAuthentication", ReplyAction="http://tempuri.org/IPsrAuthService/ConfigureAuthenticationResponse")]
        System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> ConfigureAuthenticationAsync(PsrAuthenticationObjectLib.Authentication.AuthConfiguration.AuthenticationConfiguration config);
    }
}
