namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>The server's answer to a token refresh: the new session token in info.</summary>
    public sealed class ClientTokenResult
    {
        public bool status { get; set; }

        public string info { get; set; }
    }
}
