/*
 * Tests the Dorlevio.Utils.QS quantity library. It covers parsing quantities with units,
 * alternative quantities in parentheses and per-part rates written with на or a slash, printing,
 * Russian unit inflection, comparison, equality with hashing, rate arithmetic and a TypeConverter.
 * Quantity output is requested with the invariant culture, so the decimal separator is a dot
 * whatever the machine culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Dorlevio.Utils.QS;
using Xunit;

namespace Dorlevio.Utils.Tests
{
    public class QtyTests
    {
        static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        [Fact]
        public void ParsesAndPrintsQuantitiesWithUnits()
        {
            // Parsing accepts a comma separator and full or short unit names, and prints canonical
            // short forms. For example, 1,5 кг becomes 1.5 кг, шт gains a dot, and both на 2 сб
            // and /2 сборки become /2 сб.
            Assert.Equal("5 кг", Qty.Parse("5 кг").ToString(Invariant));
            Assert.Equal("1.5 кг", Qty.Parse("1,5 кг").ToString(Invariant));
            Assert.Equal("5 кг(2 шт.)", Qty.Parse("5 кг(2 шт)").ToString(Invariant));
            Assert.Equal("5 кг/2 сб.", Qty.Parse("5 кг на 2 сб").ToString(Invariant));
            Assert.Equal("5 кг/2 сб.", Qty.Parse("5 кг/2 сборки").ToString(Invariant));
            Assert.True(Qty.Parse("5 кг/2 шт").HasAlternativeQty);
            // A bare number defaults to шт., and WithoutMu drops the unit, so 5 кг also prints as
            // 5 шт. Qty.ToString with a unit leaves that unit off the main amount only.
            Assert.Equal("5 шт.", Qty.Parse("5").ToString(Invariant));
            Assert.Equal("5 шт.", Qty.Parse("5 кг").WithoutMu().ToString(Invariant));
            Assert.Equal("5(2 шт.)", Qty.ToString(Qty.Parse("5 кг(2 шт)"), "кг", Invariant));
            // Unit names inflect with the count: 3 takes the two-to-four form and 5 the
            // five-and-up form. м2 prints with a superscript.
            Assert.Equal("рулона", Mu.Parse("рул.").ToString(3));
            Assert.Equal("рулонов", Mu.Parse("рулон").ToString(5));
            Assert.Equal("м²", Mu.Parse("м2").ToString());
            var single = new QtyWithAlternative(5, Mu.Parse("кг"));
            Assert.Equal("5 кг", single.ToString(Invariant));
            // first, whose alternative itself gets an alternative, reports HasAlternativeQty as
            // false. single prints its alternative while Alternative is set and stops once it is
            // cleared.
            var first = new QtyWithAlternative(2, Mu.Default) { Alternative = single };
            single.Alternative = new QtyWithAlternative(3, Mu.Default);
            Assert.False(first.HasAlternativeQty);
            Assert.Equal("5 кг(3 шт.)", single.ToString(Invariant));
            single.Alternative = null;
            Assert.Equal("5 кг", single.ToString(Invariant));

            // Errors come as ArgumentException for an unknown unit, a fractional part count, two
            // quantities in the same unit, and empty input.
            Assert.Contains("Неизвестная единица измерения абв", Assert.Throws<ArgumentException>(() => Qty.Parse("5 абв")).Message);
            Assert.Contains("не является целым числом", Assert.Throws<ArgumentException>(() => Qty.Parse("5 кг на 2.5 сб")).Message);
            Assert.Contains("разные величины", Assert.Throws<ArgumentException>(() => Qty.Parse("5 кг(2 кг)")).Message);
            Assert.Throws<ArgumentException>(() => Qty.Parse(""));
        }

        [Fact]
        public void InflectsUnitByLastTwoDigits()
        {
            var roll = Mu.Parse("рулон");
            // Inflection looks at the last two digits. 111 and 212 end in 11 and 12 and take the
            // five-and-up form, while 121 ends in 21 and takes the singular.
            Assert.Equal("рулонов", roll.ToString(111));
            Assert.Equal("рулонов", roll.ToString(212));
            Assert.Equal("рулон", roll.ToString(121));
        }

        [Fact]
        public void RejectsProductionAndUnknownPartUnitEveryTime()
        {
            // Runs twice, so each rejection must repeat on a second attempt; изд. is refused with
            // a hint to use сб.
            for (int i = 0; i < 2; i++)
            {
                Assert.EndsWith("Недопустимая единица изменерения \"изд.\", используйте \"сб.\"",
                    Assert.Throws<ArgumentException>(() => Qty.Parse("5 кг на 2 изд.")).Message);
                Assert.EndsWith("Неизвестная единица измерения xyz",
                    Assert.Throws<ArgumentException>(() => Qty.Parse("5 кг на 2 xyz")).Message);
            }
        }

        [Fact]
        public void PrintsInTheCulturePassed()
        {
            // Switches the thread culture to ru-RU and restores it in finally, so the output must
            // follow the culture argument rather than the thread's culture.
            var saved = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("ru-RU");
            try
            {
                Assert.Equal("1.5 кг", Qty.ToString(Qty.Parse("1,5 кг"), Invariant));
                Assert.Equal("1.5 кг", Qty.ToString(Qty.Parse("1,5 кг"), "м", Invariant));
                Assert.Equal("1.5 кг(2 шт.)", Qty.ToString(Qty.Parse("1,5 кг(2 шт)"), "м", Invariant));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        [Fact]
        public void ComparesQuantitiesAndRates()
        {
            // Comparison needs matching units, and an alternative can supply the match, as with 2
            // шт against 3 шт. A rate of 3 кг per 4 сб compares below 1 кг.
            Assert.True(Qty.Parse("5 кг").CompareTo(Qty.Parse("3 кг")) > 0);
            Assert.True(Qty.Parse("5 кг(2 шт)").CompareTo(Qty.Parse("3 шт")) < 0);
            Assert.True(Qty.Parse("3 кг на 4 сб").CompareTo(Qty.Parse("1 кг")) < 0);
            // Different units throw, and so do alternatives whose ratios differ, 10 to 5 against 4
            // to 1. The equal ratios 0.1 to 0.3 and 0.3 to 0.9 compare by amount.
            Assert.Throws<ArgumentException>(() => Qty.Parse("5 кг").CompareTo(Qty.Parse("3 м")));
            Assert.Throws<ArgumentException>(() => Qty.Parse("10 кг(5 м)").CompareTo(Qty.Parse("4 кг(1 м)")));
            Assert.True(Qty.Parse("0.1 кг(0.3 м)").CompareTo(Qty.Parse("0.3 кг(0.9 м)")) < 0);
            Assert.False(new QtyWithAlternative(5, Mu.Parse("кг")).Equals(Qty.Parse("5 кг(2 шт)")));

            // Equality ignores which unit comes first but tells a rate per 1 сб apart from a plain
            // amount. GetRate gives 10 / 2 = 5, and 1 when there is no alternative.
            Assert.True(Qty.Parse("5 кг(2 шт)").Equals(Qty.Parse("2 шт(5 кг)")));
            Assert.False(Qty.Parse("5 кг").Equals(Qty.Parse("5 кг на 1 сб")));
            Assert.Equal(5, Qty.Parse("10 кг(2 шт)").GetRate());
            Assert.Equal(1, Qty.Parse("10 кг").GetRate());
            Assert.True(Qty.IsEquivalentRate(Qty.Parse("10 кг(2 шт)"), Qty.Parse("5 кг(1 шт)")));
            Assert.False(Qty.IsEquivalentRate(Qty.Parse("10 кг(2 шт)"), Qty.Parse("5 кг(2 шт)")));
            Assert.False(Qty.IsEquivalentRate(Qty.Parse("10 кг"), Qty.Parse("5 кг(2 шт)")));
            // Two significant digits turn 1234 into 1200.
            Assert.Equal(1200, 1234d.RoundSignigicantDigits(2));
        }

        [Fact]
        public void EqualQuantitiesHashAlike()
        {
            var kg = Mu.Parse("кг");
            // Each pair puts 0.1 + 0.2, which is not exactly 0.3 as a double, against a parsed
            // 0.3. Equality and hashing must tolerate that difference, or the HashSet lookup
            // fails.
            var pairs = new[]
            {
                new IQty[] { new SimpleQty(0.1 + 0.2, kg), Qty.Parse("0.3 кг") },
                new IQty[] { new MultyQty(0.1 + 0.2, kg, 2, Qty.Parse("1 кг на 1 сб").GetPartQty().Mu), Qty.Parse("0.3 кг на 2 сб") },
                new IQty[] { new QtyWithAlternative(0.1 + 0.2, kg) { Alternative = new QtyWithAlternative(0.1 + 0.2, Mu.Default) }, Qty.Parse("0.3 кг(0.3 шт)") },
            };
            foreach (var pair in pairs)
            {
                Assert.Equal(pair[1], pair[0]);
                Assert.Contains(pair[1], new HashSet<IQty> { pair[0] });
            }
        }

        [Fact]
        public void ConvertsTextToQuantity()
        {
            // The converter accepts strings only: 5 becomes 5 шт, ConvertTo with an IQty target
            // also parses, and a non-string source throws NotSupportedException.
            var converter = new QtyConverter();
            Assert.True(converter.CanConvertFrom(typeof(string)));
            Assert.Equal(Qty.Parse("5 шт"), converter.ConvertFrom("5"));
            Assert.Equal(Qty.Parse("5 кг"), converter.ConvertTo(null, Invariant, "5 кг", typeof(IQty)));
            Assert.Throws<NotSupportedException>(() => converter.ConvertFrom(5));
        }
    }
}
