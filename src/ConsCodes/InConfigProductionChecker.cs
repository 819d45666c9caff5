/*
 * Checks product names against a list loaded once from the embedded resource Productions.txt. Both
 * the entries and each query are upper-cased and trimmed, so matching ignores case and surrounding
 * spaces.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Dorlevio.Utils.ConsCodes
{
	public class InConfigProductionChecker : IProductionChecker
	{
		HashSet<string> _productions = null;
		public bool IsValidProduction(string production)
		{
			// Loaded on first use. If loading throws, _productions stays null, so the next call
			// tries again.
			if (_productions == null)
			{
				_productions = GetProductionsFromConfigSection();
			}

			// production must not be null, because ToUpper is called on it.
			return _productions.Contains(production.ToUpper().Trim());
		}

		HashSet<string> GetProductionsFromConfigSection()
		{
			IEnumerable<string> lines;
				// If the resource is missing, GetManifestResourceStream returns null and the
				// StreamReader constructor throws ArgumentNullException.
				using (StreamReader sr = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("Dorlevio.Utils.ConsCodes.Productions.txt")))
				{
					// CR, LF, comma, space, semicolon and pipe all separate entries, so a name
					// cannot contain a space. Blank pieces are dropped below.
					lines = sr.ReadToEnd().Split('\r', '\n', ',', ' ', ';', '|');
				}

			return new HashSet<string>(lines.Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.ToUpper().Trim()));

		}
	}
}
