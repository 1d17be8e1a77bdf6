using System.Windows.Controls;

namespace App.Views
{
    /// <summary>The home page that MainWindow2.ShowHomePanel puts in the window's content frame.</summary>
    public sealed class HomeView : UserControl
    {
    }
}
