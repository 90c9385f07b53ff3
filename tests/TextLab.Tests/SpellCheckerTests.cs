/*
 * Runs the built spell-checker adapter with a -lang switch and the UTF-8 code page, and checks
 * that corrected text comes back with blank lines, punctuation and line breaks where they were. A2
 * checks that help prints the usage and that a missing language produces no output and an error.
 */
using Xunit;
using static Dravirix.TextLab.Tests.ProgramRunner;

namespace Dravirix.TextLab.Tests
{
    /// <summary>Jobs A1 and A2: the built Adapter.SpellChecker.exe on the Word stand-in.</summary>
    public class SpellCheckerTests
    {
        [Fact]
        public void A1_MisspelledTextComesBackCorrected()
        {
            string error;
            // The blank line, the comma and the final newline must survive the correction.
            string output = Run("Adapter.SpellChecker.exe", "I recieve a\n\nlline, okay.\n", out error, "-lang:en-us", "-cp:65001");
            Assert.Equal("I receive a\n\nline, okay.\n", output);
            // A \r\n pair stays one line break.
            output = Run("Adapter.SpellChecker.exe", "I recieve\r\nit.", out error, "-lang:en-us", "-cp:65001");
            Assert.Equal("I receive\r\nit.", output);
            output = Run("Adapter.SpellChecker.exe", "Превет, мир", out error, "-lang:ru-ru", "-cp:65001");
            // The Russian case expects "Превет" to come back as "Ревет".
            Assert.Equal("Ревет, мир", output);
        }

        [Fact]
        public void A2_HelpAndMissingLanguage()
        {
            string error;
            Assert.Contains("Adapter.SpellChecker.exe <options>", Run("Adapter.SpellChecker.exe", "", out error, "/?"));
            // Without -lang, stdout stays empty and stderr names ArgumentNullException.
            string output = Run("Adapter.SpellChecker.exe", "text", out error);
            Assert.Equal("", output);
            Assert.Contains("ArgumentNullException", error);
        }
    }
}
