/*
 * Markup extension that turns a text id in XAML into a one-way binding on TextValue of a new
 * TextWrapper, so the displayed text can be read again when the language or the id changes.
 * ProvideValue creates the wrapper for the target element and stores it in the attached
 * TextService property. It ties the wrapper's refresh subscription to the element's Loaded and
 * Unloaded events. The attached DefaultDomainName supplies a domain, found by walking up the tree,
 * when the markup gives none. Changing the attached DynamicTextId makes the stored wrapper
 * announce its text again. CreateText and CreateHeader build the same kind of binding from code
 * without a target element.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace WpfControlLibrary.Localization
{
   public class TextBinding : MarkupExtension
   {
      public static readonly DependencyProperty DefaultDomainNameProperty =
            DependencyProperty.RegisterAttached("DefaultDomainName", typeof(string), typeof(TextBinding));

      /// <summary>
      /// Setting this on an element lets a TextBinding with no TextId take its id from here. The
      /// change callback notifies the element's wrapper so the bound text follows the new id.
      /// </summary>
      public static readonly DependencyProperty DynamicTextIdProperty =
             DependencyProperty.RegisterAttached("DynamicTextId", typeof(string), typeof(TextBinding), new PropertyMetadata(OnDynamicTextIdChanged));

      public static readonly DependencyProperty TextServiceProperty =
         DependencyProperty.RegisterAttached("TextService", typeof(TextWrapper), typeof(TextBinding), new UIPropertyMetadata(null));

      /// <summary>
      /// Walks up from the target through the logical Parent, or the TemplatedParent where Parent
      /// is null, and returns the first non-null DefaultDomainName. The walk stops at an ancestor
      /// that is not a FrameworkElement. Example: a TextBlock inside a Grid whose DefaultDomainName
      /// is "Orders" returns "Orders".
      /// </summary>
      public static string GetDefaultDomainName(DependencyObject target)
      {
         var targetElement = target as FrameworkElement;

         if (null != targetElement)
         {
            object value = null;

            while (null != targetElement)
            {
               value = targetElement.GetValue(DefaultDomainNameProperty);

               if (null != value)
               {
                  return value as string;
               }

               if (null != targetElement.Parent)
               {
                  targetElement = targetElement.Parent as FrameworkElement;
               }
               else
               {
                  targetElement = targetElement.TemplatedParent as FrameworkElement;
               }
            }
         }

         // Reached when the walk finds nothing or when the target is not a FrameworkElement; in
         // the second case only the target's own value counts.
         return target.GetValue(DefaultDomainNameProperty) as string;
      }

      public static void SetDefaultDomainName(DependencyObject target, string value)
      {
         target.SetValue(DefaultDomainNameProperty, value);
      }

      /// <summary>
      /// Gets the DynamicTextId.
      /// </summary>
      /// <param name="target"></param>
      /// <returns></returns>
      public static string GetDynamicTextId(DependencyObject target)
      {
         object value = target.GetValue(DynamicTextIdProperty);
         return value as string;
      }

      /// <summary>
      /// Sets the DynamicTextId.
      /// </summary>
      /// <returns></returns>
      public static void SetDynamicTextId(DependencyObject target, string value)
      {
         target.SetValue(DynamicTextIdProperty, value);
      }

      private static void OnDynamicTextIdChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
      {
         var textService = GetTextService(target);
         // No wrapper exists before ProvideValue has run on this element, so an id change made
         // earlier raises nothing; the id is read when TextValue is first evaluated.
         if (textService != null)
         {
            textService.RaisePropertyChanged();
         }
      }

      /// <summary>
      /// Gets the text service.
      /// </summary>
      /// <param name="obj">The target element.</param>
      /// <returns></returns>
      public static TextWrapper GetTextService(DependencyObject obj)
      {
         return (TextWrapper)obj.GetValue(TextServiceProperty);
      }

      /// <summary>
      /// Sets the text service.
      /// </summary>
      /// <returns></returns>
      public static void SetTextService(DependencyObject obj, TextWrapper value)
      {
         obj.SetValue(TextServiceProperty, value);
      }

      /// <summary>
      /// Updates the texts in the application. Refresh() is normally automatically invoked when
      /// the language changes.
      /// </summary>
      public static void Refresh()
      {
         TextService.Instance.Refresh();
      }

      public string TextId { get; set; }

      public string DomainName { get; set; }

      public string Format { get; set; }

      public TextBinding()
      {
      }

      public TextBinding(string textId) : this()
      {
         TextId = textId;
      }

      public override object ProvideValue(IServiceProvider serviceProvider)
      {
         var target = serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
         var targetElement = target.TargetObject as DependencyObject;

         // targetElement will be null when the extension is invoked during Initialize().
         // In this case, we just return the extension itself.
         if (targetElement == null || target.TargetObject.GetType().FullName == "System.Windows.SharedDp" || target.TargetObject is Setter) return this;
         {
            // The domain found here is written back to this extension's own DomainName, so a later
            // ProvideValue on the same instance keeps it instead of searching again.
            if (string.IsNullOrEmpty(DomainName))
            {
               DomainName = GetDefaultDomainName(targetElement);
            }

            var textService = new TextWrapper(this, targetElement);
            // Only one wrapper is kept per element. A second TextBinding on another property of
            // the same element replaces it, and DynamicTextId changes then notify only the newer
            // wrapper.
            SetTextService(targetElement, textService);

            var elem = targetElement as FrameworkElement;
            if (elem != null)
            {
               // The wrapper joins TextService's strong refresh event while the element is loaded
               // and leaves it on unload, so the service does not hold on to an unloaded element.
               elem.Loaded += textService.HandleElementLoaded;
               elem.Unloaded += textService.HandleElementUnloaded;
            }
            else
            {
               // If dependency target is not a framework element, we assign an "OnRefreshTexts" event handler
               // that lives while the control instance lives.
               textService.AssignRefreshEventHandler();
            }
            // OneWay because TextValue has no setter; PropertyChanged from the wrapper is what
            // makes the binding read it again.
            var binding = new System.Windows.Data.Binding("TextValue") { Source = textService, Mode = System.Windows.Data.BindingMode.OneWay };
            return binding.ProvideValue(serviceProvider);
         }
      }

      /// <summary>
      /// The title is used both as the text id and as the domain name passed to the resolver.
      /// </summary>
      public static Binding CreateHeader(string title)
      {
         return CreateText(title, title);
      }

      public static Binding CreateText(string textId, string domainName = null)
      {
         // This wrapper has no target element and is never subscribed to TextService, so Refresh
         // does not reach it; its text is read when the binding evaluates.
         var textService = new TextWrapper(textId, domainName);
         return new Binding("TextValue") { Source = textService, Mode = BindingMode.OneWay };
      }
   }
}
