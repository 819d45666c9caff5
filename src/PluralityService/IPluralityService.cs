/*
 * Returns the plural form of a whole phrase.
 */
namespace Dorlevio.Utils.PluralityService
{
	public interface IPluralityService
	{
		string GetPlurality(string phrase);
	}
}
