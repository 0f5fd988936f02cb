using System;

namespace MiriTra {
    /// <summary>
    /// One sign-in factor offered at login.
    /// </summary>
    public class AuthOption {
        public Guid GuId { get; set; }

        public AuthTypes AuthType { get; set; }

        public string DisplayName { get; set; }
    }
}
