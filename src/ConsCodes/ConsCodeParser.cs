/*
 * Turns construction-code strings into IConsCode objects by trying a list of regex-based rules in
 * order, and renders normalized strings from the results. The constructor builds four rules for
 * each row of ConsCodeParserConfig.initial_parsers, each ending in a shared optional suffix
 * pattern. Unless it runs inside a SQL Server CLR context, it also creates two caches.
 * TryParseInternal trims the input, then either consults the caches or runs the rules directly.
 * NormalizeInternal first checks a fixed table of exact strings, then parses and calls ToString on
 * the result. Failures are reported through an out error string together with an empty code.
 */
using Dorlevio.Utils.ConsCodes.Impl;
using Dorlevio.Utils.DocSuffixes;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Dorlevio.Utils.ConsCodes
{
    /// <summary>
    /// Парсер обозначений
    /// </summary>
    public class ConsCodeParser
    {
        /// <summary>
        /// Successful parses keyed by the trimmed input. Null when caching is off.
        /// </summary>
        private ConcurrentDictionary<String, IConsCode> _createdConsCodes;
        /// <summary>
        /// Error messages for inputs that failed to parse, keyed the same way, so a bad string is
        /// not run through every rule again.
        /// </summary>
        private ConcurrentDictionary<String, String> _errors;
        /// <summary>
        /// Captures a one-to-three-digit number in the techunit group. It is appended as the last
        /// optional piece of allSuffixRegex.
        /// </summary>
        private static readonly String techUnitRegex = @"тех\.узел\s+№(?<techunit>\d{1,3})";
        /// <summary>
        /// Every group here is optional, so the pattern also matches an empty tail. The constructor
        /// appends it after each rule's main pattern and anchors it with $. The named pieces appear
        /// in the order doc_suffix, prj, ed, lng, ul, machines, change, then the tech unit, and a
        /// tail must follow that order to match.
        /// </summary>
        private static readonly String allSuffixRegex =
                @"(?<doc_suffix>(?:(?!изм\.)[a-zA-ZА-Яа-я]{1,3}(\d|\.)*(\/Э|\/ВД?)?(\-Л)?[\\\-]?[a-zA-ZА-Яа-я]{0,3}[\d\/]{0,4})|(\-ЛУ))?"
            +   @"(\s*\.\s*(?<prj>\d{1,2}))?"
            +   @"(?<ed>(ЭС|2D|3D|ТЭ)\d+)?"
            +   @"(\s*\/\s*(?<lng>FR|DE|IT|ES|JA|EN|DZ|CN))?"
            +   @"(?<ul>[-\/]УЛ)?"
            +   @"(\s+(?<machines>[\d\-№]+))?(\s+(?<change>(изм\.\d*)|(для\s+\S+)))?"
            +   @"(\s+"+ techUnitRegex +")?"; 
        
        /// <summary>
        /// Конструктор парсера обозначений
        /// </summary>
        /// <param name="docSuffixParser"></param>
        public ConsCodeParser(IDocSuffixParser docSuffixParser)
        {
            Parsers = new List<IConsCodeParserRule>();

            foreach (object[] item in ConsCodeParserConfig.initial_parsers)
            {
                    // item[0] is cast to ConsCodeType and item[1] starts each rule's regex. Items
                    // 2 to 6 go to ConsCodeParserRule: item 4 gets a modification-digits pattern
                    // appended, and item 6 gets format placeholders. When item 6 contains a dot, a
                    // dot is also put before each placeholder.
                    var dot = ((String)item[6]).Contains('.') ? "." : "";
                    
                    // Без признака модификации 3-х значное обозначение изделия
                    var parserRegexString = item[1] + @"\s*((\-)\s*(?<mod>0?\d{2}))?\s*" + allSuffixRegex + "$";
                    // {4:00} prints format argument 4 with at least two digits, so 5 becomes 05.
                    // The mod group accepts an optional leading zero, so a three-character
                    // modification such as -012 is captured by this rule. Because rules are tried
                    // in list order, the three-digit rule below never sees that input.
                    var parserRule = new ConsCodeParserRule(docSuffixParser, (ConsCodeType)item[0], parserRegexString, (String)item[2], (String)item[3], ((String)item[4]) + @"(?<mod>\d{2})$", (String)item[5], ((String)item[6]) + dot + "{4:00}");
                    Parsers.Add(parserRule);

                    // Без признака модификации 3-х значное изделия с разделителем
                    var parserRegexString2 = item[1] + @"\s*((\-)\s*(?<mod>\d{2}))?((\/|\\)(?<part>\d{1}))\s*" + allSuffixRegex + "$";
                    // Like the first rule, but it requires a / or \ and one part digit after the
                    // optional modification. The format gains {5:0} for argument 5.
                    var parserRule2 = new ConsCodeParserRule(docSuffixParser, (ConsCodeType)item[0], parserRegexString2, (String)item[2], (String)item[3], ((String)item[4]) + @"(?<mod>\d{2})(?<part>\d{1})$", ((String)item[5]) + dot + "${part}", ((String)item[6]) + dot + "{4:00}" + dot + "{5:0}");
                    Parsers.Add(parserRule2);

                    // Без признака модификации 4-х значное обозначение изделия
                    var parserRegexString3 = item[1] + @"\s*((\-)\s*(?<mod>\d{3}))?\s*" + allSuffixRegex + "$";
                    // Three-digit modification, formatted with at least three digits ({4:000}, so
                    // 7 becomes 007).
                    var parserRule3 = new ConsCodeParserRule(docSuffixParser, (ConsCodeType)item[0], parserRegexString3, (String)item[2], (String)item[3], ((String)item[4]) + @"(?<mod>\d{3})$", (String)item[5], ((String)item[6]) + dot + "{4:000}");
                    Parsers.Add(parserRule3);

                    // Без признака модификации 4-х значное обозначение изделия с разделителем
                    var parserRegexString4 = item[1] + @"\s*((\-)\s*(?<mod>\d{3}))?((\/|\\)(?<part>\d{1}))\s*" + allSuffixRegex + "$";
                    var parserRule4 = new ConsCodeParserRule(docSuffixParser, (ConsCodeType)item[0], parserRegexString4, (String)item[2], (String)item[3], ((String)item[4]) + @"(?<mod>\d{3})(?<part>\d{1})$", ((String)item[5]) + dot + "${part}", ((String)item[6]) + dot + "{4:000}" + dot + "{5:0}");
                    Parsers.Add(parserRule4);
            }

            // Inside SQL Server's CLR host the caches stay null. That makes CanUseThreadsafeCaches
            // false, so every parse runs the rules.
            if (!Microsoft.SqlServer.Server.SqlContext.IsAvailable)
            {
                initializeConcurrentDictionaries();
            }
        }

        private void initializeConcurrentDictionaries()
        {
            _createdConsCodes = new ConcurrentDictionary<String, IConsCode>();
            _errors = new ConcurrentDictionary<String, String>();
        }

        private bool CanUseThreadsafeCaches
        {
            get
            {
                return _createdConsCodes != null && _errors != null;
            }
        }

        /// <summary>
        /// NormalizeInternal returns these exact input strings as stored, without running any rule.
        /// Matching uses the default string comparer, so it is exact and case-sensitive, with no
        /// trimming.
        /// </summary>
        private Dictionary<String, String> _ugly_exceptions = new Dictionary<string, string>
        {
            { "3М-14Э.0000РЭ.ТЭ3-УЛ", "3М-14Э.0000РЭ.ТЭ3-УЛ"         },  
            { "3М-14Э.0000РЭ.ТЭ3"   , "3М-14Э.0000РЭ.ТЭ3"            },  
            { "3М-14Э.0000ФО.ТЭ1"   , "3М-14Э.0000ФО.ТЭ1"            },  
            { "3М-14Э.0000ФО.ТЭ1-УЛ", "3М-14Э.0000ФО.ТЭ1-УЛ"         },  
            { "3М-14Э.0000ЗИ.ТЭ3"   , "3М-14Э.0000ЗИ.ТЭ3"            },  
            { "3М-14Э.0000ЗИ.ТЭ3-УЛ", "3М-14Э.0000ЗИ.ТЭ3-УЛ"         },  
            { "3М-14Э.9803-0ПС.ТЭ1" , "3М-14Э.9803-0ПС.ТЭ1"          },  
            { "3М-14Э.9803-0ПС.ТЭ1-УЛ" , "3М-14Э.9803-0ПС.ТЭ1-УЛ"    },  
            { "3М-14ЭУД.0000ФО.ТЭ1" , "3М-14ЭУД.0000ФО.ТЭ1"          },  
            { "3М-14ЭУД.0000ФО.ТЭ1-УЛ" , "3М-14ЭУД.0000ФО.ТЭ1-УЛ"   },  
            { "3М-14ЭУД.0000ЗИ.ТЭ3" , "3М-14ЭУД.0000ЗИ.ТЭ3"          },  
            { "3М-14ЭУД.0000ЗИ.ТЭ3-УЛ" , "3М-14ЭУД.0000ЗИ.ТЭ3-УЛ"   },  
            { "3М-14ЭУД.9500ПС.ТЭ1" , "3М-14ЭУД.9500ПС.ТЭ1"          },  
            { "3М-14ЭУД.9500ПС.ТЭ1-УЛ" , "3М-14ЭУД.9500ПС.ТЭ1-УЛ"   },  
            { "3М-14ЭК.0000ФО.ТЭ1"  , "3М-14ЭК.0000ФО.ТЭ1"           },  
            { "3М-14ЭК.0000ФО.ТЭ1-УЛ" , "3М-14ЭК.0000ФО.ТЭ1-УЛ"      },  
            { "3М-54Э.0000РЭ.ТЭ3"   , "3М-54Э.0000РЭ.ТЭ3"            },  
            { "3М-54Э.0000РЭ.ТЭ3-УЛ" , "3М-54Э.0000РЭ.ТЭ3-УЛ"        },  
            { "3М-54Э.0000ФО.ТЭ1"   , "3М-54Э.0000ФО.ТЭ1"            },  
            { "3М-54Э.0000ФО.ТЭ1-УЛ"   , "3М-54Э.0000ФО.ТЭ1-УЛ"      },  
            { "3М-54Э.0000ЗИ.ТЭ3" , "3М-54Э.0000ЗИ.ТЭ3"              },  
            { "3М-54Э.0000ЗИ.ТЭ3-УЛ" , "3М-54Э.0000ЗИ.ТЭ3-УЛ"        },  
            { "3М-54Э.9803-0ПС.ТЭ1" , "3М-54Э.9803-0ПС.ТЭ1"          },  
            { "3М-54Э.9803-0ПС.ТЭ1-УЛ" , "3М-54Э.9803-0ПС.ТЭ1-УЛ"    },  
            { "3М-54Э.9900ПС.ТЭ1" , "3М-54Э.9900ПС.ТЭ1"              },  
            { "3М-54Э.9900ПС.ТЭ1-УЛ" , "3М-54Э.9900ПС.ТЭ1-УЛ"        },  
            { "3М-54ЭУД.0000-01ФО.ТЭ1" , "3М-54ЭУД.0000-01ФО.ТЭ1"    },  
            { "3М-54ЭУД.0000-01ФО.ТЭ1-УЛ" , "3М-54ЭУД.0000-01ФО.ТЭ1-УЛ" },  
            { "3М-54ЭУД.0000-01ЗИ.ТЭ3" , "3М-54ЭУД.0000-01ЗИ.ТЭ3"    },  
            { "3М-54ЭУД.0000-01ЗИ.ТЭ3-УЛ" , "3М-54ЭУД.0000-01ЗИ.ТЭ3-УЛ" },  
            { "3М-54ЭУД.9500ПС.ТЭ1" , "3М-54ЭУД.9500ПС.ТЭ1"          },  
            { "3М-54ЭУД.9500ПС.ТЭ1-УЛ" , "3М-54ЭУД.9500ПС.ТЭ1-УЛ"   },  
            { "3М-54ЭК.0000ФО.ТЭ1"   , "3М-54ЭК.0000ФО.ТЭ1"          },  
            { "3М-54ЭК.0000ФО.ТЭ1-УЛ" , "3М-54ЭК.0000ФО.ТЭ1-УЛ"     },  
            { "3Н-04Э.000РЭ.ТЭ3"    , "3Н-04Э.000РЭ.ТЭ3"             },  
            { "3Н-04Э.000РЭ.ТЭ3-УЛ" , "3Н-04Э.000РЭ.ТЭ3-УЛ"          },  
            { "3Н-04Э.000ПС.ТЭ1"    , "3Н-04Э.000ПС.ТЭ1"             },  
            { "3Н-04Э.000ПС.ТЭ1-УЛ" , "3Н-04Э.000ПС.ТЭ1-УЛ"          },  
            { "3Ф-04.50.01.000РЭ/Э.ТЭ3"      , "3Ф-04.50.01.000РЭ/Э.ТЭ3"      },  
            { "3Ф-04.50.01.000РЭ/Э.ТЭ3-УЛ"      , "3Ф-04.50.01.000РЭ/Э.ТЭ3-УЛ"      },  
            { "3Ф-04.50.01.000ПС/Э.ТЭ1"      , "3Ф-04.50.01.000ПС/Э.ТЭ1"      },  
            { "3Ф-04.50.01.000ПС/Э.ТЭ1-УЛ" , "3Ф-04.50.01.000ПС/Э.ТЭ1-УЛ"    },  
            { "3Ф-04.50.06.000РЭ/Э.ТЭ3"      , "3Ф-04.50.06.000РЭ/Э.ТЭ3"      },  
            { "3Ф-04.50.06.000РЭ/Э.ТЭ3-УЛ" , "3Ф-04.50.06.000РЭ/Э.ТЭ3-УЛ" },  
            { "3Ф-04.50.06.000ПС/Э.ТЭ1"      , "3Ф-04.50.06.000ПС/Э.ТЭ1"      },  
            { "3Ф-04.50.06.000ПС/Э.ТЭ1-УЛ"   , "3Ф-04.50.06.000ПС/Э.ТЭ1-УЛ"   },  
            { "3М-54Э.9808-0РЭ.ТЭ3" , "3М-54Э.9808-0РЭ.ТЭ3"              },  
            { "3М-54Э.9808-0РЭ.ТЭ3-УЛ" , "3М-54Э.9808-0РЭ.ТЭ3-УЛ"        },  
            { "3М-54Э.9808-0ПС.ТЭ1"  , "3М-54Э.9808-0ПС.ТЭ1"             },  
            { "3М-54Э.9808-0ПС.ТЭ1-УЛ" , "3М-54Э.9808-0ПС.ТЭ1-УЛ"        },  
                  
            { "3К-54ПЭ-09718.0000ВЭ.ТЭ3" , "3К-54ПЭ-09718.0000ВЭ.ТЭ3"        },  
            { "3К-54ПЭ-09718.0000ВЭ.ТЭ3-УЛ" , "3К-54ПЭ-09718.0000ВЭ.ТЭ3-УЛ"  }  
        };

        /// <summary>
        /// Попытка привести обозначение к нормативному
        /// </summary>
        /// <param name="consCodeInputString">Обозначение, которое нужно привести к нормативному</param>
        /// <returns>
        /// Нормативное обозначение или строка -заглушка смысл которой состоит в том, чтобы её получили в сообщениях об ошибках
        /// <see cref="IConsCodized.NormativeConsCodeStringOrStub"/>
        /// </returns>
        public String NormalizeInternal(String consCodeInputString)
        {
            String result = null;

            // The lookup uses the raw input before TryParseInternal trims it, so a listed string
            // with surrounding spaces goes on to the parser.
            if (_ugly_exceptions.ContainsKey(consCodeInputString))
            {
                result = _ugly_exceptions[consCodeInputString];
            }
            else
            {
                String error;
                IConsCode parsedConsCode;
                // The error is checked rather than the parsed value. On failure the result stays
                // null. For an empty input no error is set, so the ToString of ConsCode.Empty is
                // returned.
                TryParseInternal(consCodeInputString, out parsedConsCode, out error);

                if (String.IsNullOrEmpty(error))
                {
                    result = parsedConsCode.ToString();
                }
            }
            return result;
        }

        /// 
        /// Есть какая-то каша, когда трудно отделить часть с segments и parts, поэтому можно ..
        /// Попробуем не раскладывать обозначение на части, а ориентироваться на регулярное выражение
        public void TryParseInternal(String consCodeInputString, out IConsCode parsedConsCode, out String error)
        {
            error = null;

            if (String.IsNullOrEmpty(consCodeInputString))
            {
                parsedConsCode = ConsCode.Empty;
                return;
            }

            // Spaces and dots are trimmed at both ends before the cache lookup, so inputs that
            // differ only in such padding share one cache entry.
            consCodeInputString = consCodeInputString.Trim(new[] { ' ', '.' });

            if (CanUseThreadsafeCaches)
            {
                parseWithCaches(consCodeInputString, out parsedConsCode, out error);
            }
            else {
                parseWithoutCaches(consCodeInputString, out parsedConsCode, out error);
            }
        }

        private void parseWithoutCaches(String consCodeInputString, out IConsCode parsedConsCode, out String error)
        {
            IConsCode consCode = null;
            error = null;

            // Rules are tried in the order they were added, and the first non-null result wins.
            // Each failing rule overwrites error, so only the last rule's message survives.
            foreach (var parser in Parsers)
            {
                consCode = parser.TryParse(consCodeInputString, out error);

                if (consCode != null)
                {
                    break;
                }
            }

            if (consCode == null)
            {
                parsedConsCode = ConsCode.Empty;
                // A generic message is supplied only when no rule reported one, so a failed parse
                // here always ends with a non-empty error.
                if (String.IsNullOrEmpty(error))
                {
                    error = String.Format("Неправильное обозначение {0}", consCodeInputString);
                }
            }
            else
            {
                parsedConsCode = consCode;
            }
        }

        private void parseWithCaches(String consCodeInputString, out IConsCode parsedConsCode, out String error)
        {
            // ContainsKey and the indexer are separate calls. Entries are only ever added in this
            // class, never removed, so a key found by ContainsKey is still there when the indexer
            // reads it.
            if(_errors.ContainsKey(consCodeInputString))
            {
                parsedConsCode = ConsCode.Empty;
                error = _errors[consCodeInputString];
                return;
            }

            if(_createdConsCodes.ContainsKey(consCodeInputString))
            {
                parsedConsCode = _createdConsCodes[consCodeInputString];
                error = null;
                return;
            }

            parseWithoutCaches(consCodeInputString, out parsedConsCode, out error);

            // A result goes into one cache only: the error cache if an error was reported,
            // otherwise the success cache. Concurrent callers may both parse the same new string,
            // and the later write replaces the earlier one.
            if (!String.IsNullOrEmpty(error))
            {
                _errors[consCodeInputString] = error;
                return;
            }

            _createdConsCodes[consCodeInputString] = parsedConsCode;
        }

        /// <summary>
        /// Filled only by the constructor. Its order sets parsing priority.
        /// </summary>
        private ICollection<IConsCodeParserRule> Parsers { get; set; }
    }
}
