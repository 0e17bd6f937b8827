/*
 * Border that clips its child to a rounded rectangle the size of the child, working out the radius
 * and size again on every render. When the child is replaced, the old child's local Clip value is
 * put back and the new child's is remembered.
 */
#region Using Statements
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
#endregion

namespace WpfControlLibrary
{
   /// <summary>
   /// Border extension that applies the border's clipping region to the child element
   /// </summary>
   public class ClippingBorder : Border
   {
      private RectangleGeometry _clipRect = new RectangleGeometry();
      /// <summary>
      /// Holds what ReadLocalValue returned for the current child, which is
      /// DependencyProperty.UnsetValue when that child had no local Clip.
      /// </summary>
      private object _oldClip = null;

      protected override void OnRender(DrawingContext dc)
      {
         OnApplyChildClip();
         base.OnRender(dc);
      }

      public override UIElement Child
      {
         get { return base.Child; }
         set
         {
            if (Child != value)
            {
               if (Child != null)
               {
                  Child.SetValue(UIElement.ClipProperty, _oldClip);
               }
               if (value != null)
               {
                  _oldClip = value.ReadLocalValue(UIElement.ClipProperty);
               }
               else
               {
                  _oldClip = null;
               }

               base.Child = value;
            }
         }
      }

      protected virtual void OnApplyChildClip()
      {
         UIElement child = this.Child;

         if (child != null)
         {
            // The radius is the top-left corner radius less half the left border width, used for
            // all four corners: TopLeft 10 and Left 4 give 8, and any result below 0 becomes 0.
            _clipRect.RadiusX = _clipRect.RadiusY = Math.Max(0.0, this.CornerRadius.TopLeft - this.BorderThickness.Left * 0.5);
            _clipRect.Rect = new Rect(Child.RenderSize);
            // The same RectangleGeometry instance is changed in place on each render rather than
            // replaced.
            child.Clip = _clipRect;
         }
      }
   }
}
