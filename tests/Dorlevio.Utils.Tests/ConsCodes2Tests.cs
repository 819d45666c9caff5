/*
 * Exercises the Dorlevio.Utils.ConsCodes2 variant, whose parsed code exposes its fields through a
 * string indexer and an Ints view keyed by names such as type, prod, gr0 and gr1. The tests cover
 * parsing, normalising, ordering, classification by level, relations between two designations,
 * document names by suffix, and building a production code. One step parses from several threads
 * at once.
 */
using System.Linq;
using Dorlevio.Utils.ConsCodes2;
using Xunit;

namespace Dorlevio.Utils.Tests
{
    public class ConsCodes2Tests
    {
        [Fact]
        public void ParsesAndNormalisesDesignation()
        {
            // Group fields are numbered from the right: in АБВГ.01.02.003, gr1 is 01 and gr0 is
            // 02, which the Ints view returns as 2.
            var code = ConsCode.Parse("АБВГ.01.02.003-01/2СБ");
            Assert.Equal("type_complex_with_complex_groups", code["type"]);
            Assert.Equal("АБВГ", code.GetProd());
            Assert.Equal("01", code["gr1"]);
            Assert.Equal(2, code.Ints["gr0"]);
            Assert.Equal(3, code.GetNumberOrZero());
            Assert.Equal(2, code.GetPartOrZero());
            Assert.Equal("СБ", code.GetSuffix());
            Assert.Equal("АБВГ.01.02.003-01/2СБ", code.ToString());
            // GetGroup joins both group fields as 01.02, and ToStringWithoutProduction drops only
            // АБВГ and the dot after it.
            Assert.Equal("01.02", code.GetGroup());
            Assert.Equal("01.02.003-01/2СБ", code.ToStringWithoutProduction());
            // Ordering compares number values, so 003 sorts before 004 within the same group.
            Assert.True(code.CompareTo(ConsCode.Parse("АБВГ.01.02.004")) < 0);
            // Normalize removes the spaces around the dot.
            Assert.Equal("АБВГ.01.02.003-01СБ", ConsCode.Normalize("АБВГ . 01.02.003-01СБ"));
            // GetModification returns the text 01, while GetModificationAsInt returns 1, or null
            // when no modification is present.
            Assert.Equal("01", ConsCode.GetModification("АБВГ.01.02.003-01"));
            Assert.Equal(1, ConsCode.GetModificationAsInt("АБВГ.01.02.003-01"));
            Assert.Null(ConsCode.GetModificationAsInt("АБВГ.01.02.003"));
            // ЕФ-12 satisfies IsOstnastka and 42СТ-12 satisfies IsStand.
            Assert.True(ConsCode.Parse("ЕФ-12").IsOstnastka());
            Assert.True(ConsCode.Parse("42СТ-12").IsStand());
            // A code can be built by setting fields directly. For type_osnastka, ToString writes
            // prod, a hyphen, serial_number, a dot and gr0.
            Assert.Equal("12СТ-5.3", new ConsCodeImpl { ["type"] = "type_osnastka", ["prod"] = "12СТ", ["serial_number"] = "5", ["gr0"] = "3" }.ToString());
            // Four parallel workers each parse 5000 codes, with numbers 000 to 999 and
            // modifications 0 to 4. Any shared parser state must therefore tolerate concurrent
            // use, and the step passes only if no call throws.
            System.Threading.Tasks.Parallel.For(0, 4, t => { for (var i = 0; i < 5000; i++) ConsCode.Parse("ВГДЕ.01.02." + (i % 1000).ToString("000") + "-" + i / 1000); });

            IConsCode empty;
            // Unlike the first variant, Parse here does not throw on a Latin production:
            // ABCD.01.02.003 yields a code that IsNullOrEmpty accepts. TryParse of an empty string
            // returns false with an empty result.
            Assert.False(ConsCode.TryParse("", out empty));
            Assert.True(ConsCode.IsNullOrEmpty(empty));
            Assert.True(ConsCode.IsNullOrEmpty(ConsCode.Parse("ABCD.01.02.003")));
        }

        [Fact]
        public void ClassifiesComplexGroupGroupAndAssembly()
        {
            // Levels are told apart by zeroed fields. All zeros is a production, only the first
            // group set is a complex group, both groups with number 000 is a group, and a non-zero
            // number is assembling.
            Assert.True(ConsCode.Parse("АБВГ.00.00.000").IsProduction());
            Assert.True(ConsCode.Parse("АБВГ.01.00.000").IsComplexGroup());
            Assert.False(ConsCode.Parse("АБВГ.00.00.000").IsComplexGroup());
            Assert.True(ConsCode.Parse("АБВГ.01.02.000").IsGroup());
            Assert.False(ConsCode.Parse("АБВГ.01.00.000").IsGroup());
            Assert.True(ConsCode.Parse("АБВГ.01.02.010").IsAssembling());
            Assert.False(ConsCode.Parse("АБВГ.01.02.000").IsAssembling());
        }

        [Fact]
        public void NormalisesZeroAtEndAndEveryDocCode()
        {
            // Normalize keeps a trailing -0 modification and the ЗК suffix as written.
            Assert.Equal("АБВГ.12.003-0", ConsCode.Normalize("АБВГ.12.003-0"));
            Assert.Equal("АБВГ.01.02.003ЗК", ConsCode.Normalize("АБВГ.01.02.003ЗК"));
        }

        [Fact]
        public void RelatesDesignationsAndNamesDocuments()
        {
            // These helpers also accept a single-group code such as АБВГ.12.000.
            Assert.True(ConsCodeHelper.IsGroup("АБВГ.12.000"));
            Assert.False(ConsCodeHelper.IsGroup("АБВГ.12.003"));
            Assert.True(ConsCodeHelper.AreModifications("АБВГ.01.02.003-01", "АБВГ.01.02.003"));
            Assert.False(ConsCodeHelper.AreModifications("АБВГ.01.02.003", "АБВГ.01.02.004"));
            Assert.True(ConsCodeHelper.IsSpecification("АБВГ.01.02.010"));
            Assert.True(ConsCodeHelper.IsInGroup("АБВГ.01.00.000", "АБВГ.01.02.003"));
            Assert.False(ConsCodeHelper.IsInGroup("АБВГ.01.00.000", "АБВГ.02.02.003"));
            Assert.True(ConsCodeHelper.IsOwn("АБВГ.01.00.000", "АБВГ.01.02.003"));
            Assert.True(ConsCodeHelper.IsSameGroup("АБВГ.01.02.003", "АБВГ.01.02.004"));
            Assert.False(ConsCodeHelper.IsSameGroup("АБВГ.01.02.003", "АБВГ.01.03.003"));
            Assert.True(ConsCodeHelper.IsInProduction("АБВГ", "АБВГ.01.02.003"));
            // ToStringWithNewModification replaces -01 with -03, and null removes the modification
            // entirely.
            Assert.Equal("АБВГ.01.02.003-03", ConsCodeHelper.ToStringWithNewModification(ConsCode.Parse("АБВГ.01.02.003-01"), 3).ToString());
            Assert.Equal("АБВГ.01.02.003", ConsCodeHelper.ToStringWithNewModification(ConsCode.Parse("АБВГ.01.02.003-01"), null).ToString());
            // Building a production zeroes the groups and the number, and drops the modification,
            // part and suffix.
            Assert.Equal("АБВГ.00.00.000", ConsCodeHelper.CreateProductionForConsCode(ConsCode.Parse("АБВГ.01.02.003-01/2СБ")).ToString());
            // Lowercase сб resolves to position 3 and an unknown code to 0. A document name is
            // returned only when the designation carries a known suffix; otherwise the result is
            // null.
            Assert.Equal(3, ConsCodeHelper.GetDocPositionByCode("сб"));
            Assert.Equal(0, ConsCodeHelper.GetDocPositionByCode("ЖЖ"));
            Assert.Equal("Сборочный чертеж", ConsCodeHelper.GetDocNameByConsCode("АБВГ.01.02.003СБ"));
            Assert.Null(ConsCodeHelper.GetDocNameByConsCode("АБВГ.01.02.003"));
        }

        [Fact]
        public void OwnsByProductionComplexGroupGroupAndAssembly()
        {
            // IsOwn2 follows the hierarchy. A production owns all codes under it, a complex group
            // only codes in its first group, and a group only codes in its second group; 830 owns
            // 845 but not 945.
            Assert.True(ConsCodeHelper.IsOwn2("АБВГ.00.00.000", "АБВГ.01.03.004"));
            Assert.True(ConsCodeHelper.IsOwn2("АБВГ.01.00.000", "АБВГ.01.03.004"));
            Assert.False(ConsCodeHelper.IsOwn2("АБВГ.01.00.000", "АБВГ.02.03.004"));
            Assert.True(ConsCodeHelper.IsOwn2("8036.20.000", "8036.20.823"));
            Assert.False(ConsCodeHelper.IsOwn2("8036.20.000", "8036.21.823"));
            Assert.True(ConsCodeHelper.IsOwn2("8036.20.810", "8036.20.823"));
            Assert.True(ConsCodeHelper.IsOwn2("8036.20.830", "8036.20.845"));
            Assert.False(ConsCodeHelper.IsOwn2("8036.20.830", "8036.20.945"));
        }

        [Fact]
        public void DocumentIsNoSpecificationAndNamesItsCode()
        {
            // The specification check fails once a suffix is attached, and ЗС maps to its full
            // document name.
            Assert.False(ConsCodeHelper.IsSpecification("АБВГ.01.02.010СБ"));
            Assert.Equal("Нормы расхода запасных частей для среднего ремонта", ConsCodeHelper.GetDocNameByConsCode("АБВГ.01.02.003ЗС"));
        }

        [Fact]
        public void ProductionDropsEveryDocumentPart()
        {
            // Building a production drops a composite suffix such as СБ.3D and a digit-bearing one
            // such as Э3, and keeps the original group count. It drops a -0 modification by
            // default, while passing false keeps it.
            Assert.Equal("АБВГ.00.00.000", ConsCodeHelper.CreateProductionForConsCode(ConsCode.Parse("АБВГ.01.02.003СБ.3D")).ToString());
            Assert.Equal("8036.00.000", ConsCodeHelper.CreateProductionForConsCode(ConsCode.Parse("8036.20.823Э3")).ToString());
            Assert.Equal("АБВГ.00.000", ConsCodeHelper.CreateProductionForConsCode(ConsCode.Parse("АБВГ.12.003-0")).ToString());
            Assert.Equal("АБВГ.00.000-0", ConsCodeHelper.CreateProductionForConsCode(ConsCode.Parse("АБВГ.12.003-0"), false).ToString());
        }

        [Fact]
        public void SortsDesignations()
        {
            // The suffixed code sorts first and ЕФ-12 last. ААА sorts before АБВГ by production,
            // then groups and numbers ascend.
            var sorted = new[] { "ЕФ-12", "АБВГ.01.02.003", "АБВГ.01.02.003СБ", "АБВГ.01.01.003", "АБВГ.01.02.001", "ААА.01.02.003" }
                .OrderBy(x => x, ConsCodeComparer.StringComparer).ToArray();
            Assert.Equal(new[] { "АБВГ.01.02.003СБ", "ААА.01.02.003", "АБВГ.01.01.003", "АБВГ.01.02.001", "АБВГ.01.02.003", "ЕФ-12" }, sorted);
        }
    }
}
