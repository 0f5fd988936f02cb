using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Maps a property of a discovered item to a field of the form that the conversion creates.
    /// </summary>
    public class DiscoveredItemMapping
    {
        public string DiscoveredPropertyName { get; set; }

        public string DiscoveredPropertPrefix { get; set; }

        /// <summary>
        /// Marks a mapping with a special meaning, e.g. the field that names the reset.
        /// </summary>
        public string SpecialFieldIdentifier { get; set; }

        public JalrotorContainerItem ContainerItem { get; set; }
    }
}
