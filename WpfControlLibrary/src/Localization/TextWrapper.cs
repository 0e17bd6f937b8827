/*
 * Bindable source whose TextValue computes the localized text for one TextBinding or CreateText
 * call, and which raises PropertyChanged so bindings read it again. A wrapper tied to a
 * FrameworkElement subscribes to TextService's strong refresh event only between Loaded and
 * Unloaded. Other wrappers use the weak event or no event at all.
 */
using System.ComponentModel;
using System.Windows;

namespace WpfControlLibrary.Localization
{
   public class TextWrapper : INotifyPropertyChanged
   {
      private readonly DependencyObject _targetElement;
      private bool _targetLoaded;

      /// <summary>
      /// The empty delegate means RaisePropertyChanged never needs a null check.
      /// </summary>
      public event PropertyChangedEventHandler PropertyChanged = delegate { };
      private static readonly PropertyChangedEventArgs TextPropertyChangedArgs = new PropertyChangedEventArgs("TextValue");

      public string TextId { get; set; }

      public string Format { get; set; }

      public string DomainName { get; set; }

      // this is where we localize what we actually display
      public string TextValue
      {
         get
         {
            var textId = this.TextId;
            // An explicit TextId wins; otherwise the element's DynamicTextId is used. Example:
            // DynamicTextId "Save" with sv-SE active gives "Spara".
            if (string.IsNullOrEmpty(textId) && _targetElement != null)
            {
               textId = TextBinding.GetDynamicTextId(_targetElement);
            }
            var text = LocalizedText.Get(textId, DomainName);
            if (!string.IsNullOrEmpty(Format))
            {
               // The translated text is the only argument, so Format "{0}:" turns "Name" into
               // "Name:", and a Format that names {1} makes string.Format throw.
               text = string.Format(Format, text);
            }
            return text;
         }
      }

      public TextWrapper(TextBinding markup, DependencyObject targetElement)
      {
         _targetElement = targetElement;
         this.TextId = markup.TextId;
         this.Format = markup.Format;
         this.DomainName = markup.DomainName;
      }

      public TextWrapper(string textId, string domainName)
      {
         this.TextId = textId;
         DomainName = domainName;
      }

      private void RefreshTextEventHandler(object sender, System.EventArgs e)
      {
         RaisePropertyChanged();
      }

      internal void HandleElementLoaded(object sender, RoutedEventArgs e)
      {
         // The flag keeps repeated Loaded events from adding the handler twice. Raising on load
         // picks up a language change made while the element was unloaded.
         if (!_targetLoaded)
         {
            TextService.Instance.OnRefreshTextsStrong += RefreshTextEventHandler;
            // Refresh texts when the dependency target is loaded
            RaisePropertyChanged();
            _targetLoaded = true;
         }
      }

      internal void HandleElementUnloaded(object sender, RoutedEventArgs e)
      {
         TextService.Instance.OnRefreshTextsStrong -= RefreshTextEventHandler;
         _targetLoaded = false;
      }

      internal void AssignRefreshEventHandler()
      {
         TextService.Instance.OnRefreshTextsWeak += RefreshTextEventHandler;
      }

      public void RaisePropertyChanged()
      {
         this.PropertyChanged(this, TextPropertyChangedArgs);
      }
   }
}
