using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using PsrWpfClient.ViewModel.Common;

namespace PsrWpfClient.Utils
{
    /// <summary>
    /// Global low-level keyboard hook (user32) of the logged-in client. It keeps the state of the
    /// pressed keys (cleared on ResetKeyStates, e.g. when the session is locked, because the key-up
    /// events are lost then) and on Ctrl+Alt+F brings the main window up with the search focused.
    /// </summary>
    public class KeyboardHookHelper : IDisposable
    {
        private const int WhKeyboardLl = 13;
        private const int WmKeyDown = 0x0100;
        private const int WmKeyUp = 0x0101;
        private const int WmSysKeyDown = 0x0104;
        private const int WmSysKeyUp = 0x0105;

        private readonly IMainWindowActions _mainWindowActions;
        private readonly HashSet<Key> _pressedKeys = new HashSet<Key>();
        private readonly LowLevelKeyboardProc _proc;
        private IntPtr _hookId;

        public KeyboardHookHelper(IMainWindowActions mainWindowActions)
        {
            _mainWindowActions = mainWindowActions;
            _proc = HookCallback;
            using (var currentProcess = Process.GetCurrentProcess())
            using (var currentModule = currentProcess.MainModule)
            {
                _hookId = SetWindowsHookEx(WhKeyboardLl, _proc, GetModuleHandle(currentModule.ModuleName), 0);
            }
        }

        public void ResetKeyStates()
        {
            lock (_pressedKeys) _pressedKeys.Clear();
        }

        private bool IsPressed(params Key[] keys)
        {
            foreach (var key in keys)
                if (!_pressedKeys.Contains(key)) return false;
            return true;
        }

        private IntPtr HookCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0)
            {
                var key = KeyInterop.KeyFromVirtualKey(Marshal.ReadInt32(lParam));
                var message = (int)wParam;
                lock (_pressedKeys)
                {
                    if (message == WmKeyDown || message == WmSysKeyDown)
                    {
                        var isNew = _pressedKeys.Add(key);
                        if (isNew && key == Key.F
                            && (IsPressed(Key.LeftCtrl) || IsPressed(Key.RightCtrl))
                            && (IsPressed(Key.LeftAlt) || IsPressed(Key.RightAlt)))
                        {
                            Application.Current?.Dispatcher.BeginInvoke(new Action(FocusSearch));
                        }
                    }
                    else if (message == WmKeyUp || message == WmSysKeyUp)
                    {
                        _pressedKeys.Remove(key);
                    }
                }
            }

            return CallNextHookEx(_hookId, nCode, wParam, lParam);
        }

        private void FocusSearch()
        {
            var window = Application.Current?.MainWindow;
            if (window != null)
            {
                if (window.WindowState == WindowState.Minimized)
                    window.WindowState = WindowState.Normal;
                window.Show();
                window.Activate();
            }

            _mainWindowActions?.FocusSearch();
        }

        public void Dispose()
        {
            if (_hookId == IntPtr.Zero)
                return;

            UnhookWindowsHookEx(_hookId);
            _hookId = IntPtr.Zero;
        }

        private delegate IntPtr LowLevelKeyboardProc(int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr SetWindowsHookEx(int idHook, LowLevelKeyboardProc lpfn, IntPtr hMod, uint dwThreadId);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool UnhookWindowsHookEx(IntPtr hhk);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr GetModuleHandle(string lpModuleName);
    }
}
