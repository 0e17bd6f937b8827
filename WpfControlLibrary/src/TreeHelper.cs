using System.Windows;
using System.Windows.Media;

namespace WpfControlLibrary
{
   public static class TreeHelper
   {
      /// <summary>
      /// Walks up the visual tree and returns the first ancestor of type T, or null. When
      /// useLogicalParent is set, an element without a visual parent (such as a popup's content)
      /// continues through its logical parent.
      /// </summary>
      public static T FindVisualParent<T>(DependencyObject child, bool useLogicalParent) where T : DependencyObject
      {
         DependencyObject parent = GetParent(child, useLogicalParent);
         while (parent != null)
         {
            var found = parent as T;
            if (found != null) return found;
            parent = GetParent(parent, useLogicalParent);
         }
         return null;
      }

      private static DependencyObject GetParent(DependencyObject element, bool useLogicalParent)
      {
         DependencyObject parent = element is Visual ? VisualTreeHelper.GetParent(element) : null;
         if (parent == null && useLogicalParent)
         {
            parent = LogicalTreeHelper.GetParent(element);
         }
         return parent;
      }
   }
}
