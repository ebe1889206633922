/*
 * Declares a keyboard-state enum and a sequential struct for one low-level keyboard event; the
 * class has no members beyond these two nested types.
 */
using System;
using System.Runtime.InteropServices;

namespace global
{
    /// <summary>
    /// Holds the types that GlobalKeyboardHookEventArgs carries.
    /// </summary>
    public class GlobalKeyboardHook
    {
        public enum KeyboardState
        {
            /// <summary>
            /// These values are the Windows WM_KEYDOWN, WM_KEYUP, WM_SYSKEYDOWN and WM_SYSKEYUP
            /// message codes.
            /// </summary>
            KeyDown = 0x0100,
            KeyUp = 0x0101,
            SysKeyDown = 0x0104,
            SysKeyUp = 0x0105
        }

        /// <summary>
        /// Sequential layout keeps the fields in declared order, matching KBDLLHOOKSTRUCT when the
        /// struct is marshalled from native memory.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct LowLevelKeyboardInputEvent
        {
            public int VirtualCode;
            public int HardwareScanCode;
            public int Flags;
            public int TimeStamp;
            public IntPtr AdditionalInformation;
        }
    }
}
