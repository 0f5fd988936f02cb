/*
 * Pairs a password id with its reset data as a plain settable holder.
 */
using QuaveVia.PsrService;
using System;

namespace PsrClientLayer.BindingObjects
{
    public class PasswordResetDataBinding
    {
        public Guid PasswordId { get; set; }

        public JalrotorPasswordReset PasswordReset { get; set; }
    }
}
