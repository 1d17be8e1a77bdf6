namespace App.Views
{
    /// <summary>
    /// Where the main window was last placed: AverageLoad is its Top, PeakLoad its Left
    /// (the main window stores them when it moves; RenderDetailsWindow opens beside it).
    /// </summary>
    public static class LoadCounters
    {
        private static double top;

        private static double left;

        public static void AverageLoad(double value)
        {
            top = value;
        }

        public static double AverageLoad()
        {
            return top;
        }

        public static void PeakLoad(double value)
        {
            left = value;
        }

        public static double PeakLoad()
        {
            return left;
        }
    }
}
