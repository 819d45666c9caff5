/*
 * Parses a string into a PartTypeMu, reporting failure text through error.
 */
namespace Dorlevio.Utils.QS
{
	public interface IPartTypeMuParser
	{
		PartTypeMu TryParse(string str, out string error);
	}
}
