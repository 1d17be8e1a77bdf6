using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace App.Views
{
    /// <summary>
    /// The user32 and gdi32 calls that place a window over an element and build a cursor from an icon (and release the icon and its bitmaps).
    /// </summary>
    public static class NativeMethods
    {
        /// <summary>A point in device pixels (POINT).</summary>
        public struct Win32Point
        {
            public int X;

            public int Y;

            public Win32Point(Point point)
            {
                X = (int)point.X;
                Y = (int)point.Y;
            }
        }

        /// <summary>ICONINFO: fIcon is false for a cursor, xHotspot/yHotspot the hot spot.</summary>
        public struct IconInfo
        {
            public bool fIcon;

            public int xHotspot;

            public int yHotspot;

            public IntPtr hbmMask;

            public IntPtr hbmColor;
        }

        [DllImport("user32.dll")]
        public static extern bool ClientToScreen(IntPtr hwnd, ref Win32Point point);

        [DllImport("user32.dll")]
        public static extern bool MoveWindow(IntPtr hwnd, int x, int y, int width, int height, bool repaint);

        /// <summary>GetIconInfo: reads an icon's bitmaps and hot spot.</summary>
        [DllImport("user32.dll", EntryPoint = "GetIconInfo")]
        public static extern bool GetIconInfo(IntPtr hIcon, ref IconInfo info);

        /// <summary>CreateIconIndirect: makes an icon or cursor from the info.</summary>
        [DllImport("user32.dll", EntryPoint = "CreateIconIndirect")]
        public static extern IntPtr CreateIconIndirect(ref IconInfo info);

        [DllImport("user32.dll")]
        public static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>Releases a GDI bitmap, e.g. those that GetIconInfo makes.</summary>
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
    }
}
