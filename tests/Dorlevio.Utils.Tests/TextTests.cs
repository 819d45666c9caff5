using System;
using System.Linq;
using Dorlevio.Utils.Comparers;
using Dorlevio.Utils.PluralityService;
using Xunit;

namespace Dorlevio.Utils.Tests
{
    public class TextTests
    {
        [Fact]
        public void PluralOfRussianPhrase()
        {
            var service = PluralityService.PluralityService.Instance;
            Assert.Equal("Датчики угловой скорости", service.GetPlurality("Датчик угловой скорости"));
            Assert.Equal("люди", service.GetPlurality("человек"));
        }

        [Fact]
        public void RoundsForDisplay()
        {
            Assert.Equal(0.035, 0.0345.Round());
            Assert.Equal(12.35m, 12.345m.Round());
            Assert.Equal(-0.0012m, (-0.00123m).Round());
            Assert.Equal(0m, 0m.Round());
        }

        [Fact]
        public void SortsNaturally()
        {
            Assert.Equal(new[] { "a1", "a2", "a10" }, new[] { "a10", "a2", "a1" }.OrderBy(x => x, MagicComparer.StringComparer));
            Assert.True(MagicComparer.CommonComparer.Compare("a2", "a10") < 0);
        }
    }
}
