using System;
using System.Runtime.InteropServices;

namespace App.Views
{
    /// <summary>
    /// The Win32 calls the main window makes: where the cursor is, and messages to the 3ds Max window.
    /// </summary>
    public static class HostMessenger
    {
        /// <summary>A point on the screen (Win32 POINT).</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct Win32Point
        {
            public int X;

            public int Y;
        }

        /// <summary>Where the cursor is (GetCursorPos).</summary>
        [DllImport("user32.dll", EntryPoint = "GetCursorPos")]
        public static extern bool GetCursorPos(out Win32Point point);

        /// <summary>Sends a message with a text to a window (SendMessage), e.g. 12 (WM_SETTEXT) to the 3ds Max window.</summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr handle, int msg, int wParam, string lParam);
    }
}
