/*
 * Covers text utilities: pluralising Russian words and phrases, wrapping text into lines of given
 * widths, rounding for display, and natural ordering of strings with digits.
 */
using System;
using System.Linq;
using Dorlevio.Utils.Comparers;
using Dorlevio.Utils.PluralityService;
using Dorlevio.Utils.StringSplitter;
using Xunit;

namespace Dorlevio.Utils.Tests
{
    public class TextTests
    {
        [Fact]
        public void PluralOfRussianPhrase()
        {
            // Only the head noun of a phrase changes, and irregular nouns and ё spellings are
            // handled.
            var service = PluralityService.PluralityService.Instance;
            Assert.Equal("Датчики угловой скорости", service.GetPlurality("Датчик угловой скорости"));
            Assert.Equal("люди", service.GetPlurality("человек"));
            Assert.Equal("мотыльки", service.GetPlurality("мотылёк"));
            Assert.Equal("угольки", service.GetPlurality("уголек"));
            Assert.Equal("синие", service.GetPlurality("синее"));
        }

        [Fact]
        public void WrapsTextIntoLinesOfGivenWidths()
        {
            // The widths apply to the first line and then the rest, so 10 then 15. Blank lines are
            // dropped, and an overlong word stays whole unless a SplitInfo with cutting set breaks
            // it at the width.
            Assert.Equal(new[] { "the quick", "brown fox jumps", "over the lazy", "dog" },
                "the quick brown fox jumps over the lazy dog".Split(10, 15));
            Assert.Equal(new[] { "ab", "cd ef" }, "ab\r\n\ncd ef".Split(10, 10));
            Assert.Equal(new[] { "abcdefgh", "ij" }, "abcdefgh ij".Split(4, 4));
            var cutting = new SplitInfo(@"(\s+)", @"(\r\n|\n)", "(?!)", true);
            Assert.Equal(new[] { "abcd", "efgh", "ij" }, "abcdefgh ij".Split(4, 4, cutting));
        }

        [Fact]
        public void RoundsForDisplay()
        {
            // The results keep two decimals for 12.345m but two significant digits for small
            // values, and 1e-16 rounds to 0.
            Assert.Equal(0.035, 0.0345.Round());
            Assert.Equal(12.35m, 12.345m.Round());
            Assert.Equal(-0.0012m, (-0.00123m).Round());
            Assert.Equal(0m, 0m.Round());
            Assert.Equal(0, 1e-16.Round());
        }

        [Fact]
        public void SortsNaturally()
        {
            // Digit runs compare by value, so a2 precedes a10.
            Assert.Equal(new[] { "a1", "a2", "a10" }, new[] { "a10", "a2", "a1" }.OrderBy(x => x, MagicComparer.StringComparer));
            Assert.True(MagicComparer.CommonComparer.Compare("a2", "a10") < 0);
        }
    }
}
