/*
 * Static helpers for tech codes tied to a cons code. Normalization, creation and prefix extraction
 * take their pattern, replacement and format from the cons code's parser when the cons code also
 * implements IConsCodeParserProvider, and return null otherwise. Dots are removed before any
 * pattern is applied, so dotted and undotted input behave alike.
 */
using System;
using System.Text.RegularExpressions;
using Dorlevio.Utils.ConsCodes;

namespace Dorlevio.Utils.TechCodes
{
    public static class TechCodeHelper
    {
        #region Validation
        /// <summary>
        /// Throws FormatException when the length is outside 12..14 or when any Latin or Cyrillic
        /// letter is present. Otherwise it returns true with an empty error.
        /// </summary>
        public static bool IsValidTechCode(string techCode, out string error)
        {
            // error is only ever set to empty here; every failure is thrown instead.
            error = "";

            if (techCode.Length < 12 || techCode.Length > 14)
                throw new FormatException("Неправильная длина тех кода");

            var regexVer = new Regex("[a-zA-ZА-Яа-я]");
            var match = regexVer.Match(techCode);
            if (match.Success) //Содержит буквы
                throw new FormatException("Тех код содержит недопустимые символы");
            return true;
        }
        #endregion

        #region Normalization
        public static string NormalizeTechCode(IConsCode consCode, string techCode, out string error)
        {
            techCode = techCode.Replace(".", "");

            var provider = consCode as IConsCodeParserProvider;
            if (provider == null)
            {
                error = "Не инициализирован ConsCode Parser Provider";
                return null;
            }

            var match = Regex.Match(techCode, provider.Parser.TechCodeRegexp);
            if (!match.Success)
            {
                error = $"Для {consCode} не удалось распарсить шифр по шаблону";
                return null;
            }

            error = "";
            // This line is reached only after a match. The replacement pattern rewrites the
            // matched text into its canonical layout, and any part outside the match is left as it
            // was.
            return Regex.Replace(techCode, provider.Parser.TechCodeRegexp, provider.Parser.TechCodeReplacePattern);
        }
        #endregion

        public static string CreateTechCode(IConsCode consCode, string productionCode)
        {
            var provider = consCode as IConsCodeParserProvider;
            // The format placeholders map as follows: {0} productionCode, {1} ComplexGroup, {2}
            // Group, {3} Number, {4} Modification, {5} PartNumber.
            return provider == null ? null :
                string.Format(provider.Parser.TechCodeFormat, productionCode, consCode.ComplexGroup, consCode.Group, consCode.Number,
                    consCode.Modification, consCode.PartNumber);
        }

        public static string GetProductionTechCodePrefix(IConsCode consCode, string techCode)
        {
            techCode = techCode.Replace(".", "");
            var provider = consCode as IConsCodeParserProvider;
            if (provider == null)
                return null;
            var match = Regex.Match(techCode, provider.Parser.TechCodeRegexp);
            if (!match.Success)
                return null;
            // TechCodeRegexp needs a group named "prod". If the pattern has none, Groups returns
            // an unsuccessful group whose Value is empty.
            return match.Groups["prod"].Value;
        }
    }
}
