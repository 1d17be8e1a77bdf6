namespace App.Views
{
    public sealed partial class MainWindow4 : System.Windows.Window
    {
        /// <summary>Whether the render-output tab is shown: LanguageTextConverter then picks the first of its texts.</summary>
        public static bool isRenderOutputTab;
    }
}
