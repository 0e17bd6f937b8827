/*
 * Checks the per-culture date format providers. GetProvider looks up a provider by culture name,
 * AddCustomDateFormats appends that culture's formats after whatever the list already holds, and
 * AddKeywordPatterns passes each keyword's regular expression to a callback.
 */
using System.Collections.Generic;
using System.Linq;
using WpfControlLibrary.Filtering;
using Xunit;

namespace WpfControlLibraryTests
{
   public class CustomDateFormatProviderTests
   {
      [Theory]
      [InlineData("en-GB", "MM/DD", "MM DD YYYY")]
      [InlineData("en-US", "MM/DD", "MM DD YYYY")]
      [InlineData("sv-SE", "DD/MM", "YYYY MM DD")]
      public void GetProvider_AppendsTheCulturesFormatsInOrder(string culture, string first, string last)
      {
         var formats = new List<string> { "existing" };
         CustomDateFormatProvider.GetProvider(culture).AddCustomDateFormats(formats);
         // One existing entry plus the ten appended formats; which formats come first and last
         // depends on the culture.
         Assert.Equal(11, formats.Count);
         Assert.Equal(new[] { "existing", first }, formats.Take(2));
         Assert.Equal(last, formats.Last());
      }

      [Fact]
      public void GetProvider_GivesNullForAnUnregisteredCulture()
      {
         // Cultures without a provider give null, so callers must check before use.
         Assert.Null(CustomDateFormatProvider.GetProvider("de-DE"));
      }

      [Fact]
      public void KeywordPatterns_SwedishCoversEveryKeyword_EnglishAddsNone()
      {
         var patterns = new Dictionary<DateKeywords, string>();
         CustomDateFormatProvider.GetProvider("sv-SE").AddKeywordPatterns((k, p) => patterns[k] = p);
         // Swedish must supply a pattern for every DateKeywords value, counted from the enum
         // itself.
         Assert.Equal(System.Enum.GetValues(typeof(DateKeywords)).Length, patterns.Count);
         Assert.Matches(patterns[DateKeywords.yesterday], "igår");
         Assert.Matches(patterns[DateKeywords.past], "den förra");
         // The past pattern accepts "den förra" but must not match "den senaste".
         Assert.DoesNotMatch(patterns[DateKeywords.past], "den senaste");

         var english = new Dictionary<DateKeywords, string>();
         CustomDateFormatProvider.GetProvider("en-GB").AddKeywordPatterns((k, p) => english[k] = p);
         // English adds no patterns, so the callback is never invoked.
         Assert.Empty(english);
      }
   }
}
