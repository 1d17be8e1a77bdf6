namespace App.Views
{
    /// <summary>
    /// A callback without arguments (AttachedBrowserWindow calls it after it has moved).
    /// </summary>
    public delegate void CallbackAction();
}
