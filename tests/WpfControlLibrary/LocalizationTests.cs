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
      [Theory]
      [InlineData("sv-SE", "Yes", "Ja")]
      [InlineData("en-US", "EqualsId", "Equals")]
      [InlineData("de-DE", "Yes", "Yes")]
      [InlineData("sv-SE", "Cut", "Cut")]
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
               return id == "Yes" ? "Sure" : "";
            });
            Assert.Equal("Sure", LocalizedText.Get("Yes", "Grid"));
            Assert.Equal("No", LocalizedText.Get("No"));
            Assert.Equal(new[] { "Yes/Grid", "No/" }, asked);
         }
         finally
         {
            LocalizedText.Initialize(null);
         }
      }

      [Fact]
      public void Refresh_RaisesWeakSubscribersFirst_AndDoesNotKeepThemAlive()
      {
         var calls = new List<string>();
         var wrapper = new TextWrapper(TextId.Yes, null);
         wrapper.PropertyChanged += (s, e) => calls.Add("weak " + e.PropertyName);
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
         Assert.Equal(new[] { "weak TextValue", "strong True" }, calls);
         GC.KeepAlive(wrapper);

         WeakReference collected = null;
         var thread = new Thread(() =>
         {
            var subscriber = new TextWrapper(TextId.No, null);
            subscriber.AssignRefreshEventHandler();
            collected = new WeakReference(subscriber);
         });
         thread.Start();
         thread.Join();
         // Another test's Refresh may hold the target for a moment while it raises the event.
         for (int i = 0; i < 10 && collected.IsAlive; i++)
         {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Thread.Sleep(10);
         }
         Assert.False(collected.IsAlive);
         TextService.Instance.Refresh();
      }
   }
}
