using PelreTec.Structure;

namespace DalvoFen.Manager
{
    /// <summary>
    /// Right combinations used by the managers.
    /// </summary>
    internal static class OmRightHelper
    {
        /// <summary>
        /// Every right; the creator of new data gets it.
        /// </summary>
        internal const OmRights RightAll = OmRights.RightRead | OmRights.RightWrite | OmRights.RightDelete | OmRights.RightRight
                                           | OmRights.RightMove | OmRights.RightExport | OmRights.RightPrint | OmRights.RightAppend;
    }
}
