/*
 * Carries a mobile device's id, name, model, system, version and RepSyncUuid, all as strings.
 */
namespace PsrClientLayer.Models
{
    public class MobileDeviceInformation
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Model { get; set; }
        public string System { get; set; }
        public string Version { get; set; }

        public string RepSyncUuid { get; set; }
    }
}
