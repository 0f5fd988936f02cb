using AlleRo;

namespace QuaveVia.AdditionalObjects
{
    /// <summary>
    /// Progress report for one long operation. Position and Max start at 0 here, while
    /// GroupPosition and GroupMax start at 1, so a newly created instance reports the first of one
    /// group.
    /// </summary>
    public class ProgressTokenArgs  //only used, when method was calledWithProgress
    {
        /// <summary>
        /// Ties this report to the call it belongs to. Error reports carry the same kind of
        /// identity.
        /// </summary>
        public int TokenIdentity { get; set; }
        public JalrotorProgressCode ProgressCode { get; set; }
        /// <summary>
        /// Free text that goes with ProgressCode. Null when nothing was set.
        /// </summary>
        public string ProgressFieldValue { get; set; }

        /// <summary>
        /// ProgressCode starting at 1; starting your max value at 0 should be avoided!
        /// </summary>
        public int Position { get; set; }

        /// <summary>
        /// ProgressCode starting at 1; starting your max value at 0 should be avoided!
        /// </summary>
        public int Max { get; set; }

        /// <summary>
        /// ProgressCode starting at 1; starting your max value at 0 should be avoided!
        /// </summary>
        public int GroupPosition { get; set; } = 1;

        /// <summary>
        /// ProgressCode starting at 1; starting your max value at 0 should be avoided!
        /// </summary>
        public int GroupMax { get; set; } = 1;
    }
}
