using System.ComponentModel;

namespace global
{
    /// <summary>
    /// Event arguments for the event that is raised when a key is pressed (and released).
    /// </summary>
    public class GlobalKeyboardHookEventArgs : HandledEventArgs
    {
        /// <summary>
        /// Information about which keyboard state was pressed or released.
        /// </summary>
        /// <example>SysKeyUp, SysKeyDown, KeyDown, KeyUp</example>
        public GlobalKeyboardHook.KeyboardState KeyboardState { get; private set; }

        /// <summary>
        /// Contains the hook code, scan code, virtual key, flags, time, and additional information
        /// about a low-level keyboard input event.
        /// </summary>
        public GlobalKeyboardHook.LowLevelKeyboardInputEvent KeyboardData { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalKeyboardHookEventArgs" /> class.
        /// </summary>
        /// <param name="keyboardData">Contains the hook code, scan code, virtual key, flags, time, and additional information
        /// about a low-level keyboard input event.</param>
        /// <param name="keyboardState">Information about which keyboard state was pressed or released.</param>
        public GlobalKeyboardHookEventArgs(GlobalKeyboardHook.LowLevelKeyboardInputEvent keyboardData, GlobalKeyboardHook.KeyboardState keyboardState)
        {
            // Both properties have private setters, so they are fixed once constructed. Handled,
            // inherited from HandledEventArgs, is the only member a handler can change.
            this.KeyboardData = keyboardData;
            this.KeyboardState = keyboardState;
        }
    }
}
