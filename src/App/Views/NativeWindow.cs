using System;
using System.Runtime.InteropServices;
using System.Text;

namespace App.Views
{
    /// <summary>The user32 calls that read a window's title and class name.</summary>
    public static class NativeWindow
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int maxCount);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetClassName(IntPtr hWnd, StringBuilder className, int maxCount);
    }
}
