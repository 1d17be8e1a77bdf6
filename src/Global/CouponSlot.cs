using System.Windows;
using System.Windows.Controls;

/// <summary>
/// A control that shows an icon glyph (FIcon) before its content, such as a like button with its count
/// (the community page) or a coupon window's header and footer. Its look is in Themes/Generic.xaml.
/// A button, so that Click="Handler" on it in a template reaches the page with the slot as sender.
/// </summary>
public class CouponSlot : Button
{
    public static readonly DependencyProperty FIconProperty =
        DependencyProperty.Register("FIcon", typeof(string), typeof(CouponSlot), new PropertyMetadata(string.Empty));

    static CouponSlot()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(CouponSlot), new FrameworkPropertyMetadata(typeof(CouponSlot)));
    }

    public string FIcon
    {
        get { return (string)GetValue(FIconProperty); }
        set { SetValue(FIconProperty, value); }
    }
}
