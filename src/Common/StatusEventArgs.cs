using System;

namespace BrineNix.ToolBox.Common
{
    /// <summary>
    /// How a dialog ended: whether it succeeded and the text it gives back.
    /// </summary>
    public sealed class StatusEventArgs : EventArgs
    {
        public bool Succeeded { get; set; }

        public string Message { get; set; }
    }
}
