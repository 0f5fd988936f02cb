/*
 * Holds the error details for one progress token: its identity and info, a message, the
 * plausibility field and its value, and an exception code.
 */
using JalrotorExceptionLib;

namespace QuaveVia.AdditionalObjects
{
    public class ProgressTokenErrorArgs
    {
        public int TokenIdentity { get; set; }
        public string TokenInfo { get; set; }
        public string Message { get; set; }
        public string PlausibilityField { get; set; }
        public string PlausibilityFieldValue { get; set; }
        public JalrotorExceptionCode ErrorCode { get; set; }
    }
}
