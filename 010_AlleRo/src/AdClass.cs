namespace AlleRo
{
    /// <summary>
    /// Active Directory classes the discovery reads; JalrotorDiscoveredAccountSourceType holds them at +10000.
    /// </summary>
    public enum AdClass
    {
        User = 1,
        OrganisationalPerson = 3
    }
}
