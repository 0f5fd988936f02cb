namespace BridaTix.Helpers
{
    /// <summary>
    /// A page (by its index in the wizard) that must be ready, with its current ready state.
    /// </summary>
    public class RequiredPages
    {
        public RequiredPages(int index)
        {
            Index = index;
        }

        public int Index { get; }

        public bool IsOk { get; set; }
    }
}
