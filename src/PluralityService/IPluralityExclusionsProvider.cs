/*
 * Tells whether a word is an exclusion and supplies its plural form.
 */
namespace Dorlevio.Utils.PluralityService
{
	public interface IPluralityExclusionsProvider
	{
		bool IsExclusion(string word);
		string GetPlurality(string word);
	}
}
