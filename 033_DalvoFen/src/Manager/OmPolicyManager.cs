namespace DalvoFen.Manager
{
    /// <summary>
    /// No members of its own; all behaviour comes from the base manager.
    /// </summary>
    internal class OmPolicyManager : OmManagerBase
    {
        public OmPolicyManager(OmConnection connection)
            : base(connection)
        {
        }
    }
}
