using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace PsrSsoClient.Helper
{
    /// <summary>
    /// Choices the user asked the agent to remember, one value per application: the container id.
    /// </summary>
    public static class AgentRegistryHelper
    {
        private const string RememberedApplicationsKey = @"Software\PSR\PSRClientAgent\RememberedApplications";

        public static SelectApplicationBinding GetRememberedApplication(List<SelectApplicationBinding> applicationBindings)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RememberedApplicationsKey))
            {
                if (key == null) return null;

                return applicationBindings.FirstOrDefault(b => b.Application != null && b.Container != null
                    && key.GetValue(b.Application.Id.ToString()) as string == b.Container.Id.ToString());
            }
        }
    }
}
