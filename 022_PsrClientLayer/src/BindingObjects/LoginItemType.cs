/*
 * Names the inputs a login can show: user name, password, and multifactor steps for token codes,
 * PINs, certificates and server time difference.
 */
namespace PsrClientLayer.BindingObjects
{
    public enum LoginItemType
    {
        UserName,
        Password,
        MultifactorGoogleInit,
        MultifactorRsaUserName,
        MultifactorSafeNetOtpUserName,
        MultifactorRequireTokenCode,
        MultifactorRequirePin,
        MultifactorRequireNextTokenCode,
        MultifactorRequireNewPin,
        MultifactorRequireTokenPassword,
        MultifactorRequirePkiCertificate,
        MultifactorShowServerTimeDifference
    }
}
