using BrineNix.ToolBox.Model.Entity;

namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>The server's answer to a sign-in.</summary>
    public sealed class LoginResult
    {
        public bool status { get; set; }

        public string message { get; set; }

        public User data { get; set; }
    }
}
