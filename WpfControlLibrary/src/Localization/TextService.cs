using System;
using System.Windows;
using WpfControlLibrary.ThirdParty;

namespace WpfControlLibrary.Localization
{
   /// <summary>
   /// Process-wide singleton that fans out text refreshes to every subscribed TextWrapper.
   /// </summary>
   internal class TextService
   {
      public static readonly TextService Instance = new TextService();

      private readonly FastSmartWeakEvent<EventHandler> _event = new FastSmartWeakEvent<EventHandler>();

      private TextService()
      {
      }

      /// <summary>
      /// A strongly typed event handler. You MUST remove the event otherwise you will get a memory leak.
      /// </summary>
      public event EventHandler OnRefreshTextsStrong;

      /// <summary>
      /// A weakly typed event handler. No need to remove the event.
      /// </summary>
      public event EventHandler OnRefreshTextsWeak
      {
         add
         {
            _event.Add(value);
         }
         remove
         {
            _event.Remove(value);
         }
      }

      /// <summary>
      /// Weak subscribers are raised first, then strong ones. Strong handlers receive a null
      /// sender. The local copy keeps a concurrent unsubscribe from causing a null call.
      /// </summary>
      public void Refresh()
      {
         _event.Raise(this, EventArgs.Empty);
         var eventHandler = OnRefreshTextsStrong;

         if (null != eventHandler)
         {
            eventHandler(null, EventArgs.Empty);
         }
      }
   }
}
