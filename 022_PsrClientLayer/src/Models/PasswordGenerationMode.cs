namespace PsrClientLayer.Models
{
    /// <summary>
    /// Password generation mode enum
    /// </summary>
    public enum PasswordGenerationMode
    {
        /// <summary>
        /// Define password generation mode custom
        /// </summary>
        Custom,
        
        /// <summary>
        /// Define password generation mode to phonetik
        /// </summary>
        Phonetic,

        /// <summary>
        /// Define password generation mode to policy
        /// </summary>
        Policy
    }
}
