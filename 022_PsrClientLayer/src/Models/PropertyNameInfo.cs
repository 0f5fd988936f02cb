namespace PsrClientLayer.Models
{
    /// <summary>
    /// A property of a discovered item offered as a column: its name, the path prefix of the object
    /// holding it (e.g. "Computer") and the text shown.
    /// </summary>
    public class PropertyNameInfo
    {
        public string PropertyName { get; set; }

        public string PropertyPrefix { get; set; }

        public string PropertyDisplayName { get; set; }
    }
}
