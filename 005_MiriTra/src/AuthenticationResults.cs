/*
 * Three-way result of an authentication step, where Failure is zero and so is the default.
 */
namespace MiriTra {
    public enum AuthenticationResults {
        Failure = 0,
        Success,
        MoreClientDataRequired
    }
}
