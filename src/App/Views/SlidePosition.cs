namespace App.Views
{
    /// <summary>
    /// Where a slide of the main window starts or ends (the fields slideStart/slideEnd; nothing reads them).
    /// </summary>
    public struct SlidePosition
    {
    }
}
