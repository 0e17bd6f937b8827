/*
 * Checks the client's shipped text files through ResourceManager: which languages are available,
 * how a language and culture fall back to English, and that every text id used in the client's
 * sources has a translation. FindClientFolder walks up from the test binaries to the client
 * project folder, which contains both the Texts folder and the src folder the source scan uses.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Galbemex.Core.Globalization;
using Xunit;

namespace Tests.UpdateLib
{
    public class ResourceManagerTests
    {
        private static readonly string s_clientFolder = FindClientFolder();
        private readonly ResourceManager m_texts = new ResourceManager(Path.Combine(s_clientFolder, "Texts"));

        private static string FindClientFolder()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up one parent at a time until a directory contains the client project folder,
            // so the tests work from any build output depth below it.
            while (!Directory.Exists(Path.Combine(dir.FullName, "Galbemex.Services.GalbemexUpdate.Client")))
            {
                dir = dir.Parent;
            }
            return Path.Combine(dir.FullName, "Galbemex.Services.GalbemexUpdate.Client");
        }

        [Fact]
        public void TheShippedLanguagesAreAvailable()
        {
            // The languages must be exactly these two, in this order.
            Assert.Equal(new[] { "en-US", "sv-SE" }, m_texts.AvailableLanguages);
        }

        [Theory]
        [InlineData("sv", "SE", "Öppna")]
        [InlineData("sv", "FI", "Öppna")]   // another culture of a shipped language
        [InlineData("en", "US", "Open")]
        [InlineData("de", "DE", "Open")]    // no German texts: English
        [InlineData("iv", "iv", "Open")]    // invariant culture, as Translator passes it
        public void GetTextFindsTheLanguageOrFallsBackToEnglish(string language, string culture, string expected)
        {
            // A different culture of a shipped language, such as sv-FI, still gets the Swedish
            // text. An unshipped language and the invariant "iv" pair both get the English text.
            Assert.Equal(expected, m_texts.GetText("VRI:TaskBarOpen", language, culture));
        }

        [Fact]
        public void AnUnknownIdComesBackAsItself()
        {
            // An id with no text comes back unchanged, so plain messages can be passed through the
            // same call.
            Assert.Equal("Connection refused by 127.0.0.1", m_texts.GetText("Connection refused by 127.0.0.1", "sv", "SE"));
        }

        [Fact]
        public void EveryTextIdTheClientTranslatesHasATextInEachLanguage()
        {
            // The pattern collects either any quoted literal starting with VRI: or the literal
            // argument of a TranslateText("...") call; the select then takes whichever group
            // matched.
            var ids = Directory.GetFiles(Path.Combine(s_clientFolder, "src"), "*.cs", SearchOption.AllDirectories)
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), "\"(VRI:[^\"]+)\"|TranslateText\\(\"([^\"]+)\"\\)").Cast<Match>())
                .Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value)
                .Distinct().ToList();

            // Confirms that the scan found at least one known id before the empty checks below are
            // trusted.
            Assert.Contains("VRI:Notification_IsUpToDate", ids);
            foreach (string language in new[] { "en-US", "sv-SE" })
            {
                string[] parts = language.Split('-');
                // An id fails when its text comes back as the id itself, which means no text was
                // found. For Swedish it also fails when the text equals the English one, which
                // means it was not translated.
                Assert.Empty(ids.Where(id => m_texts.GetText(id, parts[0], parts[1]) == id || (language == "sv-SE" &&
                    m_texts.GetText(id, "sv", "SE") == m_texts.GetText(id, "en", "US"))));
            }
        }
    }
}
