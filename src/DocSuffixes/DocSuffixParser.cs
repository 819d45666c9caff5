/*
 * Turns a documentation suffix string into a DocSuffix. GetDocInfo tries a list of regular
 * expressions in order and splits the first match into name, number, slash mark, legend mark and
 * trailing mark. The name, with some marks put back, is then looked up in the type map, dropping
 * leading characters until a key is found and keeping the dropped ones as the suffix scheme.
 * TryParse reports failure by returning false, and Parse turns that into an exception.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Dorlevio.Utils.DocSuffixes
{
    /// <summary>
    /// Класс парсера суффиксов документации.
    /// </summary>
    public class DocSuffixParser : IDocSuffixParser
    {   
        /// <summary>
        /// Keyed by each type's ToString() text; lookups use the default comparer, so they are
        /// exact and case-sensitive.
        /// </summary>
        private Dictionary<string, DocumentationType> _documentationTypesMap;

        public DocSuffixParser(IEnumerable<DocumentationType> documentationTypesMap)
        {
            _documentationTypesMap = new Dictionary<string, DocumentationType>();

            foreach (DocumentationType type in documentationTypesMap)
            {
                // Dictionary.Add throws ArgumentException when two types give the same text, so
                // the types passed in must give distinct keys.
                _documentationTypesMap.Add(type.ToString(), type);
            }
        }

        /// <summary>
        /// Парсит суффикс документации.
        /// </summary>
        /// <param name="str">Документация.</param>
        /// <param name="suffix">Результат парсинга.</param>
        /// <returns>true - если разбор прошел успешно, иначе - false.</returns>
        public bool TryParse(string str, out DocSuffix suffix)
        {
            DocInfo docInfo;

            bool found = GetDocInfo(str, out docInfo);

            suffix = null;

            if (!found)
            {
                return false;
            }

            // Created before the type lookup, so a false return from that lookup leaves suffix set
            // to this unfilled object rather than null.
            suffix = new DocSuffix();

            DocumentationType dt;
            string ss;

            // The lookup key is the name with the export and legend marks put back, so a type
            // whose key includes them can be found; the number and the "/В" and "/ВД" marks take
            // no part.
            if (!GetDocumentationTypeAndSuffixScheme(docInfo.docNameRestore(), out dt, out ss))
            {
                return false;
            }

            suffix.DocumentationType = dt;
            suffix.SuffixScheme = ss;
            suffix.PostSuffix = docInfo.PostSuffix;
            suffix.IsLegend = docInfo.IsLegend;
            suffix.PostPostSuffix = docInfo.PostPostSuffix;
            suffix.DocumentationNumber = docInfo.DocNumber;

            return true;
        }

        /// <summary>
        /// Парсит суффикс документации.
        /// </summary>
        /// <param name="documentationSuffix">Документация.</param>
        public DocSuffix Parse(string documentationSuffix)
        {
            DocSuffix ds;
            if (!TryParse(documentationSuffix, out ds))
            {
                // Reached whenever TryParse returns false, either because no rule matched or
                // because no type key was found.
                throw new InvalidOperationException(string.Format(@"Не удалось определить тип документации {0}", documentationSuffix));
            }

            return ds;
        }

        /// <summary>
        /// Tries docName, then docName without its first character, and so on, until a key matches
        /// or the text is used up. The dropped prefix becomes the suffix scheme in upper case.
        /// Example: with a key "ТУ" and docName "хТУ", the first try fails and the second matches
        /// after one drop, so suffixScheme is "Х". An exact match leaves suffixScheme null, and an
        /// empty name returns false.
        /// </summary>
        private bool GetDocumentationTypeAndSuffixScheme(string docName, out DocumentationType docType, out string suffixScheme)
        {
            docType = null;
            suffixScheme = null;

            int iterCount = 0;
            string currDocName = docName;
            while (!string.IsNullOrEmpty(currDocName))
            {
                if (_documentationTypesMap.ContainsKey(currDocName))
                {
                    docType = _documentationTypesMap[currDocName];
                    if (iterCount > 0)
                    {
                        suffixScheme = docName.Substring(0, iterCount).ToUpper();
                    }

                    return true;
                }

                currDocName = currDocName.Substring(1);

                iterCount++;
            }

            return false;
        }

        /// <summary>
        /// Intermediate result of matching one regular expression, before the type lookup.
        /// </summary>
        private class DocInfo
        {
            public DocInfo(string docName, string docNumber, PostSuffix postSuffix, bool isLegend, PostPostSuffix postPostSuffix)
            {
                DocName = docName;
                DocNumber = docNumber;
                PostSuffix = postSuffix;
                IsLegend = isLegend;
                PostPostSuffix = postPostSuffix;
            }

            /// <summary>
            /// Builds the lookup key: the name, then "/Э" when exported, "-Л" for a legend, then
            /// "-ЛУ" or "-УЛ".
            /// </summary>
            public string docNameRestore()
            {
                string docPart = DocName;

                if (PostSuffix == DocSuffixes.PostSuffix.Export) docPart += "/Э";

                if (IsLegend) docPart += "-Л";

                if (PostPostSuffix == DocSuffixes.PostPostSuffix.ЛУ)
                    docPart += "-ЛУ";
                else if (PostPostSuffix == DocSuffixes.PostPostSuffix.УЛ)
                    docPart += "-УЛ";

                return docPart;
            }

            public string DocName { get; private set; }

            public string DocNumber { get; private set; }

            public PostSuffix PostSuffix { get; private set; }

            public PostPostSuffix PostPostSuffix { get; private set; }

            public bool IsLegend { get; private set; }
        }

        /// <summary>
        /// Tried from first to last: a name with an optional integer number; a number with a
        /// decimal point such as "5.1"; a number made of ".ТЭ" and digits; and a last rule with no
        /// letter class that matches almost any single-line text. Matching is case-sensitive, so
        /// the first three rules need the marks in upper case.
        /// </summary>
        private static readonly Regex[] _regexRules = new[]
        {
            new Regex("^\\s*([а-яА-Я]+)(\\d*)(\\/Э|\\/ВД?)?(\\-Л)?(\\-ЛУ|\\-УЛ)?$"),

            new Regex(@"^\s*([а-яА-Я]+)(\d*\.\d+)(\/Э|\/ВД?)?(\-Л)?(\-ЛУ|\-УЛ)?$"),

            new Regex(@"^\s*([а-яА-Я]+)(\.ТЭ\d+)(\/Э|\/ВД?)?(\-Л)?(\-ЛУ|\-УЛ)?$"),

            new Regex(@"^\s*(.*?)(.*?)(.*?)(\-Л)?(\-ЛУ|\-УЛ)?$")
        };

        private bool GetDocInfo(string documentationSuffix, out DocInfo docInfo)
        {
            docInfo = null;

            foreach (Regex item in _regexRules)
            {
                Match match = item.Match(documentationSuffix);

                if (match.Success)
                {
                    string docName = match.Groups[1].Value;
                    // An absent number becomes null instead of an empty string, and DocSuffix
                    // skips it when writing.
                    string docNumber = (!string.IsNullOrEmpty(match.Groups[2].Value)) ? match.Groups[2].Value : null;
                    // Lowered so the comparisons below can use "/э", "/в" and "/вд"; any other
                    // text, including an empty one, leaves PostSuffix as None.
                    string post1Suffix = (match.Groups[3].Value ?? "").ToLower();

                    PostSuffix ps = PostSuffix.None;
                    if (post1Suffix == "/э") ps = PostSuffix.Export;
                    else if (post1Suffix == "/в") ps = PostSuffix.OldList;
                    else if (post1Suffix == "/вд") ps = PostSuffix.List;

                    bool isLegend = !string.IsNullOrEmpty(match.Groups[4].Value);
                    // Raised to upper case before comparing; text other than "-ЛУ" or "-УЛ" leaves
                    // None.
                    string post2Suffix = (match.Groups[5].Value ?? "").ToUpper();

                    PostPostSuffix pps = PostPostSuffix.None;

                    if (post2Suffix == "-ЛУ") pps = PostPostSuffix.ЛУ;

                    if (post2Suffix == "-УЛ") pps = PostPostSuffix.УЛ;

                    docInfo = new DocInfo(docName, docNumber, ps, isLegend, pps);
                    // Stops at the first matching rule, so the looser rules after it cannot
                    // replace its result.
                    break;
                }
            }

            if (docInfo != null)
            {
                return true;
            }

            return false;
        }
    }
}
