using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace App.Views
{
    /// <summary>
    /// Walks the visual tree: an element's children, its descendants of one type, its parent.
    /// </summary>
    public static class VisualTreeHelperEx
    {
        /// <summary>Every descendant of parent that is a T, depth first.</summary>
        public static IEnumerable<T> FindChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            foreach (DependencyObject child in GetChildren(parent))
            {
                if (child is T match)
                {
                    yield return match;
                }
                foreach (T descendant in FindChildren<T>(child))
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>The direct visual children of parent.</summary>
        public static IEnumerable<DependencyObject> GetChildren(DependencyObject parent)
        {
            if (parent == null)
            {
                yield break;
            }
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                yield return VisualTreeHelper.GetChild(parent, i);
            }
        }

        /// <summary>The visual parent of child.</summary>
        public static DependencyObject GetParent(DependencyObject child)
        {
            return VisualTreeHelper.GetParent(child);
        }
    }
}
