/*
 * Static predicates and one builder over parsed construction codes. The string overloads parse
 * their inputs with ConsCode.TryParse or ConsCode.Parse and pass the IConsCode results to the
 * matching typed overload. The typed overloads compare the Production, ComplexGroup, Group and
 * Number parts. The TryParse-based overloads return false when either input fails to parse,
 * without comparing anything. Nothing is shared between calls. Only IsOwn checks its arguments for
 * null; most other typed overloads read properties directly.
 */
using Dorlevio.Utils.ConsCodes.Impl;
using System;

namespace Dorlevio.Utils.ConsCodes
{
    /// <summary>
    /// Класс помощник для работы с обозначениями
    /// </summary>
    public static class ConsCodeHelper
    {
        /// <summary>
        /// Получить признак модификации обозначения
        /// </summary>
        /// <param name="elementConsCode"></param>
        /// <returns></returns>
        public static int GetModification(String elementConsCode)
        {
            // Unlike most string overloads, this one calls Parse rather than TryParse, so there is
            // no branch that returns a default for an unparsable string.
            return GetModification(ConsCode.Parse(elementConsCode));
        }

        internal static int GetModification(IConsCode elementConsCode)
        {
            return elementConsCode.Modification;
        }

        /// <summary>
        /// Является ли обозначение группой
        /// </summary>
        /// <param name="consCode"></param>
        /// <returns></returns>
        public static bool IsGroup(String consCode)
        {
            // Null or empty input is rejected before parsing. A failed parse or a parsed empty
            // code also gives false.
            if (String.IsNullOrEmpty(consCode))
            {
                return false;
            }

            IConsCode val;
            if (!ConsCode.TryParse(consCode, out val) || ConsCode.IsNullOrEmpty(val))
            {
                return false;
            }

            // A group is any non-Simple code whose Number is 0. For example, a non-Simple code
            // with Number 0 gives true, while the same code with Number 10 gives false.
            return (val.ConsCodeType != ConsCodeType.Simple) && (val.Number == 0);
        }

        public static bool AreModifications(IConsCode consCode1, IConsCode consCode2)
        {
            // Only Number, Group, ComplexGroup and Production are compared. Two codes that differ
            // just in modification, suffixes or any other part count as modifications of each
            // other.
            if (consCode1.Number == consCode2.Number &&
                consCode1.Group == consCode2.Group &&
                consCode1.ComplexGroup == consCode2.ComplexGroup &&
                consCode1.Production == consCode2.Production
                )
            {
                return true;
            }
            return false;
        }
        public static bool AreModifications(String element1ConsCode, String element2ConsCode)
        {
            IConsCode consCode1;
            // Both strings are parsed before the results are combined, so a failure on either side
            // makes the answer false without any comparison.
            var success1 = ConsCode.TryParse(element1ConsCode, out consCode1);
            IConsCode consCode2;
            var success2 = ConsCode.TryParse(element2ConsCode, out consCode2);

            return success1 && success2 && AreModifications(consCode1, consCode2);
        }

        public static bool IsSpecification(String consCodeAsString)
        {
            IConsCode consCodeAsObject;
            // True for a parsed code whose Number ends in 0 and that has no document suffix. For
            // example, Number 120 passes, 125 fails, and 120 with a DocSuffix also fails. The &&
            // order means Number and DocSuffix are read only after a successful parse.
            return ConsCode.TryParse(consCodeAsString, out consCodeAsObject)
                && consCodeAsObject.Number % 10 == 0
                && consCodeAsObject.DocSuffix == null; 
        }

        public static bool IsInGroup(IConsCode groupConsCode, IConsCode elementConsCode)
        {
            // A group code with ComplexGroup 0 covers its whole production, so only Production
            // must match. Otherwise ComplexGroup must match as well. The element's Group and
            // Number are never looked at.
            if(groupConsCode.ComplexGroup == 0)
            {
                return groupConsCode.Production == elementConsCode.Production;
            }
            return (groupConsCode.Production == elementConsCode.Production && groupConsCode.ComplexGroup == elementConsCode.ComplexGroup);
        }
        public static bool IsInGroup(String groupConsCode, String elementConsCode)
        {
            IConsCode consCode;
            // The element is parsed first and the group second, but the parsed values are passed
            // to IsInGroup in (group, element) order.
            var success1 = ConsCode.TryParse(elementConsCode, out consCode);
            IConsCode group;
            var success2 = ConsCode.TryParse(groupConsCode, out group);

            return success1 && success2 && IsInGroup(group, consCode);
        }

        public static bool IsOwn(IConsCode groupConsCode, IConsCode elementConsCode)
        {
            // Uses the same comparison as IsInGroup(IConsCode, IConsCode), but a null argument
            // throws ArgumentNullException instead of failing later on property access.
            if (groupConsCode == null)
            {
                throw new ArgumentNullException("groupConsCode");
            }

            if (elementConsCode == null)
            {
                throw new ArgumentNullException("elementConsCode");
            }

            if (groupConsCode.ComplexGroup == 0)
            {
                return groupConsCode.Production == elementConsCode.Production;
            }

            return (groupConsCode.Production == elementConsCode.Production && groupConsCode.ComplexGroup == elementConsCode.ComplexGroup);
        }

        public static bool IsOwn2(String groupConsCodeString, String elementConsCodeString)
        {
            IConsCode elementConsCode;
            // The element string is parsed first. The typed overload then chooses its rule from
            // the kind of the group code.
            var parseResult1 = ConsCode.TryParse(elementConsCodeString, out elementConsCode);
            IConsCode groupConsCode;
            var parseResult2 = ConsCode.TryParse(groupConsCodeString, out groupConsCode);

            return parseResult1 && parseResult2 && IsOwn2(groupConsCode, elementConsCode);
        }

        /// <summary>
        /// Проверяет, является ли одно обозначение элементом без собственного обозначения
        /// </summary>
        /// <param name="groupConsCode"></param>
        /// <param name="elementConsCode"></param>
        /// <returns></returns>
        public static bool IsOwn2(IConsCode groupConsCode, IConsCode elementConsCode)
        {
            // Если ВИ (не является сборочным)
            if(groupConsCode.IsProduction())
            {
                // 1. совпадает блок (все нули в конце обознчения будут означать для всех элеменов одно значение ноль)
                return groupConsCode.Production == elementConsCode.Production;
            }

            // Если ВТЕ
            if(groupConsCode.IsComplexGroup())
            {
                // A complex-group code owns elements of the same production and complex group,
                // whatever their Group and Number.
                return (groupConsCode.Production == elementConsCode.Production
                     && groupConsCode.ComplexGroup == elementConsCode.ComplexGroup);
            }

            // Если детали/Сбо (всегда заканчивается двумя нулями)
            if (groupConsCode.IsGroup())
            {
                // A group code additionally requires the same Group, but the element's Number is
                // free.
                return (groupConsCode.Production == elementConsCode.Production
                     && groupConsCode.ComplexGroup == elementConsCode.ComplexGroup
                     && groupConsCode.Group == elementConsCode.Group
                );
            }

            // An assembly code with Number 10 matches any element of the same group. Any other
            // Number also requires the same hundred by integer division: group 1200 matches
            // element 1234 (12 == 12) but not 1300 (13). Without the special case, 10 / 100 = 0
            // would limit matches to element Numbers below 100.
            if(groupConsCode.IsAssembling())
            {
                if(groupConsCode.Number == 10)
                {
                    return (groupConsCode.Production == elementConsCode.Production
                         && groupConsCode.ComplexGroup == elementConsCode.ComplexGroup
                         && groupConsCode.Group == elementConsCode.Group
                    );
                }

                return groupConsCode.Production == elementConsCode.Production
                     && groupConsCode.ComplexGroup == elementConsCode.ComplexGroup
                     && groupConsCode.Group == elementConsCode.Group
                     && groupConsCode.Number / 100 == elementConsCode.Number / 100
                ;
            }

            // A group code that is none of the four checked kinds owns nothing.
            return false;
        }

        public static bool IsOwn(String groupConsCode, String elementConsCode)
        {
            IConsCode consCode;
            var success1 = ConsCode.TryParse(elementConsCode, out consCode);
            IConsCode group;
            var success2 = ConsCode.TryParse(groupConsCode, out group);

            // Unlike the other string overloads, this one also rejects an empty parsed code on
            // either side before IsOwn runs.
            return success1 && !ConsCode.IsNullOrEmpty(consCode) && success2 && !ConsCode.IsNullOrEmpty(group) && IsOwn(group, consCode);
        }

        public static bool IsSameGroup(IConsCode consCode1, IConsCode consCode2)
        {
            // This is AreModifications without the Number comparison: codes in the same
            // production, complex group and group match whatever their numbers are.
            if (consCode1.Production == consCode2.Production &&
                consCode1.Group == consCode2.Group &&
                consCode1.ComplexGroup == consCode2.ComplexGroup)
                return true;
            return false;
        }
        public static bool IsSameGroup(String element1ConsCode, String element2ConsCode)
        {
            IConsCode consCode1;
            var success1 = ConsCode.TryParse(element1ConsCode, out consCode1);
            IConsCode consCode2;
            var success2 = ConsCode.TryParse(element2ConsCode, out consCode2);

            return success1 && success2 && IsSameGroup(consCode1, consCode2);
        }

        public static bool IsInProduction(IConsCode productConsCode, IConsCode consCode)
        {
            if (productConsCode.Production == consCode.Production)
                return true;
            return false;
        }
        public static bool IsInProduction(String productionName, String elementConsCode)
        {
            var elementCode = ConsCode.Parse(elementConsCode);
            // A fixed numeric tail is appended to the production name so it parses as a full code.
            // Only the Production part of that result is compared, so the tail's values do not
            // affect the answer. Both calls use Parse, not TryParse.
            return IsInProduction(ConsCode.Parse(productionName + ".1234-12"), elementCode);
        }

        //Получить новое обозначение с новым признаком модификации
        public static IConsCode ToStringWithNewModification(IConsCode consCode, short? modification)
        {
            // Only implementations that expose their parser can be rebuilt. Any other IConsCode,
            // or null, yields ConsCode.Empty.
            var parserProvider = consCode as IConsCodeParserProvider;
            if (parserProvider == null) return ConsCode.Empty;

            // A new ConsCodeImpl is built from every part of the input with only the modification
            // replaced, so the input object is left unchanged. The modification is passed through
            // as given, null included.
            return new ConsCodeImpl(parserProvider.Parser,
                                  consCode.ConsCodeType,
                                  consCode.Production,
                                  consCode.SerialNumber,
                                  consCode.ComplexGroup,
                                  consCode.Group,
                                  consCode.SubAssemblings,
                                  consCode.Number,
                                  consCode.IsHasZeroAtEnd,
                                  modification,
                                  consCode.PartNumber,
                                  consCode.Suffix,
                                  consCode.DocSuffix,
                                  consCode.Prj,
                                  consCode.Lng,
                                  consCode.Machines,
                                  consCode.Change,
                                  consCode.TechUnit);
        }
    }
}
