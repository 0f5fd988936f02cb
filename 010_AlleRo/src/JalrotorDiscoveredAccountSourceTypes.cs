/*
 * Maps WmiClass and AdClass values into one source-type enum by casting. WMI values keep their
 * number and AD values gain 10000, so AdClass 3 becomes 10003.
 */
namespace AlleRo
{
    #region The Constants
    public static class JalrotorDiscoveredAccountSourceTypes
    {
        public static JalrotorDiscoveredAccountSourceType FromWmiClass(WmiClass wmiClass)
        {
            return (JalrotorDiscoveredAccountSourceType)wmiClass;
        }
        public static JalrotorDiscoveredAccountSourceType FromAdClass(AdClass adClass)
        {
            return (JalrotorDiscoveredAccountSourceType)((int)adClass + 10000);
        }
    }
    #endregion
}
