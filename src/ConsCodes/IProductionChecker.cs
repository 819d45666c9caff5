/*
 * Decides whether a production string is valid.
 */
namespace Dorlevio.Utils.ConsCodes
{
	public interface IProductionChecker
	{
		bool IsValidProduction(string production);
	}
}
