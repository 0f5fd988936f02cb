namespace PsrAuthServiceLib.PsrAuthService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IPsrAuthServiceChannel : PsrAuthServiceLib.PsrAuthService.IPsrAuthService, System.ServiceModel.IClientChannel {
    }
}
