/*
 * Provides static helpers that parse, compare and rewrite cons codes, plus a lookup table of
 * document codes. Each string overload parses its arguments with ConsCode.TryParse or
 * ConsCode.Parse and hands the result to an IConsCode overload. Those overloads compare the "prod"
 * string field and the numeric values from GetGr1OrZero, GetGr0OrZero and GetNumberOrZero. The two
 * rewriting methods copy every field except the cached "tostring" text into a new ConsCodeImpl and
 * then edit the copy. The static constructor fills the document-code indexes once, before any
 * member is used. ConsCodeImpl holds text fields and a separate Ints map, and caches its rendered
 * string.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Dorlevio.Utils.ConsCodes2
{
#pragma warning disable CS1591
    public static class ConsCodeHelper
    {
        /// <summary>
        /// Maps an upper-cased document code to its table tuple of code, name and a second name
        /// form. Codes that differ only by case share one key and the later entry wins; for
        /// example, "Мк" and "МК" both map to the "МК" tuple.
        /// </summary>
        static readonly Dictionary<string, Tuple<string, string, string>> _doc_codes_index;
        /// <summary>
        /// Maps an upper-cased document code to its index in _doc_codes_and_names, with the same
        /// rule that the later entry wins for codes that share an upper-case form.
        /// </summary>
        static readonly Dictionary<string, int> _doc_codes_position_index;
        /// <summary>
        /// The list order defines the positions returned by GetDocPositionByCode, and entry 0 holds
        /// the empty code.
        /// </summary>
        static readonly List<Tuple<string, string, string>> _doc_codes_and_names;



        /// <summary>
        /// Parses the string with ConsCode.Parse rather than TryParse, so this overload gets no
        /// false-style fallback on bad input. It returns GetModOrZero of the parsed code.
        /// </summary>
        public static int GetModification(string elementConsCode)
        {
            return GetModification(ConsCode.Parse(elementConsCode));
        }

        internal static int GetModification(IConsCode elementConsCode)
        {
            return elementConsCode.GetModOrZero();
        }

        /// <summary>
        /// Возвращает True, если кон.код является кон.кодом изделия.
        /// </summary>
        /// <param name="consCode"></param>
        /// <returns></returns>
        public static bool IsGroup(string consCode)
        {
            // A null or empty string is reported as not a group before any parsing is tried.
            if (string.IsNullOrEmpty(consCode))
            {
                return false;
            }

            IConsCode cc;
            if (!ConsCode.TryParse(consCode, out cc))
            {
                return false;
            }

            // When the type contains "groups", the code counts as a group only if its number text
            // is exactly "000". For any other type, it counts as a group when the type is not
            // "type_simple" and there is no "number" field at all.
            if (((string)cc["type"]).Contains("groups"))
                return (string)cc["number"] == "000";
            else return (string)cc["type"] != "type_simple" && cc.ContainsKey("number") == false;
        }

        /// <summary>
        /// Является ли данный кон.код модификацией в/другого кон. кода.
        /// </summary>
        /// <param name="consCode1"></param>
        /// <param name="consCode2"></param>
        /// <returns></returns>
        public static bool AreModifications(IConsCode consCode1, IConsCode consCode2)
        {
            // Compares number, gr1, gr0 and prod but not "mod". Two codes that differ only in
            // modification therefore match, and so do two codes whose missing numbers both read as
            // zero.
            return
                consCode1.GetNumberOrZero() == consCode2.GetNumberOrZero() &&
                consCode1.GetGr1OrZero() == consCode2.GetGr1OrZero() &&
                consCode1.GetGr0OrZero() == consCode2.GetGr0OrZero() &&
                (string)consCode1["prod"] == (string)consCode2["prod"];
        }

        /// <summary>
        /// Является ли данный кон.код модификацией в/другого кон. кода.
        /// </summary>
        /// <param name="element1ConsCode"></param>
        /// <param name="element2ConsCode"></param>
        /// <returns></returns>
        public static bool AreModifications(string element1ConsCode, string element2ConsCode)
        {
            // Both strings are parsed before the results are combined, and a parse failure on
            // either side gives false.
            IConsCode cc1, cc2;
            var success1 = ConsCode.TryParse(element1ConsCode, out cc1);
            var success2 = ConsCode.TryParse(element2ConsCode, out cc2);
            return success1 && success2 && AreModifications(cc1, cc2);
        }



        /// <summary>
        /// Возвращает True, если кон. код является кон. кодом спецификации.
        /// </summary>
        /// <param name="consCodeAsString"></param>
        /// <returns></returns>
        public static bool IsSpecification(string consCodeAsString)
        {
            IConsCode consCode;
            if (ConsCode.TryParse(consCodeAsString, out consCode))
            {
                // A specification has a number that is a multiple of ten, with a missing number
                // counted as zero, and no "suffix" field.
                return consCode.GetNumberOrZero() % 10 == 0 && !consCode.ContainsKey("suffix");
            }

            return false;
        }

        /// <summary>
        /// When the group's gr1 is zero, only "prod" has to match; otherwise gr1 must match as
        /// well. The gr0 and number fields are never checked here. For example, a group with gr1 =
        /// 3 takes every element of the same prod with gr1 = 3, whatever its gr0.
        /// </summary>
        public static bool IsInGroup(IConsCode groupConsCode, IConsCode elementConsCode)
        {
            if (groupConsCode.GetGr1OrZero() == 0)
            {
                return (string)groupConsCode["prod"] == (string)elementConsCode["prod"];
            }
            else
            {
                return (string)groupConsCode["prod"] == (string)elementConsCode["prod"] 
                                && groupConsCode.GetGr1OrZero() == elementConsCode.GetGr1OrZero();
            }
        }

        public static bool IsInGroup (string groupConsCode, string elementConsCode)
        {
            // The element is parsed first, but the arguments are passed on as (group, element),
            // matching the IConsCode overload.
            var success1 = ConsCode.TryParse(elementConsCode, out IConsCode element);
            var success2 = ConsCode.TryParse(groupConsCode, out IConsCode group);
            return success1 && success2 && IsInGroup(group, element);
        }



        /// <summary>
        /// Uses the same rule as IsInGroup, but rejects null arguments with ArgumentNullException
        /// instead of reading through them.
        /// </summary>
        public static bool IsOwn(IConsCode groupConsCode, IConsCode elementConsCode)
        {
            if (groupConsCode == null) throw new ArgumentNullException("groupConsCode");
            if (elementConsCode == null) throw new ArgumentNullException("elementConsCode");

            if (groupConsCode.GetGr1OrZero() == 0)
            {
                return (string)groupConsCode["prod"] == (string)elementConsCode["prod"];
            }
            else
            {
                return (string)groupConsCode["prod"] == (string)elementConsCode["prod"] 
                                && groupConsCode.GetGr1OrZero() == elementConsCode.GetGr1OrZero();
            }
        }


        public static bool IsOwn2(string groupConsCodeString, string elementConsCodeString)
        {
            // Both strings are parsed and any failure gives false before the group kind is
            // checked.
            var success1 = ConsCode.TryParse(elementConsCodeString, out IConsCode element);
            var success2 = ConsCode.TryParse(groupConsCodeString, out IConsCode group);

            return  success1 && success2 && IsOwn2(group, element);
        }

        /// <summary>
        /// Picks how many levels must match from the kind of the group code, testing production,
        /// complex group, group and assembling in that order; the first true test decides the
        /// result. Production needs prod; complex group adds gr1; group adds gr0. A code of any
        /// other kind owns nothing and gives false.
        /// </summary>
        public static bool IsOwn2(IConsCode groupConsCode, IConsCode elementConsCode)
        {
            if (groupConsCode.IsProduction())
            {
                return (string)groupConsCode["prod"] == (string)elementConsCode["prod"];
            }
            else if (groupConsCode.IsComplexGroup())
            {
                return (string)groupConsCode["prod"] == (string)elementConsCode["prod"]
                && groupConsCode.GetGr1OrZero() == elementConsCode.GetGr1OrZero();
            }
            if (groupConsCode.IsGroup())
            {
                return (string)groupConsCode["prod"] == (string)elementConsCode["prod"]
                && groupConsCode.GetGr1OrZero() == elementConsCode.GetGr1OrZero()
                && groupConsCode.GetGr0OrZero() == elementConsCode.GetGr0OrZero();
            }
            if (groupConsCode.IsAssembling())
            {
                // An assembling code with number 10 owns every element in the same prod, gr1 and
                // gr0. Any other assembling number must also share the hundreds digit through
                // integer division. For example, 210 owns 245 (2 == 2), but not 310.
                if (groupConsCode.GetNumberOrZero() == 10)
                {
                    return (string)groupConsCode["prod"] == (string)elementConsCode["prod"]
                    && groupConsCode.GetGr1OrZero() == elementConsCode.GetGr1OrZero()
                    && groupConsCode.GetGr0OrZero() == elementConsCode.GetGr0OrZero();
                }
                return (string)groupConsCode["prod"] == (string)elementConsCode["prod"]
                    && groupConsCode.GetGr1OrZero() == elementConsCode.GetGr1OrZero()
                    && groupConsCode.GetGr0OrZero() == elementConsCode.GetGr0OrZero() && groupConsCode.GetNumberOrZero()/100 == elementConsCode.GetNumberOrZero() /100;
            }


            return false;
        }

        /// <summary>
        /// Also rejects null or empty strings explicitly, even when parsing succeeded, so IsOwn
        /// below never receives codes built from empty input.
        /// </summary>
        public static bool IsOwn(string groupConsCode, string elementConsCode)
        {
            var success1 = ConsCode.TryParse(elementConsCode, out IConsCode element);
            var success2 = ConsCode.TryParse(groupConsCode, out IConsCode group);

            return success1 && !string.IsNullOrEmpty(elementConsCode) && success2 && !string.IsNullOrEmpty(groupConsCode) && IsOwn(group, element);
        }



        /// <summary>
        /// Matches on prod, gr1 and gr0, so number and modification may differ. For example, two
        /// codes with the same prod, gr1 = 1 and gr0 = 2 are in the same group whatever their
        /// numbers.
        /// </summary>
        public static bool IsSameGroup(IConsCode consCode1, IConsCode consCode2)
        {
            return
                (string)consCode1["prod"] == (string)consCode2["prod"] &&
                consCode1.GetGr1OrZero() == consCode2.GetGr1OrZero() &&
                consCode1.GetGr0OrZero() == consCode2.GetGr0OrZero();
        }

        public static bool IsSameGroup(string element1ConsCode, string element2ConsCode)
        {
            var success1 = ConsCode.TryParse(element1ConsCode, out IConsCode cc1);
            var success2 = ConsCode.TryParse(element2ConsCode, out IConsCode cc2);
            // Any parse failure gives false.
            return success1 && success2 && IsSameGroup(cc1, cc2);
        }



        /// <summary>
        /// Only the "prod" fields of the two codes are compared.
        /// </summary>
        public static bool IsInProduction(IConsCode productConsCode, IConsCode consCode)
        {
            if ((string)productConsCode["prod"] == (string)consCode["prod"]) return true;

            return false;
        }

        public static bool IsInProduction(string productionName, string elementConsCode)
        {
            // Both values go through ConsCode.Parse, not TryParse, so this overload has no
            // false-on-failure path of its own.
            var elementOriginalConsCode = ConsCode.Parse(elementConsCode);

            // The production name alone is not a full code, so ".1234-12" is appended to make it
            // parseable. Only its "prod" field is read afterwards.
            return IsInProduction(ConsCode.Parse(productionName + ".1234-12"),
                elementOriginalConsCode);
        }



        /// <summary>
        /// Returns a new parsed-code object rather than a string. The source code is left
        /// unchanged.
        /// </summary>
        public static IConsCode ToStringWithNewModification(IConsCode consCode, short? modification)
        {
            var retval = new ConsCodeImpl();

            foreach (var item in consCode.Keys)
            {
                // The cached "tostring" text is skipped so the copy renders itself from its new
                // fields and not from the source's old text.
                if (item == "tostring") continue;
                retval[item] = consCode[item];
            }

            // Numeric fields live in a separate map and must be copied on their own.
            foreach (var item in consCode.Ints.Keys)
            {
                retval.Ints[item] = consCode.Ints[item];
            }

            if (modification.HasValue)
            {
                retval.Ints["mod"] = modification.Value;
                // The text form gets a leading "0", so modification 5 becomes "05" and 12 becomes
                // "012".
                retval["mod"] = "0" + modification.Value.ToString();
            }
            else
            {
                // A null modification removes "mod" from both maps, so the copy has no
                // modification at all, rather than modification zero.
                if (retval.Ints.ContainsKey("mod"))
                {
                    retval.Ints.Remove("mod");
                }

                if (retval.ContainsKey("mod"))
                {
                    retval.Remove("mod");
                }
            }

            return retval;
        }






        /// <summary>
        /// Reduces a code to its production level. It copies all fields except the cached text,
        /// zeroes gr1 and gr0, and deletes part, modification, document, suffix and other detail
        /// fields. It then sets or removes the number and re-parses the rendered text. Pass
        /// isStripZeroAtEnd = false to keep the "zero_at_end" field.
        /// </summary>
        public static IConsCode CreateProductionForConsCode(IConsCode consCode, bool isStripZeroAtEnd = true)
        {
            var retval = new ConsCodeImpl();

            foreach (var item in consCode.Keys)
            {
                if (item == "tostring") continue;
                retval[item] = consCode[item];
            }

            foreach (var item in consCode.Ints.Keys)
            {
                retval.Ints[item] = consCode.Ints[item];
            }

            // The gr fields are reset only when they exist in Ints; a gr0 present only as text is
            // copied unchanged.
            if (consCode.Ints.ContainsKey("gr0"))
            {
                retval.Ints["gr0"] = 0;
                retval["gr0"] = "00";
            }
            if (consCode.Ints.ContainsKey("gr1"))
            {
                retval.Ints["gr1"] = 0;
                retval["gr1"] = "00";
            }

            // Text and numeric maps are independent, so fields such as part, mod and izm must be
            // removed from each map separately.
            if (consCode.ContainsKey("part"))
            {
                retval.Remove("part");
            }

            if (consCode.Ints.ContainsKey("part"))
            {
                retval.Ints.Remove("part");
            }

            if (consCode.ContainsKey("mod"))
            {
                retval.Remove("mod");
            }

            if (consCode.Ints.ContainsKey("mod"))
            {
                retval.Ints.Remove("mod");
            }

            if (consCode.ContainsKey("suffix"))
            {
                retval.Remove("suffix");
            }

            if (consCode.ContainsKey("doc_digits"))
            {
                retval.Remove("doc_digits");
            }

            if (consCode.ContainsKey("doc_name"))
            {
                retval.Remove("doc_name");
            }

            if (consCode.ContainsKey("export"))
            {
                retval.Remove("export");
            }

            if (consCode.ContainsKey("lng"))
            {
                retval.Remove("lng");
            }

            if (consCode.ContainsKey("telemetry"))
            {
                retval.Remove("telemetry");
            }

            if (consCode.ContainsKey("vedomost"))
            {
                retval.Remove("vedomost");
            }

            if (consCode.ContainsKey("old_vedomost"))
            {
                retval.Remove("old_vedomost");
            }

            if (consCode.ContainsKey("ed_code"))
            {
                retval.Remove("ed_code");
            }

            if (consCode.ContainsKey("legendary"))
            {
                retval.Remove("legendary");
            }

            if (consCode.ContainsKey("ul"))
            {
                retval.Remove("ul");
            }

            if (consCode.ContainsKey("lu"))
            {
                retval.Remove("lu");
            }

            if (consCode.ContainsKey("izm"))
            {
                retval.Remove("izm");
            }

            if (consCode.Ints.ContainsKey("izm"))
            {
                retval.Ints.Remove("izm");
            }

            if (consCode.ContainsKey("prod_number_range"))
            {
                retval.Remove("prod_number_range");
            }

            if (consCode.ContainsKey("for"))
            {
                retval.Remove("for");
            }

            // This is the only field whose removal depends on the isStripZeroAtEnd argument.
            if (consCode.ContainsKey("zero_at_end") && isStripZeroAtEnd)
            {
                retval.Remove("zero_at_end");
            }

            if (consCode.ContainsKey("prod_number"))
            {
                retval.Remove("prod_number");
            }

            if (consCode.Ints.ContainsKey("prod_number"))
            {
                retval.Ints.Remove("prod_number");
            }

            // Reads "type" from the copy, so the source code must carry a string "type" field.
            // Simple and complex types keep a zero number rendered as "000"; every other type
            // loses its number entirely.
            if (((string)retval["type"]).Contains("simple") || ((string)retval["type"]).Contains("complex"))
            {
                retval.Ints["number"] = 0;
                retval["number"] = "000";
            }
            else
            {
                if (retval.Ints.ContainsKey("number"))
                {
                    retval.Ints.Remove("number");
                }

                if (retval.ContainsKey("number"))
                {
                    retval.Remove("number");
                }
            }

            // Rendering caches the text in the temporary copy. Parsing that text back returns a
            // freshly parsed code built from the reduced fields.
            return ConsCode.Parse(retval.ToString());
        }



        /// <summary>
        /// Runs once, before the first use of ConsCodeHelper. It builds the list and then both
        /// indexes from it.
        /// </summary>
        static ConsCodeHelper()
        {
            _doc_codes_index = new Dictionary<string, Tuple<string, string, string>>();
            _doc_codes_position_index = new Dictionary<string, int>();

            // Each tuple holds a code, a name and a second form of the name, and some codes have
            // empty names. Entry 0 is the empty code, so an empty lookup resolves to position 0.
            _doc_codes_and_names = new List<Tuple<string, string, string>>{
                new Tuple<string, string, string>("", "", ""),
                new Tuple<string, string, string>("ИО", "Инструкция по техническому обслуживанию", "Инструкции по техническому обслуживанию"),
                new Tuple<string, string, string>("ЭСБ", "Электронная модель сборочной единицы", "электронной модели сборочной единицы"),
                new Tuple<string, string, string>("СБ", "Сборочный чертеж", "сборочного чертежа"),
                new Tuple<string, string, string>("ВО", "Чертеж общего вида", "чертежа общего вида"),
                new Tuple<string, string, string>("ТЧ", "Теоретический чертеж", "теоретического чертежа"),
                new Tuple<string, string, string>("ГЧ", "Габаритный чертеж", "габаритного чертежа"),
                new Tuple<string, string, string>("МЭ", "Электромонтажный чертеж", "электромонтажного чертежа"),
                new Tuple<string, string, string>("МЧ", "Монтажный чертеж", "монтажного чертежа"),
                new Tuple<string, string, string>("УЧ", "Упаковочный чертеж", "упаковочного чертежа"),
                new Tuple<string, string, string>("Э", "Электрическая схема", "электрической схемы"),
                new Tuple<string, string, string>("Г", "Гидравлическая схема", "гидравлической схемы"),
                new Tuple<string, string, string>("П", "Пневматическая схема", "пневматической схемы"),
                new Tuple<string, string, string>("Х", "Газовая схема", "газовой схемы"),
                new Tuple<string, string, string>("К", "Кинематическая схема", "кинематической схемы"),
                new Tuple<string, string, string>("В", "Вакуумная схема", "вакуумной схемы"),
                new Tuple<string, string, string>("Л", "Оптическая схема", "оптической схемы"),
                new Tuple<string, string, string>("Р", "Энергетическая схема", "энергетической схемы"),
                new Tuple<string, string, string>("Е", "Схема деления", "схемы деления"),
                new Tuple<string, string, string>("С", "Комбинированная схема", "комбинированной схемы"),
                new Tuple<string, string, string>("Ю", "", ""),
                new Tuple<string, string, string>("Н", "", ""),
                new Tuple<string, string, string>("Мк", "", ""),
                new Tuple<string, string, string>("Т", "", ""),
                new Tuple<string, string, string>("Мз", "", ""),
                new Tuple<string, string, string>("ВС", "Ведомость спецификаций", "ведомости спецификаций"),
                new Tuple<string, string, string>("ВД", "Ведомость ссылочных документов", "ведомости ссылочных документов"),
                new Tuple<string, string, string>("ВП", "Ведомость покупных изделий", "ведомости покупных изделий"),
                new Tuple<string, string, string>("ВИ", "Ведомость разрешения применения покупных изделий", "ведомости разрешения применения покупных изделий"),
                new Tuple<string, string, string>("ДП", "Ведомость держателей подлиников", "ведомости держателей подлиников"),
                new Tuple<string, string, string>("ПТ", "Ведомость технического предложения", "ведомости технического предложения"),
                new Tuple<string, string, string>("ЭП", "Ведомость эскизного проекта", "ведомости эскизного проекта"),
                new Tuple<string, string, string>("ТП", "Ведомость технического проекта", "ведомости технического проекта"),
                new Tuple<string, string, string>("ПЗ", "Пояснительная записка", "пояснительной записки"),
                new Tuple<string, string, string>("ВДЭ", "Ведомость электронных документов", "ведомости электронных документов"),
                new Tuple<string, string, string>("ТУ", "Технические условия", "технических условий"),
                new Tuple<string, string, string>("ПМ", "Программа и методика испытаний", "программы и методика испытаний"),
                new Tuple<string, string, string>("ТБ", "Таблицы", "таблиц"),
                new Tuple<string, string, string>("РР", "Расчеты", "расчетов"),
                new Tuple<string, string, string>("И", "Инструкция", "инструкции"),
                new Tuple<string, string, string>("ИБ", "Инструкция по боевому применению", "инструкции"),
                new Tuple<string, string, string>("ИДС", "Инструкции дежурной службы", "инструкции дежурной службы"),
                new Tuple<string, string, string>("Д", "Документы прочие", "документов прочих"),
                new Tuple<string, string, string>("РЭ", "Руководство по эксплуатации", "руководства по эксплуатации"),
                new Tuple<string, string, string>("ИМ", "Инструкция по монтажу, пуску, регулировании и обкатке изделия", "Инструкции по монтажу, пуску, регулировании и обкатке изделия"),
                new Tuple<string, string, string>("ФО", "Формуляр", "формуляра"),
                new Tuple<string, string, string>("ПС", "Паспорт", "паспорта"),
                new Tuple<string, string, string>("ЭТ", "Этикетка", "этикетки"),
                new Tuple<string, string, string>("КДС", "Каталог деталей и сборочных единиц", "каталога деталей и сборочных единиц"),
                new Tuple<string, string, string>("НЗЧ", "Нормы расхода запасных частей", "норм расхода запасных частей"),
                new Tuple<string, string, string>("НМ", "Нормы расхода материалов", "норм расхода материалов"),
                new Tuple<string, string, string>("ЗИ", "Ведомость ЗИП", "ведомости ЗИП"),
                new Tuple<string, string, string>("УП", "Учебно-технические плакаты", "учебно-технического плаката"),
                new Tuple<string, string, string>("ИС", "Инструкции эксплуатационные специальные", "инструкций эксплуатационные специальные"),
                new Tuple<string, string, string>("ВЭ", "Ведомость эксплуатационных документов", "ведомости эксплуатационных документов"),
                new Tuple<string, string, string>("РК", "Руководство по капитальному ремонту", "руководства по капитальному ремонту"),
                new Tuple<string, string, string>("РС", "Руководство по среднему ремонту", "руководства по среднему ремонту"),
                new Tuple<string, string, string>("УК", "Технические условия для капитального ремонта", "технических условий для капитального ремонта"),
                new Tuple<string, string, string>("УС", "Технические условия для среднего ремонта", "технических условий для среднего ремонта"),
                new Tuple<string, string, string>("ЗК", "Нормы расхода запасных частей для капитального ремонта", "норм расхода запасных частей для капитального ремонта"),
                new Tuple<string, string, string>("ЗС", "Нормы расхода запасных частей для среднего ремонта", "норм расхода запасных частей для среднего ремонта"),
                new Tuple<string, string, string>("МК", "Нормы расхода материалов для капитального ремонта", "норм расхода материалов для капитального ремонта"),
                new Tuple<string, string, string>("МС", "Нормы расхода материалов для среднего ремонта", "норм расхода материалов для среднего ремонта"),
                new Tuple<string, string, string>("ЗИК", "Ведомость ЗИП для капитального ремонта", "ведомости ЗИП для капитального ремонта"),
                new Tuple<string, string, string>("ЗИС", "Ведомость ЗИП для среднего ремонта", "ведомости ЗИП для среднего ремонта"),
                new Tuple<string, string, string>("ВРК", "Ведомость документов для капитального ремонта", "ведомости документов для капитального ремонта"),
                new Tuple<string, string, string>("ВРС", "Ведомость документов для среднего ремонта", "ведомости документов для среднего ремонта"),
                new Tuple<string, string, string>("ТО", "Техническое описание", "технического описания"),
                new Tuple<string, string, string>("ИБП", "Инструкция оператору боевого поста", "инструкции"),
                new Tuple<string, string, string>("ИКП", "Инструкция оператору командного пункта", "инструкции"),
                new Tuple<string, string, string>("ПЭ", "Перечень элементов", "перечня элементов"),
                new Tuple<string, string, string>("ИЗИ", "Инструкция по использованию ЗИП", "инструкции")
            };

            // Later tuples overwrite earlier ones whose code has the same upper-case form.
            foreach (var item in _doc_codes_and_names)
            {
                _doc_codes_index[item.Item1.ToUpper()] = item;
            }

            // Records each code's list index under the same upper-cased key, so both indexes
            // always hold the same set of keys.
            for (int i = 0; i < _doc_codes_and_names.Count; i++)
            {
                _doc_codes_position_index[_doc_codes_and_names[i].Item1.ToUpper()] = i;
            }
        }

        /// <summary>
        /// Calls ToUpper on the code directly, so a null code throws. A known code returns its list
        /// index; for example, "сб" becomes "СБ" and gives 3. An unknown code returns 0, the same
        /// position as the empty code.
        /// </summary>
        public static int GetDocPositionByCode(string code)
        {
            string test_code = code.ToUpper();
            if (_doc_codes_index.ContainsKey(test_code))
            {
                return _doc_codes_position_index[test_code];
            }

            return 0;
        }

        public static string GetDocNameByConsCode(string consCode)
        {
            // Parses with ConsCode.Parse. It returns null when the code has no "doc_name" field or
            // when that field is not in the table.
            var cc = ConsCode.Parse(consCode);
            string doc_code = null;

            if (!cc.ContainsKey("doc_name")) return null;
            doc_code = ((string)cc["doc_name"]).ToUpper();

            if (_doc_codes_index.ContainsKey(doc_code))
            {
                // A known code with an empty name, such as "Ю", returns an empty string rather
                // than null.
                return _doc_codes_index[doc_code].Item2 ?? string.Empty;
            }
            return null;
        }
    }

    /// <summary>
    /// A parsed code stored as a dictionary of field names to text values, with numeric values kept
    /// in a separate Ints map. Nothing links the two maps, so every editor must update both.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class ConsCodeImpl : Dictionary<string, object>, IConsCode
    {
        Dictionary<string, int> _ints = new Dictionary<string, int>();

        public IDictionary<string, int> Ints
        {
            get { return _ints; }
        }

        /// <summary>
        /// Compares the rendered strings ordinally. A null other becomes a null string, which
        /// string.Compare orders before any string, so the result is positive.
        /// </summary>
        public int CompareTo(IConsCode other)
        {
            return string.Compare(ToString(), other == null ? null : other.ToString(), StringComparison.Ordinal);
        }

        /// <summary>
        /// Caches the rendered text under the "tostring" key of the dictionary itself. Once cached,
        /// later field edits do not change the result unless that key is removed, which is why the
        /// copying helpers skip it. The cached entry also appears among Keys.
        /// </summary>
        public override string ToString()
        {
            if (ContainsKey("tostring"))
            {
                return this["tostring"] as string;
            }

            // Rendering is delegated to ConsCode._toStringer, and its result is stored before it
            // is returned.
            var retval = ConsCode._toStringer.ToString(this);
            this["tostring"] = retval;

            return retval;
        }

        /// <summary>
        /// Unlike ToString, the group text is not cached and is computed on every call.
        /// </summary>
        public string GetGroup()
        {
            return ConsCode._toStringer.GetGroup(this);
        }
    }



#pragma warning restore CS1591



}
