/*
 * Supplies a fixed table of singular forms and their plurals for words and phrases that the
 * ending-based rules would get wrong. The constructor fills one dictionary from two loaders, and
 * the two public methods only read it, so the table does not change after construction.
 */
using System.Collections.Generic;

namespace Dorlevio.Utils.PluralityService
{
    /// <summary>
    /// Реализация поставщика исключений из правил делектализации (множественного числа).
    /// </summary>
    class PluralityExclusionsProviderImpl : IPluralityExclusionsProvider
    {
        /// <summary>
        /// Словарь исключений.
        /// </summary>
        private Dictionary<string, string> _exclusionsDictionary;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public PluralityExclusionsProviderImpl()
        {
            // Keys are lower-case and single-spaced, the form in which the service passes words
            // and phrases in.
            _exclusionsDictionary = new Dictionary<string, string>();

            // Both loaders add to the same dictionary, and Add throws ArgumentException on a
            // repeated key, so a key given twice, in one loader or across both, makes the
            // constructor fail.
            LoadCommonExclusions();
            LoadSpecialExclusions();
        }

        /// <summary>
        /// Подгружает общие исключения.
        /// </summary>
        private void LoadCommonExclusions()
        {
            _exclusionsDictionary.Add("человек", "люди");

            _exclusionsDictionary.Add("ухо", "уши");
            _exclusionsDictionary.Add("ушко", "ушки");

            _exclusionsDictionary.Add("яблоко", "яблоки");

            _exclusionsDictionary.Add("зёрнышко", "зёрнышки");
            _exclusionsDictionary.Add("личико", "личики");
            _exclusionsDictionary.Add("плечико", "плечики");
            _exclusionsDictionary.Add("колёсико", "колёсики");

            _exclusionsDictionary.Add("плечо", "плечи");
            _exclusionsDictionary.Add("око", "очи");
            _exclusionsDictionary.Add("очко", "очки");

            _exclusionsDictionary.Add("адрес", "адреса");
            _exclusionsDictionary.Add("поезд", "поезда");
            _exclusionsDictionary.Add("берег", "берега");
            _exclusionsDictionary.Add("вечер", "вечера");
            _exclusionsDictionary.Add("город", "города");
            _exclusionsDictionary.Add("провод", "провода");

            // Entries whose plural equals the singular stop the noun rules from changing these
            // words.
            _exclusionsDictionary.Add("реле", "реле");
            _exclusionsDictionary.Add("желе", "желе");
            _exclusionsDictionary.Add("крем-брюле", "крем-брюле");

            _exclusionsDictionary.Add("рукав", "рукава");
            _exclusionsDictionary.Add("ремень", "ремни");
            _exclusionsDictionary.Add("кремень", "кремни");
            _exclusionsDictionary.Add("плетень", "плетни");
        }

        /// <summary>
        /// Подгружает специальные исключения.
        /// </summary>
        private void LoadSpecialExclusions()
        {
            _exclusionsDictionary.Add("рым-болт", "рым-болты");

            // Keys with spaces can only match a whole phrase, because the service looks up single
            // words after splitting on spaces.
            _exclusionsDictionary.Add("индикатор максимальной температуры", "индикаторы максимальной температуры");
            _exclusionsDictionary.Add("держатель вставки плавкой", "держатели вставки плавкой");

            _exclusionsDictionary.Add("датчик угловой скорости", "датчики угловой скорости");
            _exclusionsDictionary.Add("измеритель угловой скорости", "измерители угловой скорости");
        }

        /// <summary>
        /// Определяет, является ли слово исключением.
        /// </summary>
        /// <param name="word">Слово.</param>
        /// <returns>true - если слово является исключением, иначе - false.</returns>
        public bool IsExclusion(string word)
        {
            return _exclusionsDictionary.ContainsKey(word);
        }

        /// <summary>
        /// Определяет множественное число согласно исключениям.
        /// </summary>
        /// <param name="word">Слово в единственном числе.</param>
        /// <returns>Слово во множественном числе, если слово является исключением, иначе - само слово.</returns>
        public string GetPlurality(string word)
        {
            string result;

            // A word not in the table comes back unchanged, so a caller that skips IsExclusion
            // still gets a usable value.
            if (_exclusionsDictionary.TryGetValue(word, out result))
            {
                return result;
            }
            else
            {
                return word;
            }    
        }
    }
}
