namespace App.Views
{
    /// <summary>
    /// The edge the main window is docked to (the field windowAnchor; nothing reads it).
    /// </summary>
    public struct WindowAnchor
    {
    }
}
