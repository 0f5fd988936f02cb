/*
 * Disposable business manager that swaps a user's password hash together with the new salt and
 * encrypted private key in one call.
 */
using System;

namespace PsrAuthenticationObjectLib.Authentication.Interfaces
{
    public interface IAuthOrganisationManager : IAuthBusinessManager, IDisposable
    {
        /// <summary>
        /// allowChangeOwnPasswordWithoutOld is false when omitted.
        /// </summary>
        void ChangeOrganisationUnitUserPassword(Guid userId, byte[] oldHash,
            byte[] newHash, byte[] newUserPasswordSalt,
            byte[] newEncryptedUserPrivateKey,
            bool requireChangePassOnNextLogin,
            bool allowChangeOwnPasswordWithoutOld = false);
    }
}
