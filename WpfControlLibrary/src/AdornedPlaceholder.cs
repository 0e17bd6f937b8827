#region Using Statements
using System.Windows;
#endregion

namespace WpfControlLibrary
{
   /// <summary>
   /// Marks the place in the visual tree that a ControlAdorner's child is moved onto. It takes
   /// part in layout only while an adorner uses it.
   /// </summary>
   public class AdornedPlaceholder : FrameworkElement
   {
      public AdornedPlaceholder()
      {
         Visibility = Visibility.Collapsed;
      }

      /// <summary>
      /// Takes the adorned element's size, so the adorner's child leaves room for it where the
      /// adorner moves it over the adorned element.
      /// </summary>
      protected override Size MeasureOverride(Size availableSize)
      {
         var adorner = TreeHelper.FindVisualParent<ControlAdorner>(this, false);
         return adorner == null ? new Size() : adorner.AdornedElement.RenderSize;
      }

      /// <summary>
      /// Called when a ControlAdorner takes this placeholder.
      /// </summary>
      public void Setup()
      {
         Visibility = Visibility.Visible;
      }

      /// <summary>
      /// Called when the adorner no longer hosts a child; the placeholder then gives up its space.
      /// </summary>
      public void CleanUp()
      {
         Visibility = Visibility.Collapsed;
      }
   }
}
