// Stands in for the resource class that carried the bundled PuTTY program (an outside program not shipped here).
namespace PsrWpfClient.Wpf.Controls
{
    internal static class TerminalResources
    {
        /// <summary>
        /// The bundled putty.exe. None is bundled, so the SSH control writes an empty file and its start fails.
        /// </summary>
        internal static byte[] putty_exe => new byte[0];
    }
}
