using System.Runtime.InteropServices;

public sealed class CursorHelper
{
    /// <summary>
    /// GetCursorPos fills the struct by field position, so NativePoint must stay exactly two ints
    /// with X before Y.
    /// </summary>
    [DllImport("User32")]
    public extern static bool GetCursorPos(out NativePoint p);

    /// <summary>
    /// 鼠标位置
    /// </summary>
    /// <param name="msp"></param>
    public void GetCursorPosition(out NativePoint msp)
    {
        GetCursorPos(out msp);
    }

    #region 屏幕信息结构体

    /// <summary>
    /// 屏幕信息结构体
    /// </summary>
    public struct NativePoint
    {
        public NativePoint(int sx, int sy)
        {
            this.X = sx;
            this.Y = sy;
        }

        /// <summary>
        /// X坐标
        /// </summary>
        public int X;

        /// <summary>
        /// Y坐标
        /// </summary>
        public int Y;
    }

    #endregion
}
