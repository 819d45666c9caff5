/*
 * Turns a raw tech code into a dotted one using a cons code. The constructor strips dots, checks
 * length and letters, then picks a builder by ConsCodeType. The Simple builder cuts the raw code
 * by position. The other builders rebuild the tail from the cons code's zero-padded fields,
 * require the raw code to end with it, and put the remaining leading digits in front as the
 * production part. The result is read through TechCode and stays null for a type that none of the
 * builders handles.
 */
using System;
using System.Text.RegularExpressions;
using Dorlevio.Utils.ConsCodes;

namespace Dorlevio.Utils.TechCodes
{
    public class TechCodeParser
    {
        /// <summary>
        /// Starts as null; the builders rely on null + string producing just the string.
        /// </summary>
        private string _techCode;

        public TechCodeParser(string techCode, IConsCode consCode)
        {
            var cleanTechCode = techCode.Replace(".", "");
            // The check guarantees 12 to 14 characters and no letters, so all four steps of the
            // Simple builder apply.
            CheckTechCode(cleanTechCode);
            if (consCode.ConsCodeType == ConsCodeType.Special)
                SetSpecialTechCode(cleanTechCode, consCode);
            if (consCode.ConsCodeType == ConsCodeType.ComplexWithSimpleGroups)
                SetComplexWithSimpleTechCode(cleanTechCode, consCode);
            if (consCode.ConsCodeType == ConsCodeType.ComplexWithComplexGroups)
                SetComplexTechCode(cleanTechCode, consCode);
            if (consCode.ConsCodeType == ConsCodeType.Simple)
                SetSimpleTechCode(cleanTechCode, consCode);
        }

        private void CheckTechCode(string techCode)
        {
            if (techCode.Length < 12 || techCode.Length > 14)
                throw new FormatException("Неправильная длина тех кода");

            var regexVer = new Regex("[a-zA-ZА-Яа-я]");
            var match = regexVer.Match(techCode);
            if (match.Success) //Содержит буквы
                throw new FormatException("Тех код содержит недопустимые символы");
        }

        private void SetSimpleTechCode(string techCode, IConsCode consCode)
        {
            // Example: "1234567890123" gives "23", then "901.23", then "5678.901.23", and finally
            // "1234.5678.901.23". The first group takes whatever precedes the last nine digits,
            // which is three to five digits.
            if (techCode.Length >= 2)
                _techCode = techCode.Substring(techCode.Length - 2);
            if (techCode.Length >= 5)
                _techCode = techCode.Substring(techCode.Length - 5, 3) + "." + _techCode;
            if (techCode.Length >= 9)
                _techCode = techCode.Substring(techCode.Length - 9, 4) + "." + _techCode;
            if (techCode.Length >= 10)
                _techCode = techCode.Substring(0, techCode.Length - 9) + "." + _techCode;
        }

        private void SetComplexTechCode(string techCode, IConsCode consCode)
        {
            // The required pair may occur anywhere in the code; the suffix check in
            // GetTechCodeProduction then requires the whole tail at the end.
            var groupTemplate = GroupOrComplexGroup(consCode.ComplexGroup.ToString()) + GroupOrComplexGroup(consCode.Group.ToString());
            var regex = new Regex(groupTemplate);
            if (regex.Matches(techCode).Count == 0)
                throw new FormatException("В техкоде не найдена обязательная последовательность " + groupTemplate);

            _techCode = _techCode + GroupOrComplexGroup(consCode.ComplexGroup.ToString()) + ".";
            _techCode = _techCode + GroupOrComplexGroup(consCode.Group.ToString()) + ".";
            _techCode = _techCode + Number(consCode.Number.ToString()) + ".";
            _techCode += Modification(consCode.Modification.ToString());

            _techCode = GetTechCodeProduction(techCode, _techCode.Replace(".", "")) + "." + _techCode;
        }

        private void SetComplexWithSimpleTechCode(string techCode, IConsCode consCode)
        {
            var groupTemplate = "00" + GroupOrComplexGroup(consCode.Group.ToString());
            var regex = new Regex(groupTemplate);
            if (regex.Matches(techCode).Count == 0)
                throw new FormatException("В техкоде не найдена обязательная последовательность " + groupTemplate);

            // The complex group is fixed as "00", so only Group comes from the cons code.
            _techCode = _techCode + "00." + GroupOrComplexGroup(consCode.Group.ToString()) + ".";
            _techCode = _techCode + Number(consCode.Number.ToString()) + ".";
            _techCode += Modification(consCode.Modification.ToString());

            _techCode = GetTechCodeProduction(techCode, _techCode.Replace(".", "")) + "." + _techCode;
        }

        private void SetSpecialTechCode(string techCode, IConsCode consCode)
        {
            var groupTemplate = GroupOrComplexGroup(consCode.ComplexGroup.ToString()) + GroupOrComplexGroup(consCode.Group.ToString());
            var regex = new Regex(groupTemplate);
            if (regex.Matches(techCode).Count == 0)
                throw new FormatException("В техкоде не найдена обязательная последовательность " + groupTemplate);

            // Unlike SetComplexTechCode, the two groups are joined without a dot, for example
            // "0123.045.06".
            _techCode = _techCode + GroupOrComplexGroup(consCode.ComplexGroup.ToString()) + GroupOrComplexGroup(consCode.Group.ToString()) + ".";
            _techCode = _techCode + Number(consCode.Number.ToString()) + ".";
            _techCode += Modification(consCode.Modification.ToString());

            _techCode = GetTechCodeProduction(techCode, _techCode.Replace(".", "")) + "." + _techCode;
        }

        /// <summary>
        /// Returns the leading part of techCode, whose length is the total length minus the tail
        /// length. It throws when the code does not end with the tail.
        /// </summary>
        private string GetTechCodeProduction(string techCode, string removedString)
        {
            if (!techCode.EndsWith(removedString))
                throw new FormatException("В тех коде не содержиться обязательная строка " + removedString);
            return techCode.Substring(0, techCode.Length - removedString.Length);
        }

        public string TechCode => _techCode;

        private string Number(string number)
        {
            // Numbers of up to four characters pass. One or two characters are padded to three,
            // three or four are kept, and empty becomes "000"; for example, "7" gives "007".
            if (number.Length > 4)
                throw new FormatException("Недопустимое значение " + number + " в конструкторском коде");
            if (number.Length >= 3)
                return number;
            if (number.Length == 2)
                return "0" + number;
            if (number.Length == 1)
                return "00" + number;
            return "000";
        }

        private string Modification(string modification)
        {
            // Pads to two characters: "6" gives "06" and empty gives "00"; anything longer throws.
            if (modification.Length > 2)
                throw new FormatException("Недопустимое значение " + modification + " в конструкторском коде");
            if (modification.Length == 2)
                return modification;
            if (modification.Length == 1)
                return "0" + modification;
            return "00";
        }

        private string GroupOrComplexGroup(string value)
        {
            // Applies the same two-character padding rule as Modification and is used for both
            // group fields.
            if (value.Length > 2)
                throw new FormatException("Недопустимое значение " + value + " в конструкторском коде");
            if (value.Length == 2)
                return value;
            if (value.Length == 1)
                return "0" + value;
            return "00";
        }
    }
}
