using System.Windows.Controls;

namespace App.Views
{
    /// <summary>The display page that MainWindow2.ShowDisplayPanel puts in the window's content frame.</summary>
    public sealed class SettingsView : UserControl
    {
    }
}
