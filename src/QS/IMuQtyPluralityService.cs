/*
 * Gives the plural wording of a Mu unit for a count.
 */
namespace Dorlevio.Utils.QS
{
	public interface IMuQtyPluralityService
	{
		string GetMuPlurality(double count, Mu mu);
	}
}
