using System.Collections.Generic;

namespace MiriTra {
    /// <summary>
    /// The sign-in factors offered for one session; travels with the credentials a client shares.
    /// </summary>
    public class AuthOptionList : List<AuthOption> {
        public string SessionId { get; set; }
    }
}
