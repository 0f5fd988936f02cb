/*
 * Authentication input that carries only a hash algorithm name.
 */
namespace PsrServiceClientLayer.Authentication.BindingObjects
{
	public class FillablePkiCredential : FillableAuthentication
	{
		public string? HashAlgorithm;
	}
}
