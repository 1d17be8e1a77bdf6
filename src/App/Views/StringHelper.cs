using System.Collections.Generic;

namespace App.Views
{
    public static class StringHelper
    {
        /// <summary>The first item, e.g. a file's name before its first dot.</summary>
        public static T FirstItem<T>(T[] items)
        {
            return items[0];
        }

        /// <summary>The first item of the list.</summary>
        public static T FirstItem<T>(List<T> items)
        {
            return items[0];
        }
    }
}
