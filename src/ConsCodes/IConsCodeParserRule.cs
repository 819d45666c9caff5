/*
 * Parses a code string, giving error text through an out parameter, and exposes the format and
 * regular-expression strings for codes and tech codes.
 */
namespace Dorlevio.Utils.ConsCodes
{
	public interface IConsCodeParserRule
    {
		IConsCode TryParse(string consCode, out string error);

		string FullConsCodeFormat { get; }

		string WithoutProductionConsCodeFormat { get; }

		string TechCodeRegexp { get; }

		string TechCodeReplacePattern { get; }

		string TechCodeFormat { get; }
	}
}
