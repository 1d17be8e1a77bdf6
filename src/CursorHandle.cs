using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

internal sealed class CursorHandle : System.Runtime.InteropServices.SafeHandle
{
    [System.Runtime.InteropServices.DllImport("user32", EntryPoint = "DestroyIcon")]
    private static extern bool DestroyIcon(IntPtr handle);

    /// <summary>
    /// The handle starts at -1, which IsInvalid treats as invalid. ownsHandle true makes
    /// ReleaseHandle run on dispose or finalization.
    /// </summary>
    private CursorHandle(System.Drawing.Bitmap bitmap)
        : base(new IntPtr(-1), true)
    {
        // GetHicon allocates a native icon that only DestroyIcon frees.
        base.handle = bitmap.GetHicon();
    }

    public override bool IsInvalid
    {
        get
        {
            return this.handle == new IntPtr(-1);
        }
    }

    /// <summary>
    /// Create Bitmap System.Drawing type to Cursor System.Windows.Input type.
    /// </summary>
    /// <param name="bitmap">Bitmap to create the cursor from.</param>
    /// <returns>The handle to the new cursor</returns>
    public static Cursor CreateCursor(System.Drawing.Bitmap bitmap)
    {
        var safeHandle = new CursorHandle(bitmap);
        return System.Windows.Interop.CursorInteropHelper.Create(safeHandle);
    }

    protected override bool ReleaseHandle()
    {
        bool ret = DestroyIcon(base.handle);
        // Resetting to -1 marks the handle invalid after release.
        base.handle = new IntPtr(-1);
        return ret;
    }
}
