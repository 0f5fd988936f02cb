namespace PsrAuthServiceLib.PsrAuthService {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class PsrAuthServiceClient : System.ServiceModel.ClientBase<PsrAuthServiceLib.PsrAuthService.IPsrAuthService>, PsrAuthServiceLib.PsrAuthService.IPsrAuthService {
        
        public PsrAuthServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult GetFirstAuthentication(PsrAuthenticationObjectLib.Authentication.Request.FirstAuthenticatorRequest request) {
            return base.Channel.GetFirstAuthentication(request);
        }
        
        public System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> GetFirstAuthenticationAsync(PsrAuthenticationObjectLib.Authentication.Request.FirstAuthenticatorRequest request) {
            return base.Channel.GetFirstAuthenticationAsync(request);
        }
        
        public PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult InitializeFirstFactorReset(PsrAuthenticationObjectLib.Authentication.Request.InitializeFirstFactorResetRequest request) {
            return base.Channel.InitializeFirstFactorReset(request);
        }
        
        public System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> InitializeFirstFactorResetAsync(PsrAuthenticationObjectLib.Authentication.Request.InitializeFirstFactorResetRequest request) {
            return base.Channel.InitializeFirstFactorResetAsync(request);
        }
        
        public PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult AuthenticateUserKeySignatureCredential(PsrAuthenticationObjectLib.Authentication.AuthData.AuthenticationUserKeySignatureCredential credential) {
            return base.Channel.AuthenticateUserKeySignatureCredential(credential);
        }
        
        public System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> AuthenticateUserKeySignatureCredentialAsync(PsrAuthenticationObjectLib.Authentication.AuthData.AuthenticationUserKeySignatureCredential credential) {
            return base.Channel.AuthenticateUserKeySignatureCredentialAsync(credential);
        }
        
        public PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult AuthenticatePasswordHash(PsrAuthenticationObjectLib.Authentication.AuthData.PasswordHashCredential credential) {
            return base.Channel.AuthenticatePasswordHash(credential);
        }
        
        public System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> AuthenticatePasswordHashAsync(PsrAuthenticationObjectLib.Authentication.AuthData.PasswordHashCredential credential) {
            return base.Channel.AuthenticatePasswordHashAsync(credential);
        }
        
        public PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult AuthenticateAdPassword(PsrAuthenticationObjectLib.Authentication.AuthData.AdPasswordCredential credential) {
            return base.Channel.AuthenticateAdPassword(credential);
        }
        
        public System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> AuthenticateAdPasswordAsync(PsrAuthenticationObjectLib.Authentication.AuthData.AdPasswordCredential credential) {
            return base.Channel.AuthenticateAdPasswordAsync(credential);
        }
        
        public PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult AuthenticateRadiusToken(PsrAuthenticationObjectLib.Authentication.AuthData.RadiusTokenCredential credential) {
            return base.Channel.AuthenticateRadiusToken(credential);
        }
        
        public System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> AuthenticateRadiusTokenAsync(PsrAuthenticationObjectLib.Authentication.AuthData.RadiusTokenCredential credential) {
            return base.Channel.AuthenticateRadiusTokenAsync(credential);
        }
        
        public PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult AuthenticatePki(PsrAuthenticationObjectLib.Authentication.AuthData.PkiCredential credential) {
            return base.Channel.AuthenticatePki(credential);
        }
        
        public System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> AuthenticatePkiAsync(PsrAuthenticationObjectLib.Authentication.AuthData.PkiCredential credential) {
            return base.Channel.AuthenticatePkiAsync(credential);
        }
        
        public PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult AuthenticateYubico(PsrAuthenticationObjectLib.Authentication.AuthData.YubicoOneTimePasswordCredential credential) {
            return base.Channel.AuthenticateYubico(credential);
        }
        
        public System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> AuthenticateYubicoAsync(PsrAuthenticationObjectLib.Authentication.AuthData.YubicoOneTimePasswordCredential credential) {
            return base.Channel.AuthenticateYubicoAsync(credential);
        }
        
        public PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult AuthenticateRsa(PsrAuthenticationObjectLib.Authentication.AuthData.RsaSecurIdTokenCredential credential) {
            return base.Channel.AuthenticateRsa(credential);
        }
        
        public System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> AuthenticateRsaAsync(PsrAuthenticationObjectLib.Authentication.AuthData.RsaSecurIdTokenCredential credential) {
            return base.Channel.AuthenticateRsaAsync(credential);
        }
        
        public PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult AuthenticateSafeNet(PsrAuthenticationObjectLib.Authentication.AuthData.SafeNetOneTimePasswordCredential credential) {
            return base.Channel.AuthenticateSafeNet(credential);
        }
        
        public System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> AuthenticateSafeNetAsync(PsrAuthenticationObjectLib.Authentication.AuthData.SafeNetOneTimePasswordCredential credential) {
            return base.Channel.AuthenticateSafeNetAsync(credential);
        }
        
        public PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult AuthenticateFido2(PsrAuthenticationObjectLib.Authentication.AuthData.Fido2Credential credential) {
            return base.Channel.AuthenticateFido2(credential);
        }
        
        public System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> AuthenticateFido2Async(PsrAuthenticationObjectLib.Authentication.AuthData.Fido2Credential credential) {
            return base.Channel.AuthenticateFido2Async(credential);
        }
        
        public PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult AuthenticateSmartCard(PsrAuthenticationObjectLib.Authentication.AuthData.SmartCardCredential credential) {
            return base.Channel.AuthenticateSmartCard(credential);
        }
        
        public System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> AuthenticateSmartCardAsync(PsrAuthenticationObjectLib.Authentication.AuthData.SmartCardCredential credential) {
            return base.Channel.AuthenticateSmartCardAsync(credential);
        }
        
        public PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult AuthenticateApp(PsrAuthenticationObjectLib.Authentication.AuthData.AppCredential credential) {
            return base.Channel.AuthenticateApp(credential);
        }
        
        public System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> AuthenticateAppAsync(PsrAuthenticationObjectLib.Authentication.AuthData.AppCredential credential) {
            return base.Channel.AuthenticateAppAsync(credential);
        }
        
        public PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult AuthenticateLoginToken(PsrAuthenticationObjectLib.Authentication.AuthData.LoginTokenCredential credential) {
            return base.Channel.AuthenticateLoginToken(credential);
        }
        
        public System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> AuthenticateLoginTokenAsync(PsrAuthenticationObjectLib.Authentication.AuthData.LoginTokenCredential credential) {
            return base.Channel.AuthenticateLoginTokenAsync(credential);
        }
        
        public PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult AuthenticateGoogleAuth(PsrAuthenticationObjectLib.Authentication.AuthData.GoogleAuthCredential credential) {
            return base.Channel.AuthenticateGoogleAuth(credential);
        }
        
        public System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> AuthenticateGoogleAuthAsync(PsrAuthenticationObjectLib.Authentication.AuthData.GoogleAuthCredential credential) {
            return base.Channel.AuthenticateGoogleAuthAsync(credential);
        }
        
        public byte[] GetServerPublicKey(string databaseName) {
            return base.Channel.GetServerPublicKey(databaseName);
        }
        
        public System.Threading.Tasks.Task<byte[]> GetServerPublicKeyAsync(string databaseName) {
            return base.Channel.GetServerPublicKeyAsync(databaseName);
        }
        
        public byte[] GetUserAdProfilePublicKey(string databaseName, string userName) {
            return base.Channel.GetUserAdProfilePublicKey(databaseName, userName);
        }
        
        public System.Threading.Tasks.Task<byte[]> GetUserAdProfilePublicKeyAsync(string databaseName, string userName) {
            return base.Channel.GetUserAdProfilePublicKeyAsync(databaseName, userName);
        }
        
        public PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult ConfigureAuthentication(PsrAuthenticationObjectLib.Authentication.AuthConfiguration.AuthenticationConfiguration config) {
            return base.Channel.ConfigureAuthentication(config);
        }
        
        public System.Threading.Tasks.Task<PsrAuthenticationObjectLib.Authentication.AuthResult.AuthenticationResult> ConfigureAuthenticationAsync(PsrAuthenticationObjectLib.Authentication.AuthConfiguration.AuthenticationConfiguration config) {
            return base.Channel.ConfigureAuthenticationAsync(config);
        }
    }
}
