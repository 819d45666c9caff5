/*
 * Exercises the Dorlevio.Utils.ConsCodes designation library with xUnit facts. The facts cover
 * parsing into fields and a type, normalising text, rejecting bad input, equality with hashing,
 * sort order, relations between two designations, deriving group and production codes, production
 * name checks, document suffix parsing and technical code building. Each test is independent and
 * goes through static entry points such as ConsCode.Parse, ConsCode.Normalize and the helper
 * classes, so the expected strings pin down the current output formats.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorlevio.Utils.ConsCodes;
using Dorlevio.Utils.DocSuffixes;
using Dorlevio.Utils.TechCodes;
using Xunit;

namespace Dorlevio.Utils.Tests
{
    public class ConsCodeTests
    {
        [Fact]
        public void ParsesValidatesAndNormalisesDesignation()
        {
            // The full form fills every field: production 8036, group 20, number 823, modification
            // 01 read as 1, part number 2 after the slash, and the suffix СБ.
            var code = ConsCode.Parse("8036.20.823-01/2СБ");
            Assert.Equal(ConsCodeType.ComplexWithSimpleGroups, code.ConsCodeType);
            Assert.Equal("8036", code.Production);
            Assert.Equal(20, code.Group);
            Assert.Equal(823, code.Number);
            Assert.Equal(1, code.Modification);
            Assert.Equal(2, code.PartNumber);
            Assert.Equal("СБ", code.DocSuffix.ToString());
            // With both flags false the output leaves out the production and the modification but
            // keeps the part number and suffix.
            Assert.Equal("20.823/2СБ", code.ToString(false, false));
            // Normalize trims the text and drops the inner space, returning canonical text rather
            // than a parsed object.
            Assert.Equal("8036.20.823-01/2СБ", ConsCode.Normalize(" 8036. 20.823-01/2СБ "));
            // Type detection depends on layout: 42СТ-3-36 has no dotted groups and gets a type of
            // its own.
            Assert.Equal(ConsCodeType.Stend, ConsCode.Parse("42СТ-3-36").ConsCodeType);

            IConsCode bad;
            // Invalid text is handled three ways: TryParse returns false, Normalize returns null
            // and Parse throws FormatException. An empty string, by contrast, parses to a value
            // that IsNullOrEmpty accepts.
            Assert.False(ConsCode.TryParse("xyz", out bad));
            Assert.Null(ConsCode.Normalize("xyz"));
            Assert.Throws<FormatException>(() => ConsCode.Parse("xyz"));
            Assert.True(ConsCode.IsNullOrEmpty(ConsCode.Parse("")));
        }

        [Fact]
        public void RejectsLatinProductionAndUnknownDocSuffix()
        {
            IConsCode code;
            // A Latin production name is rejected, and the FormatException message quotes that
            // name. An unknown document suffix is reported the same way, with the suffix quoted.
            Assert.False(ConsCode.TryParse("ABCD.20.823", out code));
            Assert.Equal("Латинское наименование изделия 'ABCD' недопустимо",
                Assert.Throws<FormatException>(() => ConsCode.Parse("ABCD.20.823")).Message);
            Assert.Contains("'ЖЖЖ'", Assert.Throws<FormatException>(() => ConsCode.Parse("8036.20.823ЖЖЖ")).Message);
        }

        [Theory]
        [InlineData("ИШВК.12345-01 02 03-04")]
        [InlineData("1234-0817")]
        public void NormalFormParsesBackToTheSameCode(string normal)
        {
            // The inputs are already in normal form, so Normalize must return them unchanged, and
            // reparsing ToString must keep the same type.
            var code = ConsCode.Parse(normal);
            Assert.Equal(normal, ConsCode.Normalize(normal));
            Assert.Equal(code.ConsCodeType, ConsCode.Parse(code.ToString()).ConsCodeType);
        }

        [Fact]
        public void NormalisesEspdPartNumberAndComplexGroup()
        {
            // The trailing -04 after the space-separated parts is read as the ESPD document part
            // number. A dotted tail in ДЯИМ.1234.567 is normalised to a hyphen.
            Assert.Equal((short)4, ConsCode.Parse("ИШВК.12345-01 02 03-04").ESPD_DocumentPartNumber);
            Assert.Equal("ДЯИМ.1234-567", ConsCode.Normalize("ДЯИМ.1234.567"));
        }

        [Fact]
        public void EqualCodesHashAlike()
        {
            // The two codes differ only by document suffix and compare equal. Their hash codes
            // must then match as well, or HashSet lookup and Distinct would keep both.
            var codes = new[] { ConsCode.Parse("8036.20.823"), ConsCode.Parse("8036.20.823СБ") };
            Assert.Equal(codes[0], codes[1]);
            Assert.Contains(codes[1], new HashSet<IConsCode> { codes[0] });
            Assert.Single(codes.Distinct());
        }

        [Fact]
        public void OverlongNumberIsRejectedWithoutException()
        {
            IConsCode code;
            // A number too long for its field makes TryParse return false instead of throwing, and
            // AreModifications answers false rather than propagating an error.
            Assert.False(ConsCode.TryParse("АБВГ.1234-40000", out code));
            Assert.False(ConsCodeHelper.AreModifications("АБВГ.1234-40000", "АБВГ.1234-4000"));
        }

        [Fact]
        public void SortsDesignations()
        {
            // The expected order puts the suffixed code first, then production 7000 before 8036,
            // group 10 before 20, number 810 before 823, and ЕП-12345 last.
            var sorted = new[] { "ЕП-12345", "8036.20.823", "8036.10.823", "8036.20.823СБ", "8036.20.810", "7000.20.823" }
                .OrderBy(x => x, ConsCodeComparer.StringComparer).ToArray();
            Assert.Equal(new[] { "8036.20.823СБ", "7000.20.823", "8036.10.823", "8036.20.810", "8036.20.823", "ЕП-12345" }, sorted);
            // A null argument sorts after a parsed code.
            Assert.True(ConsCodeComparer.Comparer.Compare(ConsCode.Parse("8036.20.823"), null) < 0);
        }

        [Fact]
        public void RelatesTwoDesignations()
        {
            // The helpers take strings. A -01 modification reads as 1, a number of 000 marks a
            // group, and AreModifications matches codes that differ only in modification.
            Assert.Equal(1, ConsCodeHelper.GetModification("8036.20.823-01"));
            Assert.True(ConsCodeHelper.IsGroup("8036.20.000"));
            Assert.False(ConsCodeHelper.IsGroup("8036.20.823"));
            Assert.True(ConsCodeHelper.AreModifications("8036.20.823-01", "8036.20.823"));
            Assert.False(ConsCodeHelper.AreModifications("8036.20.823", "8036.20.824"));
            // 820 counts as a specification only without a document suffix; the same code with СБ
            // does not.
            Assert.True(ConsCodeHelper.IsSpecification("8036.20.820"));
            Assert.False(ConsCodeHelper.IsSpecification("8036.20.820СБ"));
            Assert.True(ConsCodeHelper.IsInGroup("АБВГ.01.00.000", "АБВГ.01.02.003"));
            Assert.False(ConsCodeHelper.IsInGroup("АБВГ.01.00.000", "АБВГ.02.02.003"));
            // The cases show 810 owning 823 in the same group, a group code owning its members,
            // and 830 owning 845 but not 945. Two empty strings are never owned.
            Assert.True(ConsCodeHelper.IsOwn("8036.20.810", "8036.20.823"));
            Assert.False(ConsCodeHelper.IsOwn("", ""));
            Assert.True(ConsCodeHelper.IsOwn2("8036.20.000", "8036.20.823"));
            Assert.True(ConsCodeHelper.IsOwn2("8036.20.810", "8036.20.823"));
            Assert.False(ConsCodeHelper.IsOwn2("8036.20.810", "8036.21.823"));
            Assert.True(ConsCodeHelper.IsOwn2("8036.20.830", "8036.20.845"));
            Assert.False(ConsCodeHelper.IsOwn2("8036.20.830", "8036.20.945"));
            Assert.True(ConsCodeHelper.IsSameGroup("8036.20.823", "8036.20.810"));
            Assert.True(ConsCodeHelper.IsInProduction("8036", "8036.20.823"));
            Assert.False(ConsCodeHelper.IsInProduction("8037", "8036.20.823"));
            // The new modification is written with two digits, so 5 becomes -05.
            Assert.Equal("8036.20.823-05", ConsCodeHelper.ToStringWithNewModification(ConsCode.Parse("8036.20.823"), 5).ToString());
        }

        [Fact]
        public void ClassifiesAndDerivesGroupComplexGroupAndProduction()
        {
            // Deriving parents zeroes the lower levels: АБВГ.01.02.003 gives the group 01.02.000,
            // the complex group 01.00.000 and the production 00.00.000. Each derived code
            // satisfies its own predicate.
            var code = ConsCode.Parse("АБВГ.01.02.003");
            Assert.True(code.IsAssembling());
            Assert.False(code.IsGroup());
            Assert.Equal("АБВГ.01.02.000", code.GetGroup().ToString());
            Assert.True(code.GetGroup().IsGroup());
            Assert.Equal("АБВГ.01.00.000", code.GetComplexGroup().ToString());
            Assert.True(code.GetComplexGroup().IsComplexGroup());
            Assert.Equal("АБВГ.00.00.000", code.GetProduction().ToString());
            Assert.True(code.GetProduction().IsProduction());
            // A code carrying a modification is not counted as assembling.
            Assert.False(ConsCode.Parse("АБВГ.01.02.003-01").IsAssembling());
            Assert.True(ConsCode.Empty.IsEmpty());
        }

        [Fact]
        public void ChecksProductNameAgainstConfiguredList()
        {
            // Production names are checked against a configured list. Surrounding spaces do not
            // block a match, and a numeric name that is not in the list is rejected.
            Assert.True(ConsCode.ProductionChecker.IsValidProduction("3М-14С"));
            Assert.True(ConsCode.ProductionChecker.IsValidProduction(" 9м729б-1 "));
            Assert.False(ConsCode.ProductionChecker.IsValidProduction("8036"));
        }

        [Fact]
        public void ParsesAndPrintsDocSuffix()
        {
            // The parser is built from the documentation type table. АБТУ12/Э-Л splits into scheme
            // АБ, type ТУ, number 12, Э as PostSuffix.Export and Л as the legend flag, and
            // printing reassembles the same text.
            var parser = new DocSuffixParser(DocTypesInitializer.CreateDocumentationTypes());
            var suffix = parser.Parse("АБТУ12/Э-Л");
            Assert.Equal("АБ", suffix.SuffixScheme);
            Assert.Equal("ТУ", suffix.DocumentationType.Suffix);
            Assert.Equal("12", suffix.DocumentationNumber);
            Assert.Equal(PostSuffix.Export, suffix.PostSuffix);
            Assert.True(suffix.IsLegend);
            Assert.Equal("АБТУ12/Э-Л", suffix.ToString());
            Assert.Equal("ТУ12/Э-Л", suffix.ToStringWithoutSuffixScheme());

            DocSuffix none;
            // Unlike ConsCode.Parse, a failed DocSuffixParser.Parse throws
            // InvalidOperationException.
            Assert.False(parser.TryParse("123", out none));
            Assert.Throws<InvalidOperationException>(() => parser.Parse("123"));
        }

        [Fact]
        public void BuildsTechCodes()
        {
            var code = ConsCode.Parse("8036.20.823-01");
            string error;
            // The created tech code joins prefix 1234, group 0020 padded to four digits, number
            // 823 and modification 01 with dots. Normalising splits the padded group into 00.20,
            // and a too-short input returns null with a non-empty error.
            Assert.Equal("1234.0020.823.01", TechCodeHelper.CreateTechCode(code, "1234"));
            Assert.Equal("1234.00.20.823.01", TechCodeHelper.NormalizeTechCode(code, "1234.0020.823.01", out error));
            Assert.Equal("", error);
            Assert.Null(TechCodeHelper.NormalizeTechCode(code, "12", out error));
            Assert.NotEmpty(error);
            // From the undotted digits, the production prefix is the leading 1234. TechCodeParser
            // formats the same digits against the designation, and for АБВГ.01.02.003 the absent
            // modification becomes 00.
            Assert.Equal("1234", TechCodeHelper.GetProductionTechCodePrefix(code, "1234002082301"));
            Assert.Equal("1234.00.20.823.01", new TechCodeParser("1234002082301", code).TechCode);
            Assert.Equal("1234.01.02.003.00", new TechCodeParser("1234010200300", ConsCode.Parse("АБВГ.01.02.003")).TechCode);
            // IsValidTechCode returns true for good input, but it throws FormatException for
            // too-short text or a trailing letter rather than returning false. The parser also
            // throws when given 99 where the designation has 00.
            Assert.True(TechCodeHelper.IsValidTechCode("1234002082301", out error));
            Assert.Equal("", error);
            Assert.Throws<FormatException>(() => TechCodeHelper.IsValidTechCode("12", out error));
            Assert.Throws<FormatException>(() => TechCodeHelper.IsValidTechCode("1234002082301А", out error));
            Assert.Throws<FormatException>(() => new TechCodeParser("1234992082301", code));
        }
    }
}
