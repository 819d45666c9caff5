/*
 * Looks up a Mu value by its string key.
 */
namespace Dorlevio.Utils.QS
{
	public interface IMuDictionary
	{
		Mu this[string mu] { get; }
	}
}
