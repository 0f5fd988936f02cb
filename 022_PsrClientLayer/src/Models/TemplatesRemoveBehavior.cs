namespace PsrClientLayer.Models
{
    /// <summary>
    /// Scope of template removal: the current item, its children, or both together.
    /// </summary>
    public enum TemplatesRemoveBehavior
    {
        /// <summary>
        /// Remove current and children
        /// </summary>
        CurrentAndChildren,

        /// <summary>
        /// Remove only current
        /// </summary>
        OnlyCurrent,

        /// <summary>
        /// Remove only children
        /// </summary>
        OnlyChildren
    }
}
