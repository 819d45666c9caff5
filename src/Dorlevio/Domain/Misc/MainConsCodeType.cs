/*
 * Abstract base that holds a cons code regex and a tech code regex for derived types.
 */
using System.Text.RegularExpressions;

namespace Dorlevio.Domain.Misc
{
	public abstract class MainConsCodeType
	{
		protected Regex _consCodeRegex;
		protected Regex _techCodeRegex;

		public MainConsCodeType(Regex consCodeRegex, Regex techCodeRegex)
		{
			_consCodeRegex = consCodeRegex;
			_techCodeRegex = techCodeRegex;
		}
	}
}
