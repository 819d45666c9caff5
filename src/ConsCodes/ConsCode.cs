/*
 * Holds the shared singletons for construction codes: the parser, the converter and the production
 * checker. Parse, TryParse and Normalize wrap that parser. Parse and TryParse differ only in how a
 * parse error is reported: a false return or a FormatException.
 */
using Dorlevio.Utils.ConsCodes.Impl;
using Dorlevio.Utils.DocSuffixes;

namespace Dorlevio.Utils.ConsCodes
{
    public static class ConsCode
    {
        public static bool IsNullOrEmpty(IConsCode consCode)
        {
            if (consCode == null) return true;
            // This is a reference comparison, so only the shared Empty instance counts, not
            // another code that merely parses as empty.
            if (consCode == Empty) return true;
            return false;
        }
        public static bool TryParse(string consCodeInputString, out IConsCode consCode)
        {
            string ErrorMessage;
            // Success is judged by the error message alone, and consCode is whatever the parser
            // produced, even on failure.
            Parser.TryParseInternal(consCodeInputString, out consCode, out ErrorMessage);
            return string.IsNullOrEmpty(ErrorMessage);
        }
        public static string Normalize(string consCodeInputString)
        {
            return Parser.NormalizeInternal(consCodeInputString);
        }
        public static IConsCode Parse(string consCodeInputString)
        {
            IConsCode result;
            string ErrorMessage;
            Parser.TryParseInternal(consCodeInputString, out result, out ErrorMessage);
            if (!string.IsNullOrEmpty(ErrorMessage)) throw new System.FormatException(ErrorMessage);
            return result;
        }
        /// <summary>
        /// Static fields initialise in textual order, so EmptyParser must stay before Empty and
        /// DocSuffixParser before Parser, or each would receive null.
        /// </summary>
        private static readonly IConsCodeParserRule EmptyParser = new ConsCodeParserRule(null, ConsCodeType.Empty, "^$", "", "", "", "", "");
        public static readonly IConsCode Empty = new ConsCodeImpl(EmptyParser, ConsCodeType.Empty, "", 0, 0, 0, new string[0], 0, false, null, null, null, null, null, null, null, null, null);
        public static readonly IDocSuffixParser DocSuffixParser = new DocSuffixParser(DocTypesInitializer.CreateDocumentationTypes());
        public static readonly ConsCodeParser Parser = new ConsCodeParser(DocSuffixParser);
        public static readonly IConsCodeConverter Converter = new ConsCodeConverter();

        public static readonly IProductionChecker ProductionChecker = new InConfigProductionChecker();

    }
}
