/*
 * Controls an SSH session; DetachProcess returns a Process, and a Connect overload accepts an
 * existing one.
 */
using System.Diagnostics;

namespace PsrWpfClient.Wpf.Services
{
    public interface IMtoSshContolService
    {
        void Connect();
        void Connect(Process existingProcess);
        Process DetachProcess();
        void Disconnect();
        void BeforeClose();
        void SetFocus();
        void FullScreen();
        void Dispose();
        bool IsConnected();
    }
}
