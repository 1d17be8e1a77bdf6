namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>The server's answer to a verification code request or a phone binding.</summary>
    public sealed class BindingResultData
    {
        public bool success { get; set; }

        public string message { get; set; }
    }
}
