/*
 * Makes a copy of a password reset script. Scalar fields are copied directly and the credentials
 * container goes through its CopyContainer extension. The switch and parameter lists are rebuilt
 * element by element, so adding to or removing from the copy's lists leaves the original
 * untouched.
 */
using QuaveVia.PsrService;
using System.Collections.Generic;

namespace PsrClientLayer.Extensions
{
    public static class JalrotorPasswordResetScriptExtensions
    {
        public static JalrotorPasswordResetScript CopyPasswordResetScript(this JalrotorPasswordResetScript scriptToCopy)
        {
            if (scriptToCopy == null)
            {
                return null;
            }

            var copy = new JalrotorPasswordResetScript
            {
                Id = scriptToCopy.Id,
                CredentialsContainer = scriptToCopy.CredentialsContainer?.CopyContainer(),
                CredentialsContainerId = scriptToCopy.CredentialsContainerId,
                ScriptType = scriptToCopy.ScriptType,
                ScriptDelay = scriptToCopy.ScriptDelay,
                CustomScriptName = scriptToCopy.CustomScriptName,
                PasswordResetId = scriptToCopy.PasswordResetId
            };

            // A null list stays null in the copy rather than becoming an empty list.
            if (scriptToCopy.ScriptSwitchs != null)
            {
                copy.ScriptSwitchs = new List<string>();
                foreach (var switchs in scriptToCopy.ScriptSwitchs)
                {
                    // Null entries are kept as null so the copied list has the same count and
                    // order.
                    copy.ScriptSwitchs.Add(switchs != null ? string.Copy(switchs) : null);
                }
            }

            if (scriptToCopy.ScriptParams != null)
            {
                copy.ScriptParams = new List<MtoPasswordResetScriptParameter>();
                foreach (var param in scriptToCopy.ScriptParams)
                {
                    // Each parameter is copied through the serializer-based DeepClone, so the
                    // copies share no references with the source parameters.
                    copy.ScriptParams.Add(param.DeepClone());
                }
            }

            return copy;
        }
    }
}
