using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Input;

namespace JalrotorScriptingLib
{
    /// <summary>
    /// Queues simulated keyboard input and sends it in order through user32 SendInput on Execute.
    /// </summary>
    public class JalrotorScriptEngine
    {
        private const uint InputKeyboard = 1;
        private const uint KeyEventFKeyUp = 0x0002;
        private const uint KeyEventFUnicode = 0x0004;
        private const ushort VkReturn = 0x0D;

        private readonly List<Action> _steps = new List<Action>();

        public void AddEnterEventInputSimulator()
        {
            _steps.Add(() => SendKey(VkReturn));
        }

        /// <summary>
        /// The key is named after the WPF Key enum, e.g. "Back".
        /// </summary>
        public void AddKeyEventInputSimulator(string keyName)
        {
            var key = (Key)Enum.Parse(typeof(Key), keyName, true);
            var virtualKey = (ushort)KeyInterop.VirtualKeyFromKey(key);
            _steps.Add(() => SendKey(virtualKey));
        }

        /// <summary>
        /// Types the text as unicode characters, waiting delayMilliseconds after each one.
        /// </summary>
        public void AddTextEntryInputSimulator(string text, int delayMilliseconds)
        {
            _steps.Add(() =>
            {
                foreach (var character in text ?? string.Empty)
                {
                    Send(new[] { KeyInput(0, character, KeyEventFUnicode), KeyInput(0, character, KeyEventFUnicode | KeyEventFKeyUp) });
                    if (delayMilliseconds > 0)
                        Thread.Sleep(delayMilliseconds);
                }
            });
        }

        public void Execute()
        {
            foreach (var step in _steps)
                step();
        }

        private static void SendKey(ushort virtualKey)
        {
            Send(new[] { KeyInput(virtualKey, 0, 0), KeyInput(virtualKey, 0, KeyEventFKeyUp) });
        }

        private static void Send(Input[] inputs)
        {
            SendInput((uint)inputs.Length, inputs, Marshal.SizeOf(typeof(Input)));
        }

        private static Input KeyInput(ushort virtualKey, ushort scan, uint flags)
        {
            return new Input { Type = InputKeyboard, Keyboard = new KeyboardInput { VirtualKey = virtualKey, Scan = scan, Flags = flags } };
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern uint SendInput(uint count, Input[] inputs, int size);

        [StructLayout(LayoutKind.Sequential)]
        private struct Input
        {
            public uint Type;
            public KeyboardInput Keyboard;
        }

        // Padded to the size of the MOUSEINPUT member of the native INPUT union.
        [StructLayout(LayoutKind.Sequential)]
        private struct KeyboardInput
        {
            public ushort VirtualKey;
            public ushort Scan;
            public uint Flags;
            public uint Time;
            public IntPtr ExtraInfo;
            public uint Padding1;
            public uint Padding2;
        }
    }
}
