/*
 * Carries an exception raised during rights inheritance together with the data object being
 * processed.
 */
using AlleRo;
using System;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public class InheritanceExceptionEventArgs : EventArgs
    {
        public InheritanceExceptionEventArgs(Exception exception, JalrotorData data)
        {
            Exception = exception;
            Data = data;
        }

        public Exception Exception { get; }
		
		public JalrotorData Data { get; }
    }
}
