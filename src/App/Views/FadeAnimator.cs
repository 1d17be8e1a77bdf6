namespace App.Views
{
    /// <summary>
    /// The main window's fade animation (the field animator; nothing calls it).
    /// </summary>
    public sealed class FadeAnimator
    {
    }
}
