namespace App.Views
{
    /// <summary>
    /// Where the main window was last placed: SavedTop is its Top, SavedLeft its Left
    /// (the main window stores them when it moves; RenderDetailsWindow opens beside it).
    /// </summary>
    public static class MainWindowPosition
    {
        private static double top;

        private static double left;

        public static void SavedTop(double value)
        {
            top = value;
        }

        public static double SavedTop()
        {
            return top;
        }

        public static void SavedLeft(double value)
        {
            left = value;
        }

        public static double SavedLeft()
        {
            return left;
        }
    }
}
