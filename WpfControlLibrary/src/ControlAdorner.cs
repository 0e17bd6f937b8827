#region Using Statements
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
#endregion

namespace WpfControlLibrary
{
   /// <summary>
   /// Adorner that hosts one Control over the adorned element. It can be moved onto an
   /// AdornedPlaceholder through a render transform.
   /// </summary>
   public class ControlAdorner : Adorner
   {
      #region Field Members

      private Control _child = null;
      private AdornedPlaceholder _placeHolder;

      #endregion

      #region Properties

      /// <summary>
      /// The Adorned Area which to put the child control at
      /// </summary>
      public AdornedPlaceholder Placeholder
      {
         get { return _placeHolder; }
         set
         {
            _placeHolder = value;
            // Setup runs on every assignment, so the value must not be null.
            _placeHolder.Setup();
         }
      }


      #endregion

      #region Methods

      public ControlAdorner(UIElement adornedElement)
         : base(adornedElement)
      {
         // The hosted Child inherits the adorned element as its DataContext.
         this.DataContext = adornedElement;
      }

      /// <summary>
      /// Reports one child while Child is set, and GetVisualChild accepts only index 0.
      /// </summary>
      protected override int VisualChildrenCount
      {
         get { return _child == null ? 0 : 1; }
      }

      protected override Visual GetVisualChild(int index)
      {
         if (index != 0) throw new ArgumentOutOfRangeException();
         return _child;
      }

      /// <summary>
      /// Used to host the childs control
      /// </summary>
      public Control Child
      {
         get
         {
            return _child;
         }
         set
         {
            // The old child is detached before the new one is attached, so a control is never
            // added twice as a visual child.
            if (_child != null)
            {
               this.RemoveVisualChild(_child);
            }
            _child = value;
            if (_child != null)
            {
               this.AddVisualChild(_child);
            }

            //Remove PlaceHolder since we dont need it when there arent werent a child
            if (value == null && Placeholder != null)
            {
               Placeholder.CleanUp();
            }
         }
      }

      protected override Size MeasureOverride(Size constraint)
      {
         if (_child != null)
         {
            // Measured with unlimited space, so the child takes its natural size rather than the
            // adorned element's size.
            _child.Measure(
               new Size(double.PositiveInfinity, double.PositiveInfinity));

            return _child.DesiredSize;
         }
         else
         {
            return base.MeasureOverride(constraint);
         }
      }

      protected override Size ArrangeOverride(Size finalSize)
      {
         if (_child != null)
         {
            // Arranged at the origin. The final position comes from the RenderTransform set in
            // UpdateLocation.
            _child.Arrange(new Rect(new Point(0.0, 0.0), finalSize));

            UpdateLocation();

            return new Size(_child.ActualWidth,
                   _child.ActualHeight);
         }
         else
         {
            return base.ArrangeOverride(finalSize);
         }
      }

      /// <summary>
      /// Placeholder must be a visual descendant, otherwise TransformToDescendant throws. The
      /// translation leaves out the adorner's own RenderTransform, so it is the same on every
      /// arrange and replaces the RenderTransform rather than being added to it.
      /// </summary>
      private void UpdateLocation()
      {
         if (Placeholder != null)
         {
            var translation = (Transform)this.TransformToDescendant(Placeholder);

            // An identity translation means the adorner is already aligned, so the current
            // transform is kept.
            if (translation == Transform.Identity) return;

            this.RenderTransform = translation;
         }
      }

      /// <summary>
      /// Releases the placeholder without clearing Child.
      /// </summary>
      internal void DoCleanup()
      {
         if (Placeholder != null)
         {
            Placeholder.CleanUp();
         }
      }
      #endregion
   }
}
