using System.Collections.Generic;

namespace JalrotorQualityLib
{
    public class ZxcvbnResult
    {
        /// <summary>
        /// Estimated seconds to crack the password.
        /// </summary>
        public double CrackTime { get; set; }

        public List<Suggestion> Suggestions { get; set; }
    }
}
