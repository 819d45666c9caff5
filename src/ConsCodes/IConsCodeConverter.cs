/*
 * Derives group, complex-group and production codes from a given code.
 */
namespace Dorlevio.Utils.ConsCodes
{
	public interface IConsCodeConverter
	{
		IConsCode CreateGroup(IConsCode source);
		IConsCode CreateComplexGroup(IConsCode source);
		IConsCode CreateProduction(IConsCode source);
	}
}
