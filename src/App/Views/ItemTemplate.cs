namespace App.Views
{
    /// <summary>
    /// The icon-and-content control of the pages (a work's like button, the panels that hold a page):
    /// a <see cref="CouponSlot"/>, so the main window's fields of either type take it.
    /// </summary>
    public class ItemTemplate : CouponSlot
    {
    }
}
