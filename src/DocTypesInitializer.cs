/*
 * Expands a fixed table of document designations into the full list of DocumentationType entries.
 * Each table row holds a designation, a description and that description in the genitive case. The
 * loop turns every row into twelve entries, one for each mix of face or reverse form, export or
 * not, and suffix None, ЛУ or УЛ. The row's position, counted from 1, goes to all twelve of its
 * entries, so the table order carries meaning. The table has 70 rows, so the method returns 840
 * entries, built eagerly into a new list on every call.
 */
using System;
using System.Collections.Generic;
using Dorlevio.Utils.DocSuffixes;

namespace Dorlevio.Utils
{
    /// <summary>
    /// Holds no state: each call builds fresh DocumentationType objects, so nothing is shared
    /// between calls.
    /// </summary>
    public static class DocTypesInitializer
    {
        public static IEnumerable<DocumentationType> CreateDocumentationTypes()
        {
            // Row order matters, because inserting or removing a row shifts the number given to
            // every row after it. Rows with empty descriptions still produce all twelve entries.
            // "Мк" and "МК" are distinct designations that differ only in the case of the second
            // letter, so both rows exist and get different numbers.
            var data = new List<Tuple<string, string, string>> //[обозначение, полное описание, полное описание в родительском падеже]
            {
                new Tuple<string, string, string>("", "", ""), //Обозначения в тех. коде вообще нету, значит ничего выбирать в этом случае не надо, т.е. им надо соотвествовать какието изделия в скопе
                new Tuple<string, string, string>("ИО", "Инструкция по техническому обслуживанию", "Инструкции по техническому обслуживанию"),
                new Tuple<string, string, string>("ЭСБ", "Электронная модель сборочной единицы","электронной модели сборочной единицы"),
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
                new Tuple<string, string, string>("ИКП", "Инструкция оператору командного пункта", "инструкции")
            };
            // Entries are appended twelve per row in a fixed order: the six face-form variants
            // first, then the six reverse-form ones.
            var documentationTypes = new List<DocumentationType>();
            // i is the zero-based row index. i + 1 is passed as the second DocumentationType
            // argument, so "СБ", the fourth row, gets 4 on all twelve of its entries.
            for (var i = 0; i < data.Count; i++)
            {
                // Item2 is the nominative description, so "СБ" gives "Сборочный чертеж для
                // экспорта".
                var descriptionForExport = data[i].Item2 + " для экспорта"; //Полное Описание + для экспорта
                // The genitive Item3 is used because the sheet title governs the document name;
                // "СБ" gives "Лист утверждений сборочного чертежа". Trim drops the trailing space
                // left when Item3 is empty, so the "Ю" row gives just "Лист утверждений".
                var postPostSuffix = ("Лист утверждений " + data[i].Item3).Trim(); //Полное описание + Лист утверждений
                // The marker is appended after trimming, so "СБ" gives "Лист утверждений
                // сборочного чертежа для экспорта".
                var postPostSuffixForExport = ("Лист утверждений " + data[i].Item3).Trim() + " для экспорта"; //Полное описание + для экспорта + Лист утверждений
                // Built the same way with the other sheet title and paired with PostPostSuffix.УЛ
                // below; "СБ" gives "Удостоверяющий лист сборочного чертежа".
                var postPostSuffixWL = ("Удостоверяющий лист " + data[i].Item3).Trim(); //Полное описание + Удостоверяющий Лист
                var postPostSuffixWLForExport = ("Удостоверяющий лист " + data[i].Item3).Trim() + " для экспорта"; //Полное описание + для экспорта + Удостоверяющий Лист
                // The arguments are, in order: designation, row number, description text, a flag
                // that is false for the face-form block and true for the reverse-form block, the
                // export flag, and the suffix kind.
                documentationTypes.Add(new DocumentationType(data[i].Item1, i + 1, data[i].Item2, false, false, PostPostSuffix.None)); //Форма лицевая, не для экспорта
                documentationTypes.Add(new DocumentationType(data[i].Item1, i + 1, descriptionForExport, false, true, PostPostSuffix.None)); //Форма лицевая, для экспорта
                documentationTypes.Add(new DocumentationType(data[i].Item1, i + 1, postPostSuffix, false, false, PostPostSuffix.ЛУ)); //ЛУ, не для экспорта
                documentationTypes.Add(new DocumentationType(data[i].Item1, i + 1, postPostSuffixForExport, false, true, PostPostSuffix.ЛУ)); //ЛУ, для экспорта
                documentationTypes.Add(new DocumentationType(data[i].Item1, i + 1, postPostSuffixWL, false, false, PostPostSuffix.УЛ)); //УЛ, не для экспорта
                documentationTypes.Add(new DocumentationType(data[i].Item1, i + 1, postPostSuffixWLForExport, false, true, PostPostSuffix.УЛ)); //УЛ, для экспорта

                // This block repeats the six texts above exactly and differs only in the fourth
                // argument. Entries of one row are therefore told apart by their flags and suffix,
                // not by their text.
                documentationTypes.Add(new DocumentationType(data[i].Item1, i + 1, data[i].Item2, true, false, PostPostSuffix.None)); //Форма оборотная, не для экспорта
                documentationTypes.Add(new DocumentationType(data[i].Item1, i + 1, descriptionForExport, true, true, PostPostSuffix.None)); //Форма оборотная, для экспорта
                documentationTypes.Add(new DocumentationType(data[i].Item1, i + 1, postPostSuffix, true, false, PostPostSuffix.ЛУ)); //ЛУ, не для экспорта
                documentationTypes.Add(new DocumentationType(data[i].Item1, i + 1, postPostSuffixForExport, true, true, PostPostSuffix.ЛУ)); //ЛУ, для экспорта
                documentationTypes.Add(new DocumentationType(data[i].Item1, i + 1, postPostSuffixWL, true, false, PostPostSuffix.УЛ)); //УЛ, не для экспорта
                documentationTypes.Add(new DocumentationType(data[i].Item1, i + 1, postPostSuffixWLForExport, true, true, PostPostSuffix.УЛ)); //УЛ, для экспорта
            }
            // The list is complete before it is returned as IEnumerable, so enumerating the result
            // never reruns the loop.
            return documentationTypes;
        }
    }
}
