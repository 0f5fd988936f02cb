using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using PsrSsoLib;

namespace PsrSsoServiceLib
{
    /// <summary>
    /// Watches the foreground window through User32. When a window that matches added configs comes
    /// to the front, RequestConfig is asked which config to fill (the handler fills in the values),
    /// and that config's steps are carried out in the window.
    /// </summary>
    public class SsoService : IDisposable
    {
        private readonly List<SsoConfig> _configs = new List<SsoConfig>();
        private System.Threading.Timer _timer;
        private IntPtr _lastWindow;
        private int _busy;

        public event Func<object, RequestConfigArgs, SsoConfig> RequestConfig;
        public event EventHandler<Exception> Error;
        public event EventHandler<string> Log;

        public void AddConfig(SsoConfig config)
        {
            lock (_configs) _configs.Add(config);
        }

        /// <summary>
        /// Carries out the config at once in the first open main window that matches it; throws when none does.
        /// </summary>
        public void TestSsoConfig(SsoConfig config)
        {
            User32Window window = System.Diagnostics.Process.GetProcesses()
                .Where(p => p.MainWindowHandle != IntPtr.Zero)
                .Select(p => User32Window.FromHandle(p.MainWindowHandle))
                .FirstOrDefault(w => Matches(config, w));
            if (window == null) throw new InvalidOperationException("No open window matches the SSO config.");
            Execute(window, config);
        }

        public void StartWindowMonitoring()
        {
            _timer = new System.Threading.Timer(_ => CheckForegroundWindow(), null, 0, 500);
        }

        public void StopWindowMonitoring()
        {
            _timer?.Dispose();
            _timer = null;
        }

        public void Dispose()
        {
            StopWindowMonitoring();
            lock (_configs) _configs.Clear();
        }

        private void CheckForegroundWindow()
        {
            // A fill in progress (the handler may wait for the user) is not interrupted by later ticks.
            if (Interlocked.Exchange(ref _busy, 1) == 1) return;
            try
            {
                IntPtr handle = GetForegroundWindow();
                if (handle == IntPtr.Zero || handle == _lastWindow) return;
                _lastWindow = handle;

                User32Window window = User32Window.FromHandle(handle);
                List<SsoConfig> matchingConfigs;
                lock (_configs) matchingConfigs = _configs.Where(c => Matches(c, window)).ToList();
                if (matchingConfigs.Count == 0) return;

                Log?.Invoke(this, $"Window matched: {window.Title} ({window.ProcessName})");
                SsoConfig config = RequestConfig?.Invoke(this, new RequestConfigArgs(window, matchingConfigs));
                if (config != null) Execute(window, config);
            }
            catch (Exception ex)
            {
                Error?.Invoke(this, ex);
            }
            finally
            {
                Interlocked.Exchange(ref _busy, 0);
            }
        }

        private static bool Matches(SsoConfig config, User32Window window)
        {
            if (!string.IsNullOrEmpty(config.Application)
                && !string.Equals(Path.GetFileNameWithoutExtension(config.Application), window.ProcessName, StringComparison.OrdinalIgnoreCase))
                return false;

            if (string.IsNullOrEmpty(config.Title)) return !string.IsNullOrEmpty(config.Application);

            return config.UseRegexForWindowTitle
                ? Regex.IsMatch(window.Title, config.Title)
                : string.Equals(window.Title, config.Title, StringComparison.OrdinalIgnoreCase);
        }

        private static void Execute(User32Window window, SsoConfig config)
        {
            foreach (SsoConfigItem configItem in config.Items)
            {
                foreach (SsoExecuteItem executeItem in configItem.ExecuteItems)
                {
                    SetForegroundWindow(window.Handle);
                    switch (executeItem.ExecuteType)
                    {
                        case SsoExecuteItemType.SsoExecuteItemTypeSleep:
                            Thread.Sleep(int.TryParse(executeItem.ItemValue, out int milliseconds) ? milliseconds : 0);
                            break;
                        case SsoExecuteItemType.SsoExecuteItemTypeClick:
                            GetWindowRect(window.Handle, out Rect rect);
                            SetCursorPos(rect.Left + configItem.ClickPosition.X, rect.Top + configItem.ClickPosition.Y);
                            mouse_event(MouseLeftDown | MouseLeftUp, 0, 0, 0, UIntPtr.Zero);
                            break;
                        case SsoExecuteItemType.SsoExecuteItemSelectAll:
                            SendKeys.SendWait("^a");
                            break;
                        case SsoExecuteItemType.SsoExecuteItemCheck:
                        case SsoExecuteItemType.SsoExecuteItemUncheck:
                            SendKeys.SendWait(" ");
                            break;
                        case SsoExecuteItemType.SsoExecuteItemTypeScript:
                            // A script is SendKeys text ({TAB}, {ENTER}...) and is sent as it is.
                            SendKeys.SendWait(executeItem.ItemValue ?? string.Empty);
                            break;
                        default:
                            // Values are typed literally: SendKeys' special characters are enclosed in braces.
                            SendKeys.SendWait(Regex.Replace(executeItem.ItemValue ?? string.Empty, @"[+^%~(){}\[\]]", "{$0}"));
                            break;
                    }
                }
            }
        }

        private const uint MouseLeftDown = 0x0002;
        private const uint MouseLeftUp = 0x0004;

        [StructLayout(LayoutKind.Sequential)]
        private struct Rect
        {
            public int Left, Top, Right, Bottom;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool GetWindowRect(IntPtr hWnd, out Rect rect);

        [DllImport("user32.dll")]
        private static extern bool SetCursorPos(int x, int y);

        [DllImport("user32.dll")]
        private static extern void mouse_event(uint flags, int dx, int dy, uint data, UIntPtr extraInfo);
    }
}
