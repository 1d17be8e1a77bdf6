using System;

namespace BrineNix.ToolBox.Model.Entity
{
    /// <summary>The signed-in user as the server describes it.</summary>
    public sealed class User
    {
        public Guid ID { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string Token { get; set; }

        public string SSOToken { get; set; }

        public string HeaderUrl { get; set; }

        /// <summary>The address of the server's event stream for this user.</summary>
        public string LoneConnAddr { get; set; }

        /// <summary>The phone bound to the account; empty when none is (the sign-in then asks for one, BindPhoneWindow).</summary>
        public string Phone { get; set; }
    }
}
