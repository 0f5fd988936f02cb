/*
 * Holds a page Url (a regular expression when IsUrlRegex is true), a Title and untyped Templates.
 */
namespace PsrSsoLib.BrowserExtensions
{
    public class FillScript : ExtensionCommandBase, AlleRo.IJalrotorSerializeable
    {
        public string Url { get; set; }
        public string Title { get; set; }
        public object Templates { get; set; }       
        public bool IsUrlRegex { get; set; }

        /// <summary>
        /// Serializes this object to JSON with MtoSerializationLib, passing false for all three
        /// options.
        /// </summary>
        public string GetJson()
        {
            return MtoSerializationLib.JsonSerializer.SerializeObject(this, false, false, false);
        }
    }
}
