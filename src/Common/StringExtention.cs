namespace BrineNix.ToolBox.Common
{
    public static class StringExtention
    {
        /// <summary>True for "true" in any case; false for anything else, an empty or a missing value.</summary>
        public static bool ToBool(this string value)
        {
            bool.TryParse(value, out bool result);
            return result;
        }

        public static bool ToBool(this object value)
        {
            return value != null && value.ToString().ToBool();
        }
    }
}
