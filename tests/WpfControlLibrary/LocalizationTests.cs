/*
 * Exercises the localization statics. LocalizedText resolves an id through an optional resolver
 * first, then through the tables for the current language, with fallbacks. TextService.Refresh
 * notifies weakly held TextWrapper subscribers and then strong handlers. These are process-wide
 * statics, so each test restores the language or resolver in a finally block. The class sits in
 * the shared "WpfControlLibrary statics" collection, so xUnit does not run it in parallel with
 * other tests in that collection.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using WpfControlLibrary.Localization;
using Xunit;

namespace WpfControlLibraryTests
{
   [Collection("WpfControlLibrary statics")]
   public class LocalizationTests
   {
      /// <summary>
      /// Covers a Swedish hit, an unknown language and a missing Swedish entry, which fall back,
      /// and an id whose English text differs from the id.
      /// </summary>
      [Theory]
      [InlineData("sv-SE", "Yes", "Ja")]
      [InlineData("en-US", "EqualsId", "Equals")]
      [InlineData("de-DE", "Yes", "Yes")]
      [InlineData("sv-SE", "Cut", "Cut")]
      [InlineData("sv-SE", "DeleteFilter", "Ta bort filter")]
      public void Get_UsesCurrentLanguage_FallsBackToEnglishAndToTheId(string language, string id, string expected)
      {
         try
         {
            LocalizedText.SetCurrentLanguage(language);
            Assert.Equal(expected, LocalizedText.Get(id));
         }
         finally
         {
            LocalizedText.SetCurrentLanguage("en-GB");
         }
      }

      [Fact]
      public void Get_AsksTheResolverFirst_AndUsesTheTableWhenItGivesNothing()
      {
         var asked = new List<string>();
         try
         {
            LocalizedText.Initialize((id, domain) =>
            {
               asked.Add(id + "/" + domain);
               // An empty answer counts as no answer, so "No" comes from the table.
               return id == "Yes" ? "Sure" : "";
            });
            Assert.Equal("Sure", LocalizedText.Get("Yes", "Grid"));
            Assert.Equal("No", LocalizedText.Get("No"));
            // The resolver gets the id and the domain; a call without a domain shows up as "No/".
            Assert.Equal(new[] { "Yes/Grid", "No/" }, asked);
         }
         finally
         {
            // Passing null removes the resolver so later tests see only the tables.
            LocalizedText.Initialize(null);
         }
      }

      [Fact]
      public void Refresh_RaisesWeakSubscribersFirst_AndDoesNotKeepThemAlive()
      {
         var calls = new List<string>();
         var wrapper = new TextWrapper(TextId.Yes, null);
         wrapper.PropertyChanged += (s, e) => calls.Add("weak " + e.PropertyName);
         // Subscribes the wrapper to refresh; on refresh it raises PropertyChanged for TextValue.
         wrapper.AssignRefreshEventHandler();
         EventHandler strong = (s, e) => calls.Add("strong " + (s == null));
         TextService.Instance.OnRefreshTextsStrong += strong;
         try
         {
            TextService.Instance.Refresh();
         }
         finally
         {
            TextService.Instance.OnRefreshTextsStrong -= strong;
         }
         // Weak subscribers fire before strong ones, and strong handlers receive a null sender.
         Assert.Equal(new[] { "weak TextValue", "strong True" }, calls);
         // Keeps the wrapper reachable until after its notification has been checked.
         GC.KeepAlive(wrapper);

         // Mono's GC scans stacks conservatively and may keep one object alive by chance, so of
         // several subscribers made on a finished thread at least one must be collected.
         var subscribers = new WeakReference[10];
         var thread = new Thread(() =>
         {
            for (int i = 0; i < subscribers.Length; i++)
            {
               var subscriber = new TextWrapper(TextId.No, null);
               subscriber.AssignRefreshEventHandler();
               subscribers[i] = new WeakReference(subscriber);
            }
         });
         thread.Start();
         thread.Join();
         GC.Collect();
         GC.WaitForPendingFinalizers();
         // A collected wrapper shows that the refresh subscription alone does not keep it alive.
         Assert.Contains(subscribers, w => !w.IsAlive);
         // Refreshing again runs the notification pass over the weak entries whose targets may now
         // be gone.
         TextService.Instance.Refresh();
      }
   }
}
