/*
 * Parses a string into a Mu, reporting failure text through error.
 */
namespace Dorlevio.Utils.QS
{
	public interface IMuParser
	{
		Mu TryParse(string str, out string error);
	}
}
