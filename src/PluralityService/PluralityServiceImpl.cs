/*
 * Builds the Russian plural of a word or short phrase from word endings, checking a table of
 * exceptions first. GetPlurality lowercases and normalises the phrase, replaces it whole if it is
 * an exception, or else walks its words up to the first preposition, pluralising adjectives and
 * the first noun found. RestorePhrase then puts back the original spacing and the letter case of
 * each word. Word classes are guessed from endings by regular expressions, and the noun test runs
 * before the adjective test, so a word matching both is handled as a noun.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Dorlevio.Utils.PluralityService
{
    /// <summary>
    /// Реализация сервиса дилектализации (множественного числа).
    /// </summary>
    class PluralityServiceImpl : IPluralityService
    {
        /// <summary>
        /// Поставщик исключений из правил делектализации.
        /// </summary>
        private IPluralityExclusionsProvider _exclusionsProvider = null;

        /// <summary>
        /// Регулярное выражение для выявления предлогов.
        /// </summary>
        Regex _prepositionRegex = new Regex("^(в|с|на|над|под|из)$");
        /// <summary>
        /// Groups: 1 is the leading letters, 3 a consonant after which the plural ending is "ые", 4
        /// one of г, к, х, ж, ш, щ, ч, after which it is "ие", and 5 the adjective ending.
        /// </summary>
        Regex _adjectiveRegex = new Regex(@"^(\w+)(([бвдзлмнпрстфц])|([гкхжшщч]))(ой|ый|ий|ое|ее|ая|яя|ые|ие)$");
        /// <summary>
        /// Groups: 1 is the leading letters, 3 or 4 the last consonant split as for adjectives, 5
        /// an optional soft sign and 6 an optional ending, so a word ending in a bare consonant
        /// matches too.
        /// </summary>
        Regex _nounRegex = new Regex(@"^(\w+)(([бвдзлмнпрстфц])|([гкхжшщч]))(ь?)(ея|ия|ие|о|е|ё|а|я|ы|и)?$");

        /// <summary>
        /// Matches exactly two Cyrillic parts joined by one hyphen.
        /// </summary>
        Regex combinedWordRegex = new Regex(@"^(\p{IsCyrillic}+)-(\p{IsCyrillic}+)$");
        Regex wordRegex = new Regex(@"\w+");
        /// <summary>
        /// Matches a word with one upper-case first letter followed only by lower-case letters.
        /// </summary>
        Regex firstUpperRegex = new Regex(@"^(\p{Lu})(\p{Ll}+)$");

        /// <summary>
        /// Конструктор.
        /// </summary>
        public PluralityServiceImpl(IPluralityExclusionsProvider exclusionsProvider)
        {
            _exclusionsProvider = exclusionsProvider;
        }

        /// <summary>
        /// Определяет, является ли слово предлогом.
        /// </summary>
        /// <param name="word">Анализируемое слово.</param>
        /// <returns>true - если слово является предлогом, иначе - false.</returns>
        private bool isPreposition(string word)
        {
            return _prepositionRegex.IsMatch(word);
        }

        /// <summary>
        /// Определяет, является ли слово прилагательным.
        /// </summary>
        /// <param name="word">Анализируемое слово.</param>
        /// <returns>true - если слово является прилагательным, иначе - false.</returns>
        private bool isAdjective(string word)
        {
            return _adjectiveRegex.IsMatch(word);
        }

        /// <summary>
        /// Возвращает множественную форму слова. Слово должно быть прилагательным.
        /// </summary>
        /// <param name="word">Анализируемое слово.</param>
        /// <returns>Слово во множественном числе, если слово является прилагательным, иначе - само слово.</returns>
        private string processAdjective(string word)
        {
            // Example: "угловой" gives the stem "углов" with "в" in group 3 and becomes "угловые";
            // "плавкой" has "к" in group 4 and becomes "плавкие".
            Match m = _adjectiveRegex.Match(word);
            string ending = m.Groups[5].ToString();
            string pluralEnding = "";
            string stem = m.Result("$1$2");
            if (m.Groups[3].ToString() == string.Empty)
            {
                pluralEnding = "ие";
            }
            else
            {
                pluralEnding = "ые";
            }

            // These soft endings override the consonant choice: "синий" has "н" in group 3 but
            // still becomes "синие".
            if (ending == "ий" || ending == "ее" || ending == "яя")
            {
                pluralEnding = "ие";
            }
            return stem + pluralEnding;
        }

        /// <summary>
        /// Определяет, является ли слово существительным.
        /// </summary>
        /// <param name="word">Анализируемое слово.</param>
        /// <returns>true - если слово является существительным, иначе - false.</returns>
        private bool isNoun(string word)
        {
            return _nounRegex.IsMatch(word);
        }

        /// <summary>
        /// Возвращает множественную форму слова. Слово должно быть существительным.
        /// </summary>
        /// <param name="word">Анализируемое слово.</param>
        /// <returns>Слово во множественном числе, если слово является существительным, иначе - само слово.</returns>
        private string processNoun(string word)
        {
            Match m = _nounRegex.Match(word);
            string ending = m.Groups[6].ToString();
            string pluralEnding = "";
            // The stem keeps the last consonant but drops the soft sign and the ending, which the
            // switch below replaces.
            string stem = m.Result("$1$2");

            // Only words ending in a consonant lose a fleeting vowel: "замок" becomes "замк",
            // "огурец" becomes "огурц", "палец" becomes "пальц", "боец" becomes "бойц", while
            // "блок" is kept. The checks run in order and at most one applies.
            if (ending == string.Empty)
            {
                if (stem.EndsWith("ок") && !stem.EndsWith("блок"))
                {
                    stem = stem.Substring(0, stem.Length - 2) + "к";
                }
                else if (stem.EndsWith("рец"))
                {
                    stem = stem.Substring(0, stem.Length - 2) + "ц";
                }
                else if (stem.EndsWith("нец"))
                {
                    stem = stem.Substring(0, stem.Length - 2) + "ц";
                }
                else if (stem.EndsWith("мец"))
                {
                    stem = stem.Substring(0, stem.Length - 2) + "ц";
                }
                else if (stem.EndsWith("лец"))
                {
                    stem = stem.Substring(0, stem.Length - 2) + "ьц";
                }
                else if (stem.EndsWith("еец"))
                {
                    stem = stem.Substring(0, stem.Length - 2) + "йц";
                }
                else if (stem.EndsWith("оец"))
                {
                    stem = stem.Substring(0, stem.Length - 2) + "йц";
                }
                else if (stem.EndsWith("оек"))
                {
                    stem = stem.Substring(0, stem.Length - 2) + "йк";
                }
                else if (stem.EndsWith("оёк"))
                {
                    stem = stem.Substring(0, stem.Length - 2) + "йк";
                }
                else if (stem.EndsWith("лек"))
                {
                    stem = stem.Substring(0, stem.Length - 2) + "ьк";
                }
                else if (stem.EndsWith("лёк"))
                {
                    stem = stem.Substring(0, stem.Length - 2) + "ьк";
                }
            }

            switch (ending)
            {
                // With no ending, a soft sign or a group 4 consonant gives "и", else "ы": "конь"
                // gives "кони", "замк" gives "замки", "огурц" gives "огурцы".
                case "": pluralEnding = (m.Groups[5].ToString() == string.Empty) ? ((m.Groups[4].ToString() == string.Empty) ? "ы" : "и") : "и"; break;
                case "а": pluralEnding = (m.Groups[4].ToString() == string.Empty) ? "ы" : "и"; break;
                case "о": pluralEnding = "а"; break;
                case "е": pluralEnding = "я"; break;
                case "ё": pluralEnding = "я"; break;
                case "я": pluralEnding = "и"; break;
                // Words already ending in "и" or "ы" are taken as plural and kept.
                case "и": pluralEnding = ending; break;
                case "ы": pluralEnding = ending; break;
                case "ия": pluralEnding = "ии"; break;
                case "ея": pluralEnding = "еи"; break;
                // Example: "здание" gives "здания" and "линия" gives "линии".
                case "ие": pluralEnding = "ия"; break;
            }
            return stem + pluralEnding;
        }

        /// <summary>
        /// Both halves must pass the noun test; otherwise the hyphenated word is tried whole by the
        /// later noun and adjective tests.
        /// </summary>
        private bool isComplexNoun(string word)
        {
            if (combinedWordRegex.IsMatch(word))
            {
                Match m = combinedWordRegex.Match(word);

                string firstWord = m.Groups[1].ToString();
                string secondWord = m.Groups[2].ToString();

                return isNoun(firstWord) && isNoun(secondWord);
            }

            return false;
        }

        private string processComplexNoun(string word)
        {
            Match m = combinedWordRegex.Match(word);

            string firstWord = m.Groups[1].ToString();
            string secondWord = m.Groups[2].ToString();

            // Example: "кресло-кровать" gives "кресла-кровати".
            return processNoun(firstWord) + "-" + processNoun(secondWord);
        }

        /// <summary>
        /// Получает множественную форму фразы.
        /// </summary>
        /// <param name="phrase">Анализируемая фраза.</param>
        /// <returns>Фраза во множественном числе (с учетом правил русского языка).</returns>
        public string GetPlurality(string phrase)
        {
            // Lower case and single spaces make the exception lookup and the ending rules
            // independent of the caller's case and spacing; the untouched phrase is kept for
            // RestorePhrase.
            string _phrase = InvariantString(phrase);

            string result = null;

            if (_exclusionsProvider.IsExclusion(_phrase))
            {
                result = _exclusionsProvider.GetPlurality(_phrase);
            }
            else
            {
                // Splitting on one space is enough because InvariantString has already collapsed
                // all whitespace.
                string[] Words = _phrase.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                // After the first noun is pluralised, later nouns are kept as they are, while
                // adjectives are pluralised on either side of it.
                bool noun_finded = false;

                for (int i = 0; i < Words.Length; i++)
                {
                    string word = Words[i];

                    // A preposition ends the walk: it and every word after it stay as they are.
                    if (isPreposition(word))
                    {
                        // предлог
                        break;
                    }
                    else
                    {
                        // исключения
                        if (_exclusionsProvider.IsExclusion(word))
                        {
                            // An exception is replaced even after a noun was found; its plural
                            // marks a noun as found only if it passes the noun test.
                            word = _exclusionsProvider.GetPlurality(word);

                            // существительное
                            if (isNoun(word))
                            {
                                noun_finded = true;
                            }
                        }
                        else if (isComplexNoun(word))
                        {
                            if (!noun_finded)
                            {
                                word = processComplexNoun(word);
                                noun_finded = true;
                            }
                        }
                        else if (isNoun(word))
                        {
                            if (!noun_finded)
                            {
                                word = processNoun(word);
                                noun_finded = true;
                            }
                        }
                        else if (isAdjective(word))
                        {
                            // прилагательное
                            word = processAdjective(word);
                        }
                    }

                    Words[i] = word;
                }

                // Example: "Красный провод" is normalised to "красный провод"; the adjective gives
                // "красные", the exception gives "провода", and RestorePhrase turns the joined
                // "красные провода" into "Красные провода".
                result = string.Join(" ", Words);
            }

            return RestorePhrase(result, phrase);
        }

        /// <summary>
        /// Преобразует фразу согласно маске.
        /// </summary>
        /// <param name="sourcePhrase">Анализируемая фраза.</param>
        /// <param name="samplePhrase">Исходная фраза.</param>
        /// <returns>Фраза (с учетом регистров исходной фразы).</returns>
        private string RestorePhrase(string sourcePhrase, string samplePhrase)
        {
            // Words are runs of letters, digits and underscores in both texts; when their counts
            // differ, the lower-case result is returned without restoring case or spacing.
            MatchCollection sourceMaches = wordRegex.Matches(sourcePhrase);
            MatchCollection sampleMaches = wordRegex.Matches(samplePhrase);

            if (sourceMaches.Count != sampleMaches.Count)
            {
                return sourcePhrase;
            }

            StringBuilder sb = new StringBuilder();

            int lastIndex = 0;

            for (int i = 0; i < sourceMaches.Count; i++)
            {
                Match sampleMatch = sampleMaches[i];

                // Copies the original separators between words, so the caller's spacing and
                // punctuation survive although the result was joined with single spaces.
                sb.Append(samplePhrase.Substring(lastIndex, sampleMatch.Index - lastIndex));
                sb.Append(RestoreWord(sourceMaches[i].Value, sampleMatch.Value));

                lastIndex = sampleMatch.Index + sampleMatch.Length;
            }

            // Adds whatever follows the last word in the original, such as trailing spaces or a
            // full stop.
            sb.Append(samplePhrase.Substring(lastIndex));

            return sb.ToString();
        }

        /// <summary>
        /// Преобразует слово согласно маске.
        /// </summary>
        /// <param name="sourceWord">Анализируемое слово.</param>
        /// <param name="sampleWord">Исходное слово.</param>
        /// <returns>Слово (с учетом регистра исходного слова).</returns>
        private string RestoreWord(string sourceWord, string sampleWord)
        {
            // все строчные
            if (sampleWord == sampleWord.ToLower())
            {
                return sourceWord.ToLower();
            }
            // все заглавные
            else if (sampleWord == sampleWord.ToUpper())
            {
                return sourceWord.ToUpper();
            }
            else if (firstUpperRegex.IsMatch(sampleWord))
            {
                // Only the first letter is raised, so a sample "Красный" turns "красные" into
                // "Красные".
                return sourceWord.Substring(0, 1).ToUpper() + sourceWord.Substring(1).ToLower();
            }

            // A mixed-case sample such as "мКм" leaves the processed lower-case word as it is.
            return sourceWord;
        }

        // "приводит" строку к инвариантному виду (к нижнему регистру, удаляет лишние пробелы).
        static string InvariantString(string str)
        {
            // A null str throws NullReferenceException at Trim.
            return Regex.Replace(str.Trim().ToLower(), @"\s+", @" ");
        }
    }
}
