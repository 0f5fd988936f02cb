using System;
using System.ComponentModel;

namespace QuaveVia
{
    /// <summary>
    /// A Terminal control.
    /// </summary>
    public interface IJalrotorTerminalControl : IDisposable, INotifyPropertyChanged
    {
        /// <summary>The 'Connected' event raised when the terminal is connected.</summary>
        event EventHandler Connected;
        /// <summary>If true, the terminal supports full screen mode.</summary>
        bool DoesSupportFullScreen { get; }
        /// <summary>True, if the terminal is in full screen mode.</summary>
        bool IsFullScreen { get; }
        /// <summary>If true, the control is connected.</summary>
        bool IsConnected { get; }
        /// <summary>
        /// Connect the terminal.
        /// </summary>
        void Connect();
        /// <summary>
        /// Disconnect the terminal.
        /// </summary>
        void Disconnect();
        /// <summary>
        /// Set the focus in the terminal control.
        /// </summary>
        void SetFocus();
        /// <summary>
        /// Set or clear full screen mode.
        /// </summary>
        /// <param name="fullScreen">If true, full screen mode is entered, otherwise the screen is set to normal mode.</param>
        /// <returns>True, if the setting was successfully processed. False otherwise.</returns>
        bool SetFullScreen(bool fullScreen);
        /// <summary>The 'Disconnected' event raised when the terminal is disconnected.</summary>
        event EventHandler<DisconnectReason> Disconnected;
        /// <summary>The 'EnterFullScreenMode' event raised when the terminal is changed to full screen mode.</summary>
        event EventHandler EnterFullScreenMode;
        /// <summary>The 'LeaveFullScreenMode' event raised when the terminal is changed to non full screen mode.</summary>
        event EventHandler LeaveFullScreenMode;
    }
}
