/*
 * Holds a table of parsing rules for cons codes, and the rule class that applies one row of it to
 * a string. ConsCodeParserRule.TryParse matches its pattern against the start of the input. It
 * reads whichever named groups the pattern defines into numbers and strings, and rejects
 * productions that contain Latin letters or doc suffixes that do not parse. It then builds an
 * Impl.ConsCodeImpl that keeps a reference back to the rule, so the rule's format strings stay
 * reachable through its getters.
 */
using Dorlevio.Utils.DocSuffixes;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
namespace Dorlevio.Utils.ConsCodes
{
	/// <summary>
	/// Only static data; instances carry nothing.
	/// </summary>
	class ConsCodeParserConfig
	{
		public ConsCodeParserConfig()
		{
		}
		/// <summary>
		/// Each row holds seven values in the same order as the parameters of ConsCodeParserRule's
		/// constructor after the doc suffix parser. Every parse pattern starts with ^ and none ends
		/// with $, so only a matching prefix is needed and any trailing text is left out of the
		/// match. Format strings use .NET numeric sections (positive;negative;zero): with
		/// {2:-0;;''}, 3 gives "-3" and 0 gives nothing, and {2:'.'00;'';''} turns 5 into ".05".
		/// Rows with a narrow prefix, such as 9Т or 14Т, come before the general row of the same
		/// shape.
		/// </summary>
		public static readonly object[] initial_parsers = new object[] {

				   new object[] { ConsCodeType.ESPDConsCode, @"^(?<prod>ИШВК|ИЦРА|ИШЮА)[\s\.]*(?<espd_rn>\d{5})(\s*\-\s*(?<espd_en>\d{2}))?(\s*(?<espd_dc>\d{2}))?(\s*(?<espd_dcn>\d{2}))?(\s*\-\s*(?<espd_dpn>\d{2}))?", "{0}.{1}", "{8:00000}-{9:00}{10: 00}{11: 00}{12:-00}",  "^(?<prod>\\d{3,4})(?<gr>\\d{4})(?<number>\\d{3})", "${prod}.${gr}.${number}.${mod}", "{0}.0000.{3:000}" },

					//ОСТ-38-0817-82
					//ОСТ-38-Прил. 192-89
					//ОСТ-92-9546-78
					new object[] { ConsCodeType.Osnastka, @"^(?<prod>\d{4})\s*\-\s*(?<number>\d{4})", "{0}-{1}", "{2:0000}",  "^(?<prod>\\d{3,4})(?<gr>\\d{4})(?<number>\\d{3})", "${prod}.${gr}.${number}.${mod}", "{0}.0000.{3:000}" },
					//ОСТ-92-.91-78
					//ОСТ-92 1648-77
					//ОСТ-92-6307-77
					new object[] { ConsCodeType.Osnastka, @"^(?<prod>(ЕП)|(ЕФ)|(СФ))[\s\-]((?<sn>\d{2,5}))((\s*[\-\.]+\s*(?<number>\d{1,2})))?", "{0}-{1}", "{4:00000}{2:'.'00;'';''}",  "^(?<prod>\\d{3,4})(?<gr>\\d{4})(?<number>\\d{3})", "${prod}.${gr}.${number}.${mod}", "{0}.0000.{3:000}" },
					//42СТ72-92
					//42СТ-3-36 
					//II42СТ-8510-93
					new object[] { ConsCodeType.Stend, @"^(?<prod>(\d{1,4})СТ)[\s\-]((?<sn>\d{1,5}))((\s*[\s\.]+\s*(?<sa>\d{1,4})))*(\s*\-\s*((?<number>[123456789]\d{0,3})))?", "{0}-{1}", "{4}{7:'.';'';''}{5}{2:-0;'';''}",  "^(?<prod>\\d{3,4})(?<gr>\\d{4})(?<number>\\d{3})", "${prod}.${gr}.${number}.${mod}", "{0}.0000.{3:000}" },
					//Ц302М20-29-01 
					//MКЭ-8024.00-56
					//MO-40.67-96
					//O-Э4917-90
					//OП1240.43-93
					//E-7800.00-56
					//OK- 6689.00-92
					//MУ3535.00.93
					//OP1681.00-94
					new object[] { ConsCodeType.Osnastka, @"^(?<prod>(\d\d[П|M|М|P|Р|B|В|У])|(Ц[МОOПИК]\d{1,3})|42СТ|[ОO0]\-Э)[\s\-]((?<sn>\d{1,5}))((\s*[\.]+\s*(?<sa>\d{1,4})))*(\s*\-\s*((?<number>[123456789]\d{0,2})))?", "{0}-{1}", "{4}{7:'.';'';''}{5}{2:-0;'';''}",  "^(?<prod>\\d{3,4})(?<gr>\\d{4})(?<number>\\d{3})", "${prod}.${gr}.${number}.${mod}", "{0}.0000.{3:000}" },

					//8036.20.823СБ п
new object[] { ConsCodeType.PreliminatyNotification, @"^(?<prod>[\w\d\.\-]+)(\.|\s)+(?<number>[123456789]\d?\d?)\s*ПИ", "{0}.{1}", "{2}ПИ",  "^(?<prod>\\d{3,5})(?<gr>\\d{4})(?<number>\\d{3})", "${prod}.${gr}.${number}.${mod}", "{0}.{1:00}{2:00}.{3:000}" },

					//3М-14C.8071-4500049
					//9M729Б-1.5300.36.0050010

                    new object[] { ConsCodeType.Special, @"^(?<prod>(3[МП]\-14(\.1)?С|9М729Б\-1|77Н6\-НВ?(\d)?)\S*)(\.|\s)+(?<cgrp>\d{2})(?<grp>\d{2})\s*((\-)\s*(?<iszero>0))?((\-)(?<number>[123456789]\d?\d?))?", "{0}.{1}", "{0:00}{1:00}{3:-'0';'';''}{2:-0;;''}",  "^(?<prod>\\d{3,5})(?<gr>\\d{4})(?<number>\\d{3})", "${prod}${gr}${number}${mod}", "{0}{1:00}{2:00}{3:000}" },
					new object[] { ConsCodeType.Special, @"^(?<prod>(3[МП]\-14(\.1)?С|9М729Б\-1|77Н6\-НВ?(\d)?)\S*)(\.|\s)+(?<cgrp>\d{2})(?<grp>\d{2})\s*((\-)\s*(?<iszero>0))?((\-|\.)((?<number>[123456789]\d{3})|(?<number>0)))?", "{0}.{1}", "{0:00}{1:00}{3:-'0';'';''}{2:-0;;''}",  "^(?<prod>\\d{3,4})(?<gr>\\d{4})(?<number>\\d{4})", "${prod}${gr}${number}${mod}", "{0}{1:00}{2:00}{3:0000}" },
					new object[] { ConsCodeType.Special, @"^(?<prod>[\w\d\.\-]+)(\.|\s)+(?<cgrp>\d{2})(?<grp>\d{2})\s*((\-)\s*(?<iszero>0))?((\-)(?<number>[123456789]\d?\d?))?", "{0}.{1}", "{0:00}{1:00}{3:-'0';'';''}{2:-0;;''}",  "^(?<prod>\\d{3,5})(?<gr>\\d{4})(?<number>\\d{3})", "${prod}.${gr}.${number}.${mod}", "{0}.{1:00}{2:00}.{3:000}" },
					new object[] { ConsCodeType.Special, @"^(?<prod>[\w\d\.\-]+)(\.|\s)+(?<cgrp>\d{2})(?<grp>\d{2})\s*((\-)\s*(?<iszero>0))?((\-|\.)((?<number>[123456789]\d{3})|(?<number>0)))?", "{0}.{1}", "{0:00}{1:00}{3:-'0';'';''}{2:-0;;''}",  "^(?<prod>\\d{3,4})(?<gr>\\d{4})(?<number>\\d{4})", "${prod}.${gr}.${number}.${mod}", "{0}.{1:00}{2:00}.{3:0000}" },
					//9Т9741.79.051
					//9Т9741.79.012-05
					//9Т7340.01.013-01
					new object[] { ConsCodeType.ComplexWithComplexGroups, @"^(?<prod>(9Т)[\w\d\.\-]+)(\.|\s)+(?<cgrp>\d{2})\s*(\.|\s)+\s*(?<grp>\d{2})\s*(\.|\s)+\s*(?<number>\d{3})", "{0}.{1}", "{0:00}.{1:00}.{2:000}",  "^(?<prod>\\d{4,5})(?<gr1>\\d{2})(?<gr2>\\d{2})(?<number>\\d{3})", "${prod}${gr1}${gr2}${number}${mod}", "{0}{1:00}{2:00}{3:000}" },
                    //14Т025.06.000-02 ПТКМ
					new object[] { ConsCodeType.ComplexWithComplexGroups, @"^(?<prod>(14Т|ПН-)[\w\d\.\-]+)(\.|\s)+(?<cgrp>\d{2})\s*(\.|\s)+\s*(?<grp>\d{2})\s*(\.|\s)+\s*(?<number>\d{3})", "{0}.{1}", "{0:00}.{1:00}.{2:000}",  "^(?<prod>\\d{4,5})(?<gr1>\\d{2})(?<gr2>\\d{2})(?<number>\\d{3})", "${prod}${gr1}${gr2}${number}${mod}", "{0}{1:00}{2:00}{3:000}" },
					new object[] { ConsCodeType.ComplexWithComplexGroups, @"^(?<prod>[\w\d\.\-]+)(\.|\s)+(?<cgrp>\d{2})\s*(\.|\s)+\s*(?<grp>\d{2})\s*(\.|\s)+\s*(?<number>\d{3})", "{0}.{1}", "{0:00}.{1:00}.{2:000}",  "^(?<prod>\\d{3,4})(?<gr1>\\d{2})(?<gr2>\\d{2})(?<number>\\d{3})", "${prod}.${gr1}.${gr2}.${number}.${mod}", "{0}.{1:00}.{2:00}.{3:000}"},
					//4.999 10.05.060 модернизированный

					 new object[] { ConsCodeType.ComplexWithSimpleGroups, @"^(?<prod>[\w\d\.\-]+)(\.|\s)+(?<grp>\d{2})\s*(\.|\s)+\s*(?<number>\d{3})\s*((\-)\s*(?<iszero>0))?", "{0}.{1}", "{1:00}.{2:000}{3:-'0';'';''}",  "^(?<prod>\\d{3,4})(?<gr1>\\d{2})(?<gr2>\\d{2})(?<number>\\d{3})", "${prod}.${gr1}.${gr2}.${number}.${mod}", "{0}.{2:0000}.{3:000}" },

					new object[] { ConsCodeType.Other, @"^(?<prod>(Альбом))\s*(№|n|N)?\s*(?<number>\d{1})",   "{0} {1}", "№{2}",  "^(?<prod>\\d{3,4})(?<gr>\\d{3})(?<number>\\d{3})", "${prod}.${gr}.${number}.${mod}", "{0}.0000.{2:000}"},
					//ОТИ0057сб
					//ОТИ.174.051сб
					//ГПФ-001.210-01
					//ВИ-1.494.201СБ
					new object[] { ConsCodeType.Other, @"^^(?<prod>(\w\w\d|ОТИ))(\.|\s)+(?<grp>\d{3})\s*(\.|\s)+\s*(?<number>\d{3})", "{0}.{1}", "{1:000}.{2:000}",  "^(?<prod>\\d{3,4})(?<gr>\\d{3})(?<number>\\d{3})", "${prod}.${gr}.${number}.${mod}", "{0}.0000.{2:000}" },

					//OM704X.000.000
					//OM880X.304.000

					//ОК-10-0.051
					//ОМ214.324.000
					//OK2580.04.051
					//OK3000.14Д051
					//OM4167.1.051
					//OM4053.15030
					//ОМ4291/03.000
					new object[] { ConsCodeType.Other, @"^(?<prod>([ОO][КK]))[\s\-]((?<sn>\d{1,4}))\s*[\.]+\s*(((?<sa>\d{1,3}))[\.]*)*", "{0} {1}", "{4}{7:'.';'';''}{5}{2:-0;'';''}",  "^(?<prod>\\d{3,4})(?<gr>\\d{4})(?<number>\\d{3})", "${prod}.${gr}.${number}.${mod}", "{0}.0000.{3:000}" },

					//ГТТ-37.000РМ5210
					new object[] { ConsCodeType.Other, @"^(?<prod>ГТТ-37.000РМ)", "{0}", "{0:0}" ,  "^(?<prod>\\d{3,4})(?<gr>\\d{4})(?<number>\\d{3})", "${prod}${gr}${number}${mod}", "{0}{1:00}{2:00}.{3}"},

					//22Д110с4.1.01.066 47420
					//MB-2.231.13.971

					//Акустический барьер (Погодинский классик)

					//100-022.15-044

					//наименование от возможных разделителей	1039.1.4.043
					//наименование до возможных разделителей	1039-1.4.043
					//цифро-буквенный разделитель	899мм42.4.120-57
					//Кирилица-разделитель	ББВС-175.31.15.031
					//несколько разделителей -  	1110.3.42.000-57

					new object[] { ConsCodeType.Simple, @"^(?<prod>((?=.*\p{L})[\s\w\d\-]+(\.[\w]{1,2})?))(\.|\s)+((?<number>\d{3}))", "{0}.{1}", "{2:000}" ,  "^(?<prod>\\d{3,4})(?<gr>\\d{4})(?<number>\\d{3})", "${prod}.${gr}.${number}.${mod}", "{0}.0000.{3:000}" },

					//3Д-12-01000СБ-003
					//3Д-12-1-01000СБ003
					new object[] { ConsCodeType.Other, @"^(?<prod>[\w\d\.\-]+\-\d+)(\.|\s)+\s*(?<grp>\d{2,3})\s*\-\s*(?<number>[123456789]\d?\d?)", "{0}.{1}", "{1:00}{2:-0;;''}" ,  "^(?<prod>\\d{3,4})(?<gr1>\\d{2})(?<gr2>\\d{2})(?<number>\\d{3})", "${prod}.${gr1}.${gr2}.${number}.${mod}", "{0}.{1:00}.{2:00}.{3:000}" },


					// K052.60-2196СТ2-21.52
					// K411.81-7230СТ2-18.54
					new object[] { ConsCodeType.Other, @"^(?<prod>\d+СТ[\w\d\.\-]+)(\.|\s)+(?<grp>\d{3})\s*((\-)\s*(?<iszero>0))?((\-|\.)?(?<number>[123456789]\d?\d?))?", "{0}.{1}", "{1:000}{2:-0}",  "^(?<prod>\\d{3,5})(?<gr>\\d{3})(?<number>\\d{3})", "${prod}.${gr}.${number}.${mod}", "{0}.{2:000}.{3:000}" },

					new object[] { ConsCodeType.Other, @"^(?<prod>5380)(\.|\s)+(?<cgrp>\d{1})(?<grp>\d{2})(\s*\-\s*(?<number>\d{2}))?", "{0}.{1}", "{0:0}{1:00}{2:-00;;''}",  "^(?<prod>\\d{3,4})(?<gr1>\\d{2})(?<gr2>\\d{2})(?<number>\\d{3})", "${prod}.${gr1}.${gr2}.${number}.${mod}", "{0}.{1:00}{2:00}.{3}" },

					new object[] { ConsCodeType.Other, @"^(?<prod>[\w\d\.\-]+)(\.|\s)+(?<cgrp>\d{3})(?<grp>\d{3})\s*\.\s*(?<number>\d{3})сб", "{0}.{1}", "{0:000}{1:000}.{2:000}сб",  "^(?<prod>\\d{3,4})(?<gr>\\d{4})(?<number>\\d{3})", "${prod}.${gr}.${number}.${mod}", "{0}.{1:00}{2:00}.{3}" },


					new object[] { ConsCodeType.Other, @"^(?<prod>[\w\d\.\-]+)(\.|\s)+[сС]б\s*\.?(?<grp>\d{2})((\-)((?<number>\d{1,2})))?", "{0}.Сб{1}", "{1:00}{2:-0;;''}",  "^(?<prod>\\d{3,4})(?<gr>\\d{4})(?<number>\\d{3})", "${prod}.${gr}.${number}.${mod}", "{0}.{1:00}{2:00}.{3}" },

					new object[] { ConsCodeType.Other, @"^(?<prod>[\w\d\.\-]+)(\.|\s)+(?<cgrp>\d{2})(?<grp>\d{2})\s*\.\s*(?<number>0\d{2})", "{0}.{1}", "{0:00}{1:00}.{2:000}",  "^(?<prod>\\d{3,4})(?<gr>\\d{4})(?<number>\\d{3})", "${prod}.${gr}.${number}.${mod}", "{0}.{1:00}{2:00}.{3}" },
					//ДЯИМ.303557.001.1
					//ИЛГШ.300006.001-01.1
					//KS4190.14.06.860
					new object[] { ConsCodeType.Other, @"^(?<prod>[\w\d\.\-]+)(\.|\s)+(?<cgrp>\d{6})\s*(\.|\s)+\s*(?<grp>\d{3})\s*(\.|\s)+\s*(?<number>\d{3})", "{0}.{1}", "{0:000000}.{1:000}.{2:000}",  "^(?<prod>\\d{3,4})(?<gr1>\\d{2})(?<gr2>\\d{2})(?<number>\\d{3})", "${prod}.${gr1}.${gr2}.${number}.${mod}", "{0}.{1:00}{2:00}.{3}" },
					new object[] { ConsCodeType.Other, @"^(?<prod>[\w\d\.\-]+)(\.|\s)+(?<grp>\d{2})((\-)0((?<number>\d{2})))", "{0}.{1}", "{1:00}{2:-000}",  "^(?<prod>\\d{3,4})(?<gr>\\d{4})(?<number>\\d{3})", "${prod}.${gr}.${number}.${mod}", "{0}.{1:00}{2:00}.{3}" },
					new object[] { ConsCodeType.Other, @"^(?<prod>[\w\d\.\-]+)(\.|\s)+(?<grp>\d{2})((\-)((?<number>[123456789]\d?\d?\d?)))?(?<suffix>.\-СХ\/\d)?", "{0}.{1}", "{1:00}{2:-0;;''}",  "^(?<prod>\\d{3,4})(?<gr>\\d{4})(?<number>\\d{3})", "${prod}.${gr}.${number}.${mod}", "{0}.{1:00}{2:00}.{3}" },
					new object[] { ConsCodeType.Other, @"^(?<prod>[\w\d\.\-]+)(\.|\s)+(?<cgrp>\d{3})(?<grp>\d{3})\s*\.\s*(?<number>\d{3})", "{0}.{1}", "{0:000}{1:000}.{2:000}",  "^(?<prod>\\d{3,4})(?<gr>\\d{4})(?<number>\\d{3})", "${prod}.${gr}.${number}.${mod}", "{0}.{1:00}{2:00}.{3}" },
					//ДЯИМ.755511.865
					//ДЯИМ.436104.427.005
					//ДЯИМ.364319.008
					new object[] { ConsCodeType.Other, @"^(?<prod>[\w\d\.\-]+)(\.|\s)+(?<grp>\d{2})(?<number>\d{3})", "{0}.{1}", "{1:00}{2:000}",  "^(?<prod>\\d{3,4})(?<gr>\\d{4})(?<number>\\d{3})", "${prod}.${gr}.${number}.${mod}", "{0}.{1:00}{2:00}.{3}" },
					//500KBT7Д.81.66-757-21Г
					//ТГАУ100.2.305.016-2-29
					//РС-ПН.МН-300-026
					new object[] { ConsCodeType.Other, @"^(?<prod>(\w|\d|\-\w+)+)(\-)+(?<grp>\d{2,4})((\-)((?<number>\d{1,3})))?", "{0}-{1}", "{1:00}{2:-0;;''}",  "^(?<prod>\\d{3,4})(?<gr>\\d{4})(?<number>\\d{3})", "${prod}.${gr}.${number}.${mod}", "{0}.{1:00}{2:00}.{3}"},
					new object[] { ConsCodeType.Other, @"^(?<prod>(РС-ПН.МН-300))(\-)+((?<number>\d{1,3}))", "{0}-{1}", "{2}",  "^(?<prod>\\d{3,4})(?<gr>\\d{4})(?<number>\\d{3})", "${prod}.${gr}.${number}.${mod}", "{0}.0000.{3:000}"},
					//HD67238-7-01-00-01-01(Д55-35-11
					//ЭС16/9401-02,04
					new object[] { ConsCodeType.Other, @"^(?<prod>[\w\d\.\-]+)(\.|\s)+(?<cgrp>\d{2})(?<grp>\d{2})((\-|\.)((?<number>[123456789]\d{1,3})|(?<number>0)))?(?<suffix>\w{1,4}\/\w{1,4}-\w{1,4})?", "{0}.{1}", "{0:00}{1:00}{2:-0;;''}",  "^(?<prod>\\d{3,4})(?<gr>\\d{4})(?<number>\\d{3})", "${prod}.${gr}.${number}.${mod}", "{0}.{1:00}{2:00}.{3}" },
				};

	}

	/// <summary>
	/// Fields are set only in the constructors and never changed afterwards, so one rule can serve
	/// any number of TryParse calls.
	/// </summary>
	class ConsCodeParserRule : IConsCodeParserRule
	{
		/// <summary>
		/// Used only when a match captures a non-empty doc_suffix group; otherwise it is never
		/// touched.
		/// </summary>
		IDocSuffixParser _docSuffixParser;

		string _fullConsCodeFormat;
		string _withoutProductionConsCodeFormat;
		/// <summary>
		/// The three tech code values are stored and exposed through getters, but this class does
		/// not use them itself.
		/// </summary>
		string _techCodeRegexp;

		string _techCodeReplacePattern;

		ConsCodeType _consCodeType;

		string _techCodeFormat;

		Regex _regex;

		/// <summary>
		/// Parameters are stored without checks; a null docSuffixParser only fails later, once a
		/// doc suffix is actually captured.
		/// </summary>
		public ConsCodeParserRule(IDocSuffixParser docSuffixParser, ConsCodeType consCodeType, string parseRegexp, string fullConsCodeFormat, string withoutProductionConsCodeFormat, string techCodeRegexp, string techCodeReplacePattern, string techCodeFormat)
		{
			_docSuffixParser = docSuffixParser;

			_consCodeType = consCodeType;

			_fullConsCodeFormat = fullConsCodeFormat;
			_withoutProductionConsCodeFormat = withoutProductionConsCodeFormat;

			_techCodeRegexp = techCodeRegexp;
			_techCodeReplacePattern = techCodeReplacePattern;

			// IgnoreCase lets letters in the prefixes match in either case. An invalid pattern
			// throws ArgumentException here, at construction rather than at parse time.
			_regex = new Regex(parseRegexp, RegexOptions.IgnoreCase | RegexOptions.Compiled);

			_techCodeFormat = techCodeFormat;
		}

		/// <summary>
		/// The Regex is used as given, so its options are whatever the caller chose; IgnoreCase is
		/// not added here.
		/// </summary>
		public ConsCodeParserRule(IDocSuffixParser docSuffixParser, ConsCodeType consCodeType, Regex parseRegexp, string fullConsCodeFormat, string withoutProductionConsCodeFormat, string techCodeRegexp, string techCodeReplacePattern, string techCodeFormat)
		{
			_docSuffixParser = docSuffixParser;

			_consCodeType = consCodeType;

			_fullConsCodeFormat = fullConsCodeFormat;
			_withoutProductionConsCodeFormat = withoutProductionConsCodeFormat;

			_techCodeRegexp = techCodeRegexp;
			_techCodeReplacePattern = techCodeReplacePattern;

			_regex = parseRegexp;

			_techCodeFormat = techCodeFormat;
		}

		/// <summary>
		/// Three outcomes. If the pattern does not match, the result is null and error is "". If it
		/// matches but is rejected, the result is ConsCode.Empty with error text. On success a new
		/// code is returned, and error ends up null, because ValidateProduction sets it that way.
		/// </summary>
		public IConsCode TryParse(string consCode, out string error)
		{
			error = "";
			Match m = _regex.Match(consCode);
			if (!m.Success)
			{
				return null;
			}

			// Whitespace is trimmed before dots, so " 1039. " becomes "1039." and then "1039".
			var Production = m.Groups["prod"].Value;

			Production = Production.Trim();
			Production = Production.Trim('.');

			// This check runs before any number is parsed, so a production with Latin letters
			// yields ConsCode.Empty even when other groups are present.
			if (!ValidateProduction(Production, out error))
			{
				return ConsCode.Empty;
			}

			// A group name that the pattern does not define comes back as unsuccessful, so each
			// field falls back to 0, null or "". None of the initial_parsers patterns define mod,
			// part, doc_suffix, prj, lng, machines, change or techunit, so for those rows these
			// fields keep their defaults.
			int sn = m.Groups["sn"].Success ? int.Parse(m.Groups["sn"].Value) : 0;
			int cgrp = m.Groups["cgrp"].Success ? int.Parse(m.Groups["cgrp"].Value) : 0;
			int grp = m.Groups["grp"].Success ? int.Parse(m.Groups["grp"].Value) : 0;

			// sa gets every capture of the repeated group in order, kept as strings so leading
			// zeros survive. Example with the Osnastka row using the 42СТ prefix:
			// "42СТ-3535.00.43" gives sn 3535 and sa ["00", "43"].
			var sa = new List<string>();
			for (int i = 0; i < m.Groups["sa"].Captures.Count; i++)
			{
				sa.Add(m.Groups["sa"].Captures[i].Value);
			}

			// short.Parse fails above 32767; the number groups are limited to at most four digits,
			// so this holds for the patterns in ConsCodeParserConfig.
			short number = m.Groups["number"].Success ? short.Parse(m.Groups["number"].Value) : (short)0;

			// Only whether the group matched is kept; in these patterns the captured digit is
			// always 0.
			bool isZero = m.Groups["iszero"].Success;

			// These parses throw OverflowException above their type's range, 32767 for short and
			// 255 for byte, if a pattern captures more digits than that.
			short? modification = m.Groups["mod"].Success ? (short?)short.Parse(m.Groups["mod"].Value) : null;

			byte? part = m.Groups["part"].Success ? (byte?)byte.Parse(m.Groups["part"].Value) : null;

			string suffix = m.Groups["suffix"].Success ? m.Groups["suffix"].Value : null;

			// Defaults to an empty string rather than null, so the doc suffix parse below is
			// skipped when nothing was captured.
			string doc_suffix = m.Groups["doc_suffix"].Success ? m.Groups["doc_suffix"].Value : "";

			short? prj = m.Groups["prj"].Success ? (short?)short.Parse(m.Groups["prj"].Value) : null;

			string lng = m.Groups["lng"].Success ? m.Groups["lng"].Value : null;

			string machines = m.Groups["machines"].Success ? m.Groups["machines"].Value : "";
			string change = m.Groups["change"].Success ? m.Groups["change"].Value : "";

			short? techunit = m.Groups["techunit"].Success ? (short?)short.Parse(m.Groups["techunit"].Value) : null;

			// int rather than short, because \d{5} allows values up to 99999.
			int espd_rn = m.Groups["espd_rn"].Success ? int.Parse(m.Groups["espd_rn"].Value) : 0;
			short? espd_en = m.Groups["espd_en"].Success ? (short?)short.Parse(m.Groups["espd_en"].Value) : null;
			short? espd_dc = m.Groups["espd_dc"].Success ? (short?)short.Parse(m.Groups["espd_dc"].Value) : null;
			short? espd_dcn = m.Groups["espd_dcn"].Success ? (short?)short.Parse(m.Groups["espd_dcn"].Value) : null;
			short? espd_dpn = m.Groups["espd_dpn"].Success ? (short?)short.Parse(m.Groups["espd_dpn"].Value) : null;


			// Stays null when no suffix was captured. If the parser rejects a suffix, the error
			// message quotes it and ConsCode.Empty is returned.
			DocSuffix docSufix = null;
			if (!string.IsNullOrEmpty(doc_suffix) && !_docSuffixParser.TryParse(doc_suffix, out docSufix))
			{
				error = string.Format("Не удалось распарсить суффикс документации '{0}'",
					doc_suffix);
				return ConsCode.Empty;
			}

			// Passing this rule lets the code reach its format strings later. The ESPD values are
			// set by the initializer after the constructor has run.
			return
				new Impl.ConsCodeImpl
					(this,
					 _consCodeType,
					 Production,
					 sn, cgrp, grp,
					 sa.ToArray(), number, isZero,
					 modification, part,
					 suffix,
					 docSufix,
					 prj, lng, machines, change, techunit)
					 {
						 ESPD_RegistrationNumber = espd_rn,
						 ESPD_EditionNumber = espd_en,
						 ESPD_DocumentCode = espd_dc,
						 ESPD_DocumentCodeNumber = espd_dcn,
						 ESPD_DocumentPartNumber = espd_dpn
					 };
		}

		/// <summary>
		/// Rejects a production that contains any ASCII Latin letter a–z or A–Z; Cyrillic
		/// look-alikes pass, and an empty production passes too. So Cyrillic "ОК" is accepted,
		/// while Latin "OK" matched by the [ОO][КK] row ends in ConsCode.Empty.
		/// </summary>
		bool ValidateProduction(string production, out string error)
		{
			foreach (char c in production)
			{
				if (c >= 'a' && c <= 'z' || c >= 'A' && c <= 'Z')
				{
					error = string.Format(
						"Латинское наименование изделия '{0}' недопустимо",
						production);
					return false;
				}
			}

			// Success sets error to null, and TryParse returns it unchanged.
			error = null;
			return true;
		}

		internal ConsCodeType ConsCodeType { get { return _consCodeType; } }


		public string FullConsCodeFormat { get { return _fullConsCodeFormat; } }
		public string WithoutProductionConsCodeFormat { get { return _withoutProductionConsCodeFormat; } }
		public string TechCodeRegexp { get { return _techCodeRegexp; } }
		public string TechCodeReplacePattern { get { return _techCodeReplacePattern; } }
		public string TechCodeFormat { get { return _techCodeFormat; } }


	}
}
