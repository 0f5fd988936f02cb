/*
 * Stress test kinds as distinct bits that combine, e.g. ConnectionTest | LoadPasswordList gives
 * 0x0005.
 */
using System;

namespace PsrClientLayer.ClientEmulation
{
    [Flags]
    public enum StressTestTypes
    {
        ConnectionTest = 0x0001,
        LoadPasswordListFilter = 0x0002,
        LoadPasswordList = 0x0004,
        GetPasswordListAndEncryptSome = 0x0008,
        GetOrganisationUnitListAndLoadSomeOu = 0x0010,
        GetOrganisationUnitAndLoadSomeRoles = 0x0020
    }
}
