namespace PsrClientLayer.Models
{
    /// <summary>
    /// One switch of a password reset script, wrapped so the grid can edit the text.
    /// </summary>
    public class ScriptSwitch
    {
        public string Value { get; set; }
    }
}
