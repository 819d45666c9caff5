/*
 * Turns a code string into an IConsCode by matching it against one anchored regular expression.
 * Each named group that captured non-blank text is copied into the code's string map, and also
 * into its Ints map when the text parses as an int. Parse memoises results per input string in a
 * static dictionary, so all parser instances share one cache and a repeated string skips the
 * regex. ParseInternal takes the type from whichever type group matched and rejects a prod
 * containing Latin letters. It returns ConsCode.Empty when nothing matches. Normalize chains
 * ConsCode.Parse with the parsed code's ToString.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Dorlevio.Utils.ConsCodes2
{
    internal class ConsCodeParser : IConsCodeParser
    {
        /// <summary>
        /// Returns null when ConsCode.Parse yields null. Otherwise the result is whatever the
        /// parsed code's ToString produces, not the input text.
        /// </summary>
        public string Normalize(string consCodeAsString)
        {
            var cons = ConsCode.Parse(consCodeAsString);

            if (cons == null)
            {
                return null;
            }

            return cons.ToString();
        }

        /// <summary>
        /// A null argument throws from the dictionary lookup, because ConcurrentDictionary rejects
        /// null keys. Failed parses are cached too: ParseInternal returns ConsCode.Empty for them,
        /// and that value is stored like any other.
        /// </summary>
        public IConsCode Parse(string consCodeAsString)
        {
            if (_consCodesCache.ContainsKey(consCodeAsString))
            {
                return _consCodesCache[consCodeAsString];
            }

            var consCode = ParseInternal(consCodeAsString);

            // The indexer overwrites rather than adds. If two threads parse the same new string,
            // both store a result and neither gets an exception.
            _consCodesCache[consCodeAsString] = consCode;

            return consCode;
            
        }

        /// <summary>
        /// Static, so one cache serves every instance. Keys are the raw input, so strings that
        /// differ only in spacing are cached as separate entries even when they format the same.
        /// </summary>
        private static readonly ConcurrentDictionary<string, IConsCode> _consCodesCache = new ConcurrentDictionary<string, IConsCode>();

        /// <summary>
        /// Tries each rule in list order and builds the code from the first regex that matches.
        /// With the single rule in _parsingRules, this is one match attempt.
        /// </summary>
        private IConsCode ParseInternal(string consCodeAsString)
        {
            foreach (var rule in _parsingRules)
            {
                var match = rule.CompiledRegex.Match(consCodeAsString);

                if (match.Success)
                {

                    // A fresh code is built per match and is filled in place. Parse only sees it
                    // once it is complete.
                    var consCode = new ConsCodeImpl();

                    // Type groups are tested in a fixed order, and the first successful one sets
                    // type. Each branch of the pattern's top-level alternation contains exactly
                    // one of these groups, so a successful match sets type once.
                    if (match.Groups["type_preliminary_notification"].Success)
                    {
                        consCode["type"] = "type_preliminary_notification";
                    }
                    else if (match.Groups["type_complex_with_complex_groups"].Success)
                    {
                        consCode["type"] = "type_complex_with_complex_groups";
                    }
                    else if (match.Groups["type_complex_with_simple_groups"].Success)
                    {
                        consCode["type"] = "type_complex_with_simple_groups";
                    }
                    else if (match.Groups["type_simple"].Success)
                    {
                        consCode["type"] = "type_simple";
                    }
                    else if (match.Groups["type_special"].Success)
                    {
                        consCode["type"] = "type_special";
                    }
                    else if (match.Groups["type_other_msni"].Success)
                    {
                        consCode["type"] = "type_other_msni";
                    }
                    else if (match.Groups["type_other_rti"].Success)
                    {
                        consCode["type"] = "type_other_rti";
                    }
                    else if (match.Groups["type_other_fbil"].Success)
                    {
                        consCode["type"] = "type_other_fbil";
                    }
                    else if (match.Groups["type_osnastka"].Success)
                    {
                        consCode["type"] = "type_osnastka";
                    }
                    else if (match.Groups["type_notification"].Success)
                    {
                        consCode["type"] = "type_notification";
                    }
                    else if (match.Groups["type_additional_notification"].Success)
                    {
                        consCode["type"] = "type_additional_notification";
                    }
                    else if (match.Groups["type_preliminary_additional_notification"].Success)
                    {
                        consCode["type"] = "type_preliminary_additional_notification";
                    }
                    else if (match.Groups["type_espd"].Success)
                    {
                        consCode["type"] = "type_espd";
                    }
                    else if (match.Groups["type_pki"].Success)
                    {
                        consCode["type"] = "type_pki";
                    }

                    var group = match.Groups["prod"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["prod"] = group.Value;
                    }

                    // A prod containing any Latin letter discards everything built so far and
                    // returns ConsCode.Empty. The loop does not go on to later rules.
                    if (!ValidateProd(group.Value))
                    {
                        return ConsCode.Empty;
                    }

                    // index holds the whole matched index text, including groups, number, mod and
                    // part, for the prod-plus-index branch. It is stored as text only.
                    group = match.Groups["index"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["index"] = group.Value;
                    }

                    // Group parts keep their original text, leading zeros included, while Ints
                    // gets the numeric value: gr0 written as 05 is stored as "05" and 5. If
                    // TryParse fails, only the text is kept, and helpers that read Ints find no
                    // entry.
                    group = match.Groups["gr0"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["gr0"] = group.Value;

                        int parsedInt;
                        if (int.TryParse(group.Value, out parsedInt))
                        {
                            consCode.Ints["gr0"] = parsedInt;
                        }
                    }

                    // The parser fills gr1 and gr2 the same way as gr0. Which of them exist
                    // depends on the branch: gr2 comes only from type_other_fbil.
                    group = match.Groups["gr1"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["gr1"] = group.Value;

                        int parsedInt;
                        if (int.TryParse(group.Value, out parsedInt))
                        {
                            consCode.Ints["gr1"] = parsedInt;
                        }
                    }

                    group = match.Groups["gr2"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["gr2"] = group.Value;

                        int parsedInt;
                        if (int.TryParse(group.Value, out parsedInt))
                        {
                            consCode.Ints["gr2"] = parsedInt;
                        }
                    }

                    // zero_at_end captures a trailing -0 in the complex-with-simple-groups,
                    // special and osnastka branches. The formatting rules shown test only whether
                    // it is present.
                    group = match.Groups["zero_at_end"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["zero_at_end"] = group.Value;
                    }

                    // The pattern reuses the name number in several alternatives, so the value
                    // comes from whichever branch matched. Its width depends on that branch: three
                    // digits for type_simple, and up to five before ПИ or ИИ.
                    group = match.Groups["number"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["number"] = group.Value;

                        int parsedInt;
                        if (int.TryParse(group.Value, out parsedInt))
                        {
                            consCode.Ints["number"] = parsedInt;
                        }
                    }

                    // Only the osnastka branch captures serial_number, which is up to five digits
                    // after the dash.
                    group = match.Groups["serial_number"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["serial_number"] = group.Value;

                        int parsedInt;
                        if (int.TryParse(group.Value, out parsedInt))
                        {
                            consCode.Ints["serial_number"] = parsedInt;
                        }
                    }

                    // The postfix pattern can match nothing or only spaces. The blank test keeps
                    // such captures out, so OsnastkaConsCodeToStringRule adds a postfix only when
                    // there is visible text.
                    group = match.Groups["serial_number_postfix"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["serial_number_postfix"] = group.Value;
                    }

                    // mod keeps a leading zero in its text: -05 is stored as "05" and 5.
                    // AppendMainSuffix writes the text back, so the zero survives formatting.
                    group = match.Groups["mod"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["mod"] = group.Value;

                        int parsedInt;
                        if (int.TryParse(group.Value, out parsedInt))
                        {
                            consCode.Ints["mod"] = parsedInt;
                        }
                    }

                    group = match.Groups["part"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["part"] = group.Value;

                        int parsedInt;
                        if (int.TryParse(group.Value, out parsedInt))
                        {
                            consCode.Ints["part"] = parsedInt;
                        }
                    }

                    // suffix is the whole trailing document block as one string. AppendMainSuffix
                    // rebuilds the tail from doc_name, doc_digits and the flag groups instead,
                    // while GetSuffix returns the stored string as is.
                    group = match.Groups["suffix"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["suffix"] = group.Value;
                    }

                    // doc_name is the letter code and doc_digits the digits after it: up to four,
                    // an optional dot and up to two more. For example, СБ1.2 gives СБ and 1.2.
                    group = match.Groups["doc_name"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["doc_name"] = group.Value;
                    }

                    group = match.Groups["doc_digits"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["doc_digits"] = group.Value;
                    }

                    // The flag groups export, telemetry, vedomost, old_vedomost, legendary, ul and
                    // lu are kept as text. The shown formatting reads them only through
                    // ContainsKey and writes fixed text for them.
                    group = match.Groups["export"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["export"] = group.Value;
                    }

                    // lng accepts only the listed two-letter codes after a slash, for example /EN.
                    group = match.Groups["lng"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["lng"] = group.Value;
                    }

                    group = match.Groups["telemetry"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["telemetry"] = group.Value;
                    }

                    group = match.Groups["vedomost"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["vedomost"] = group.Value;
                    }

                    group = match.Groups["old_vedomost"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["old_vedomost"] = group.Value;
                    }

                    // ed_code is 2D, 3D, ТЭ or ЭС followed by up to two digits. A dot before it is
                    // optional in the input.
                    group = match.Groups["ed_code"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["ed_code"] = group.Value;
                    }

                    group = match.Groups["legendary"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["legendary"] = group.Value;
                    }

                    group = match.Groups["ul"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["ul"] = group.Value;
                    }

                    group = match.Groups["lu"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["lu"] = group.Value;
                    }

                    // for is the single non-space word after для.
                    group = match.Groups["for"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["for"] = group.Value;
                    }

                    // izm and prod_number use \d+, so a long value can exceed int range, for
                    // example 99999999999. TryParse then fails and only the text entry exists.
                    group = match.Groups["izm"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["izm"] = group.Value;
                        int parsedInt;
                        if (int.TryParse(group.Value, out parsedInt))
                        {
                            consCode.Ints["izm"] = parsedInt;
                        }
                    }

                    group = match.Groups["prod_number"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["prod_number"] = group.Value;
                        int parsedInt;
                        if (int.TryParse(group.Value, out parsedInt))
                        {
                            consCode.Ints["prod_number"] = parsedInt;
                        }
                    }

                    // The range keeps its inner spacing, for example "3 - 7", and gets no Ints
                    // entry.
                    group = match.Groups["prod_number_range"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["prod_number_range"] = group.Value;
                    }

                    group = match.Groups["notification_number"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["notification_number"] = group.Value;
                        int parsedInt;
                        if (int.TryParse(group.Value, out parsedInt))
                        {
                            consCode.Ints["notification_number"] = parsedInt;
                        }
                    }

                    // The combined group includes any whitespace before the n/m pair, so " 3/5" is
                    // stored with its leading space. The number and the count are also stored
                    // separately below.
                    group = match.Groups["notification_group_number_with_count"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["notification_group_number_with_count"] = group.Value;
                    }

                    group = match.Groups["notification_group_number"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["notification_group_number"] = group.Value;
                        int parsedInt;
                        if (int.TryParse(group.Value, out parsedInt))
                        {
                            consCode.Ints["notification_group_number"] = parsedInt;
                        }
                    }

                    group = match.Groups["notification_group_count"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["notification_group_count"] = group.Value;
                        int parsedInt;
                        if (int.TryParse(group.Value, out parsedInt))
                        {
                            consCode.Ints["notification_group_count"] = parsedInt;
                        }
                    }

                    // The espd_ fields come only from the type_espd branch. They are a five-digit
                    // regnum, a two-digit edition after a dash, then up to two optional
                    // space-separated two-digit codes.
                    group = match.Groups["espd_regnum"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["espd_regnum"] = group.Value;

                        int parsedInt;
                        if (int.TryParse(group.Value, out parsedInt))
                        {
                            consCode.Ints["espd_regnum"] = parsedInt;
                        }
                    }

                    // notification holds the matched text from the number through the optional n/m
                    // pair.
                    group = match.Groups["notification"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["notification"] = group.Value;
                    }

                    group = match.Groups["espd_edition_number"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["espd_edition_number"] = group.Value;

                        int parsedInt;
                        if (int.TryParse(group.Value, out parsedInt))
                        {
                            consCode.Ints["espd_edition_number"] = parsedInt;
                        }
                    }

                    group = match.Groups["espd_document_code"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["espd_document_code"] = group.Value;

                        int parsedInt;
                        if (int.TryParse(group.Value, out parsedInt))
                        {
                            consCode.Ints["espd_document_code"] = parsedInt;
                        }
                    }

                    group = match.Groups["espd_document_code_number"];

                    if (group.Success && !string.IsNullOrWhiteSpace(group.Value))
                    {
                        consCode["espd_document_code_number"] = group.Value;

                        int parsedInt;
                        if (int.TryParse(group.Value, out parsedInt))
                        {
                            consCode.Ints["espd_document_code_number"] = parsedInt;
                        }
                    }

                    // Returns after the first matching rule, so later rules would not be tried
                    // even if they also matched.
                    return consCode;

                }

            }
            // No rule matched, so the caller gets ConsCode.Empty rather than null.
            return ConsCode.Empty;
           
        }

        /// <summary>
        /// Returns false when the value contains any ASCII Latin letter, for example AB12. Cyrillic
        /// or digit-only prods such as АБ or 1234 pass.
        /// </summary>
        private bool ValidateProd(string value)
        {
            var regex = new Regex("[a-zA-Z]");

            var match = regex.Match(value);

            return !match.Success;
                
        }


        /// <summary>
        /// Holds a single rule. The order of entries decides precedence, because ParseInternal
        /// stops at the first match.
        /// </summary>
        private ICollection<ConsCodeParsingRule> _parsingRules = new List<ConsCodeParsingRule>
        {
            new ConsCodeParsingRule
            {
                // Anchored at both ends, so the whole string must match. One atomic alternation
                // tries four branches in order: prod plus a number with ПИ, ИИ, ДИ or ДПИ; an
                // osnastka prefix, a dash and a serial number; a pki prod with ddd-dd(d); and prod
                // plus an index. prod is lazy and may contain dots, so АБ.В.12.345 gives prod АБ.В
                // and index 12.345. The index alternatives are also ordered, so 12.345 becomes
                // type_complex_with_simple_groups with gr0 12 and number 345. The shared tail
                // reads the document code, slash flags, ed_code, -Л/-УЛ/-ЛУ, изм., № and для.
                RegexString = @"^((?>(?<prod>[\w\d\.\-]+?)[\.\s]+(?<notification>(?>(?<type_preliminary_notification>(?<number>\d{1,5})\s*ПИ)|(?<type_notification>(?<number>\d{1,5})\s*ИИ)|(?<type_additional_notification>(?<number>\d{1,5})\s*ДИ(?<notification_number>\d{1,2})?)|(?<type_preliminary_additional_notification>(?<number>\d{1,5})\s*ДПИ(?<notification_number>\d{1,2})?))(?<notification_group_number_with_count>\s*(?<notification_group_number>\d{1,2})/(?<notification_group_count>\d{1,2}))?)|(?<type_osnastka>(?<prod>\d{2,3}СТ|\d{2,3}[ПВУР]|ЦП\d{2,3}|ЦО\d{2,3}|\d{2,3}М|ЕФ|О\-Э|\dТ\/ПК\-[А-Я]+|\d{4})\s*\-\s*(?<serial_number>\d{1,5})(?<serial_number_postfix>[^\.^\-^\d]*)?(?>\s*\.\s*(?<gr1>\d{1,4}))?(?>\s*\.\s*(?<gr0>\d{1,4}))?(?>(?![А-Яа-я])[\s*\S\-]\s*(?<number>\d{1,3}))?)(?>\-(?<zero_at_end>0)(?![\d]))?(?>\-(?<mod>\d{1,3}))?(?>\/(?<part>\d{1,2}))?|(?<type_pki>(?<prod>\dН\-\d{2}|\d{4})[\.\s]+(?<type_simple_group>(?<gr0>\d{3})\s*\-\s*(?<number>\d{2,3})))|(?<prod>[\w\d\.\-]+?)[\.\s]+(?<index>(?>(?<type_espd>(?<espd_regnum>\d{5})\-(?<espd_edition_number>\d{2})(\s+(?<espd_document_code>\d{2}))?(\s+(?<espd_document_code_number>\d{2}))?)|(?<type_other_msni>(?<gr1>\d{3})(?<gr0>\d{3})\s*\.\s*(?<number>\d{3}))|(?<type_other_fbil>(?<gr2>\d{2})\s*\.\s*(?<gr1>\d{2})\s*\.\s*(?<gr0>\d{4})\s*\.\s*(?<number>\d{3}))|(?<type_complex_with_simple_groups>(?<gr0>\d{2,3})\s*\.\s*(?<number>\d{3})(?![\d])(?>\-(?<zero_at_end>0)(?![\d]))?)|(?<type_simple>(?<number>\d{3})(?![\d]))|(?<type_special>(?<gr1>\d{2})(?<gr0>\d{2}(?![\d]))(?>\-(?<zero_at_end>0)(?![\d]))?(?>\s*\-\s*(?![\D])(?<number>[^0]\d{0,3}))?)|(?<type_complex_with_complex_groups>(?<gr1>\d{2})\s*\.\s*(?<gr0>\d{2})\s*\.\s*(?<number>\d{3}))|(?<type_other_rti>(?<gr0>\d{4,5})(\s*\.\s*(?<number>\d{2}))?(?![\d])))(?>\-(?<mod>(?<zero_mod>0)?\d{1,3}))?(?>\/(?<part>\d{1,2}))?))\s*(?<suffix>(?<doc_code>(?<doc_name>НДС|ВДЭ|ЗИК|ЗИС|ВРК|ВРС|ЭСБ|КДС|НЗЧ|ИДС|ИБП|ИКП|ИЗИ|РД|ТЭ|РМ|ИО|СБ|СХ|ВО|ТЧ|Мз|ВС|ВД|ВП|ВИ|ДП|ПТ|ЭП|ТП|ПЗ|ТУ|ПМ|ТБ|ИБ|ИМ|ФО|ПС|ТМ|ЭТ|НМ|ЗИ|УП|ИС|ВЭ|РК|РС|УК|УС|ЗК|ЗС|МК|МС|ТО|РР|ГЧ|МЭ|Мк|МЧ|РЭ|УЧ|ПЭ|Э|Г|П|Х|К|В|Л|Е|С|Ю|Д|Р|Н|Т|И)(?<doc_digits>\d{1,4}\.?\d{0,2})?)?(?>\/(?<export>Э))?(?>\/(?<lng>FR|DE|IT|ES|JA|EN|DZ|CN))?(?>\/(?<telemetry>ТМ))?(?>\/(?<vedomost>ВД))?(?>\/(?<old_vedomost>В))?(?>\s*\.\s*)?(?<ed_code>(?>2D|3D|ТЭ|ЭС)\d{0,2})?(?<legendary>\-Л(?![У]))?(?<ul>\-УЛ)?(?<lu>\-ЛУ)?\s*)?(?>\s+изм\.\s*(?<izm>\d+))?(?>\s+№\s*(?<prod_number_range>\d+\s*\-\s*\d+))?(?>\s+№\s*(?<prod_number>\d+))?(?>\s+для\s+(?<for>\S+))?)$",
                BackFormat = "",
            }
        };

    }
}
