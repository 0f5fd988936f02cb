using System;
using System.Collections.Generic;

namespace JalrotorExceptionLib
{
    /// <summary>
    /// Several exceptions under one code, e.g. the violations of a password policy.
    /// </summary>
    [Serializable]
    public class JalrotorAggregateException : AggregateException
    {
        public JalrotorAggregateException(string message, IEnumerable<Exception> innerExceptions, JalrotorExceptionCode exceptionCode) : base(message, innerExceptions)
        {
            ExceptionCode = exceptionCode;
        }

        public JalrotorExceptionCode ExceptionCode { get; set; }
    }
}
