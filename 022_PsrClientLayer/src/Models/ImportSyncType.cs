namespace PsrClientLayer.Models
{
    /// <summary>
    /// Import brings in all listed objects, while Sync requires a sync object for each element.
    /// </summary>
    public enum ImportSyncType
    {
        /// <summary>
        /// Import all active directory listed objects
        /// </summary>
        Import,
        
        /// <summary>
        /// Sync the databases, each element needs an sync object
        /// </summary>
        Sync
    }
}
