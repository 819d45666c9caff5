/*
 * Parses quantity strings against a preferred Mu and formats quantities for a culture, optionally
 * to a digit count.
 */
using System.Globalization;

namespace Dorlevio.Utils.QS
{
	public interface IQuantityParser
	{
		IQty TryParse(string str, Mu prefMu, out string error);
		string ToString(IQty qty, Mu prefMu, CultureInfo cultureInfo);
		string ToString(IQty qty, int digit, Mu prefMu, CultureInfo cultureInfo);
	}
}
