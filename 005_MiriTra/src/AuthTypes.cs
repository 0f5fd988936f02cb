/*
 * Defines the authentication factor kinds as an integer-backed enum serialized by member name.
 * Each name with EnumMember is one value, and the alias list at the end adds more spellings for
 * the same numbers.
 */
using System;
using System.Runtime.Serialization;

namespace MiriTra {
    [DataContract]
    [Serializable]
    public enum AuthTypes {
        [EnumMember]
        None = 0,

        [EnumMember]
        GoogleAuthenticator = 1,

        [EnumMember]
        RsaSecurIdToken = 2,

        [EnumMember]
        SafeNetOtp = 3,

        [EnumMember]
        Pki = 4,

        [EnumMember]
        Yubico = 5,

        [EnumMember]
        Radius = 6,

        [EnumMember]
        Smartcard = 7,

        [EnumMember]
        Fido2 = 8,

        [EnumMember]
        App = 9,

        [EnumMember]
        Password = 10,

        [EnumMember]
        Windows = 11,

        [EnumMember]
        LoginToken = 12,

        /// <summary>
        /// UserKeySignature and DeleteFactor take 9990 and 9991, well apart from the sequential
        /// factor values 0 to 12, so adding factors at 13 and up does not collide with them.
        /// </summary>
        [EnumMember]
        UserKeySignature = 9990,

        [EnumMember]
        DeleteFactor = 9991,

        // Other names callers use for the same values; without EnumMember they stay off the wire,
        // which keeps writing the names above.
        Ga = GoogleAuthenticator,
        Google = GoogleAuthenticator,
        Rsa = RsaSecurIdToken,
        RSA = RsaSecurIdToken,
        Snl = SafeNetOtp,
        SafeNetOTP = SafeNetOtp,
        PKI = Pki,
        yubico = Yubico,
        YubicoOTP = Yubico,
        SmartCard = Smartcard,
        Authenticator = App,
        PasswordHash = Password,
        WindowsAuth = Windows,
        LoginTokenAuth = LoginToken,
        /// <summary>
        /// LoginTokenDelete equals DeleteFactor (9991), not LoginToken (12), so parsing that name
        /// gives the delete value.
        /// </summary>
        LoginTokenDelete = DeleteFactor
    }
}
