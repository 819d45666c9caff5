/*
 * Offers static entry points for parsing, normalizing and reading the modification of code
 * strings, all routed through one shared parser instance. A shared Empty sentinel is returned for
 * blank input and when TryParse fails. Text rendering goes through ConsCodeToStringer, which tries
 * an ordered list of rules and uses the first one that yields a string.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Dorlevio.Utils.ConsCodes2 {
    /// <summary>
    /// Обозначение изделия 
    /// </summary>
    public static class ConsCode {

        /// <summary>
        /// A single shared sentinel; IsNullOrEmpty and the comparer recognise it only by reference,
        /// so an equivalent code built elsewhere is not treated as empty.
        /// </summary>
        public static readonly IConsCode Empty = new ConsCodeImpl { ["type"] = "type_empty", ["prod"] = "" };

        /// <summary>
        /// Проверка, является ли консткод не определённым(массив)
        /// </summary>
        /// <param name="consCode"></param>
        /// <returns>true if consCode == __Empty</returns>
        public static bool IsNullOrEmpty(IConsCode consCode) {
            if (consCode == null) {
                return true;
            }

            if (object.ReferenceEquals(consCode, Empty)) {
                return true;
            }

            return false;
        }

        private static readonly IConsCodeParser _parser = new ConsCodeParser();

        public static string Normalize(string consCodeAsString) {
            return _parser.Normalize(consCodeAsString);
        }

        /// <summary>
        /// Null or empty input returns Empty without calling the parser; other input goes straight
        /// to it, so any exception it throws propagates.
        /// </summary>
        public static IConsCode Parse(string consCodeAsString) {
            if (string.IsNullOrEmpty(consCodeAsString)) {
                return ConsCode.Empty;
            }
            return _parser.Parse(consCodeAsString);
        }

        public static bool TryParse(string consCodeAsString, out IConsCode consCode) {
            if (string.IsNullOrEmpty(consCodeAsString)) {
                consCode = ConsCode.Empty;
                return false;
            }
            // Any exception from the parser is caught and reported as false, with Empty as the out
            // value.
            try {
                consCode = _parser.Parse(consCodeAsString);
                return true;
            } catch {
                consCode = ConsCode.Empty;
                return false;
            }
        }

        /// <summary>
        /// Unlike Parse, this has no blank-input check; it returns the "mod" entry cast to string,
        /// or null when the key is absent.
        /// </summary>
        public static string GetModification(string consCodeAsString) {
            var parsed = _parser.Parse(consCodeAsString);
            if (!parsed.ContainsKey("mod")) {
                return null;
            }
            return (string)parsed["mod"];
        }

        /// <summary>
        /// Reads the integer view of "mod" from Ints, returning null when that map lacks the key.
        /// </summary>
        public static int? GetModificationAsInt(string consCodeAsString) {
            var parsed = _parser.Parse(consCodeAsString);
            if (!parsed.Ints.ContainsKey("mod")) {
                return null;
            }
            return parsed.Ints["mod"];
        }

        internal static readonly IConsCodeToStringer _toStringer = new ConsCodeToStringer();
    }
    /// <summary>
    /// Перевод IConsCode в человекочитаемую строку
    /// Используется как внутренняя зависимость, например в <see cref="IConsCode"/> ToString();
    /// </summary>
    public class ConsCodeToStringer : IConsCodeToStringer {

        #region Конструкторы
        public ConsCodeToStringer() {
        }
        #endregion

        /// <summary>
        /// Перевод консткода в Строку(ToString)
        /// </summary>
        /// <param name="consCode">Децимальный номер</param>
        /// <returns>обозначение документа</returns>
        public string ToString(IConsCode consCode) {
            // The first rule returning non-null wins, so list order decides which format applies;
            // the result is null when no rule matches.
            foreach (var rule in _rules) {
                var result = rule.ToString(consCode);
                if (result != null) {
                    return result;
                }
            }
            return null;
        }

        public string GetGroup(IConsCode consCode) {
            var sb = new StringBuilder();
            // Finds the matching rule the same way as ToString, then lets it write its group text;
            // the rule's full rendering is discarded.
            foreach (var rule in _rules) {
                var result = rule.ToString(consCode);
                if (result != null) {
                    rule.AddGroup(sb, consCode);
                    return sb.ToString();
                }
            }
            return null;
        }

        /// <summary>
        /// Both methods above try these rules top to bottom, so an earlier rule shadows later ones
        /// for any code it accepts.
        /// </summary>
        private IEnumerable<ConsCodeToStringRule> _rules = new List<ConsCodeToStringRule>() {
            new PriliminartyNotificationConsCodeToStringRule(),
            new NotificationConsCodeToStringRule(),
            new AdditionalNotificationConsCodeToStringRule(),
            new PriliminartyAdditionalNotificationConsCodeToStringRule(),
            new OsnastkaConsCodeToStringRule(),
            new SimpleConsCodeToStringRule(),
            new ComplexWithComplexGroupsConsCodeToStringRule(),//важен порядок! сначала - comlpexrule иначе вывод не будет корректным
            new ComplexWithSimpleGroupsConsCodeToStringRule(),
            new SpecialConsCodeToStringRule(),
            new OtherMSNIConsCodeToStringRule(),
            new OtherRtiConsCodeToStringRule(),
            new OtherFBILConsCodeToStringRule(),
            new ESPDConsCodeToStringRule(),
            new EmptyConsCodeToStringRule(),
            new PkiConsCodeToStringRule()
        };
    }
}
