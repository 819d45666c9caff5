/*
 * Convenience readers and classifiers over IConsCode. The Get...OrZero helpers return 0 when a key
 * is absent. The Is... predicates classify a code by which of gr1, gr0 and number are non-zero, so
 * a part written as all zeros counts the same as a missing one.
 */
using System;
using System.Text.RegularExpressions;

namespace Dorlevio.Utils.ConsCodes2
{
    public static class IConsCodeExtension
    {
        /// <summary>
        /// Requires a prod, because GetProd returns null without one and reading Length then
        /// throws. It also assumes the formatted text starts with prod. If ToString gives АБ.12.345
        /// and prod is АБ, removing two characters leaves .12.345, and the trim gives 12.345.
        /// </summary>
        public static string ToStringWithoutProduction(this IConsCode code)
        {
            var str = code.ToString();
            var prod = GetProd(code);
            return str.Remove(0, prod.Length).Trim(new char[] { '.', ' ', '-' });
        }

        /// <summary>
        /// Checks the string map but reads Ints, so it relies on an int having been stored for
        /// every number stored as text. GetPartOrZero and GetSerial_NumberOrZero check Ints
        /// directly instead.
        /// </summary>
        public static int GetNumberOrZero(this IConsCode code)
        {
            if (!code.ContainsKey("number"))
            {
                return 0;
            }

            return code.Ints["number"];
        }

        public static int GetGr0OrZero(this IConsCode code)
        {
            if (!code.ContainsKey("gr0"))
            {
                return 0;
            }

            return code.Ints["gr0"];
        }

        public static int GetGr1OrZero(this IConsCode code)
        {
            if (!code.ContainsKey("gr1"))
            {
                return 0;
            }

            return code.Ints["gr1"];
        }

        public static int GetModOrZero(this IConsCode code)
        {
            if (!code.ContainsKey("mod"))
            {
                return 0;
            }

            return code.Ints["mod"];
        }

        public static string GetProd(this IConsCode code)
        {
            if (code.ContainsKey("prod"))
            {
                return (string)code["prod"];
            }

            return null;
        }

        public static string GetSuffix(this IConsCode code)
        {
            if (code.ContainsKey("suffix"))
            {
                return (string)code["suffix"];
            }

            return null;
        }

        public static int GetPartOrZero(this IConsCode code)
        {
            if (code.Ints.ContainsKey("part"))
            {
                return code.Ints["part"];
            }

            return 0;
        }

        public static int GetSerial_NumberOrZero(this IConsCode code)
        {
            if (code.Ints.ContainsKey("serial_number"))
            {
                return code.Ints["serial_number"];
            }

            return 0;
        }

        /// <summary>
        /// True when prod is non-empty and gr1, gr0 and number are all zero or absent.
        /// </summary>
        public static bool IsProduction(this IConsCode consCode)
        {
            return !string.IsNullOrEmpty((string)consCode["prod"]) &&
                GetGr1OrZero(consCode) == 0 &&
                GetGr0OrZero(consCode) == 0 &&
                GetNumberOrZero(consCode) == 0;
        }

        /// <summary>
        /// Example: АБ.12.00.000 parses to gr1 12, gr0 0 and number 0. It is a complex group here,
        /// but it is not a group, an assembly or a production.
        /// </summary>
        public static bool IsComplexGroup(this IConsCode consCode)
        {
            return !string.IsNullOrEmpty((string)consCode["prod"]) &&
                 GetGr1OrZero(consCode) != 0 &&
                 GetGr0OrZero(consCode) == 0  &&
                 GetNumberOrZero(consCode) == 0;
        }

        /// <summary>
        /// Unlike IsComplexGroup, this ignores gr1. So АБ.12.34.000, with gr1 12, gr0 34 and number
        /// 0, counts as a group.
        /// </summary>
        public static bool IsGroup(this IConsCode consCode)
        {
            return !string.IsNullOrEmpty((string)consCode["prod"]) &&
                 GetGr0OrZero(consCode) != 0 &&
                 GetNumberOrZero(consCode) == 0;
        }

        /// <summary>
        /// Any non-zero number makes a code an assembly, whatever its groups.
        /// </summary>
        public static bool IsAssembling(this IConsCode consCode)
        {
            return !string.IsNullOrEmpty((string)consCode["prod"]) &&
                 GetNumberOrZero(consCode) != 0;
        }

        /// <summary>
        /// Type alone is not enough. An osnastka code whose prod contains two or three digits
        /// followed by СТ, such as 12СТ, is excluded here.
        /// </summary>
        public static bool IsOstnastka(this IConsCode consCode)
        {
            return (string)consCode["type"] == "type_osnastka" &&
                 !Regex.Match(GetProd(consCode), @"\d{2,3}СТ").Success;
        }

        /// <summary>
        /// Accepts the \dТ/ПК- prefix form, for example 1Т/ПК-А, as well as the СТ form.
        /// </summary>
        public static bool IsStand(this IConsCode consCode)
        {
            return (string)consCode["type"] == "type_osnastka" &&
                 (Regex.Match(GetProd(consCode), @"\d{2,3}СТ").Success || Regex.Match(GetProd(consCode), @"\dТ\/ПК\-[А-Я]+").Success);
        }
    }
}
