namespace App.Views
{
    /// <summary>
    /// The tokens of the messages that pages send to the main window (Messenger.Default).
    /// </summary>
    public static class MessageKeys
    {
        /// <summary>A page asks to go back to the tool list.</summary>
        public static readonly string returnToolList = "returnToolList";

        /// <summary>A page asks to hide the loading overlay.</summary>
        public static readonly string closeLoading2 = "closeLoading2";
    }
}
