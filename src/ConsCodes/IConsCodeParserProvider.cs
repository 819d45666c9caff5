/*
 * Exposes the parser rule used to parse codes.
 */
namespace Dorlevio.Utils.ConsCodes
{
	public interface IConsCodeParserProvider
	{
		IConsCodeParserRule Parser { get; }
	}
}
