/*
 * A code held as string-keyed values, with a map of integer parts and an ordering between codes.
 */
using System;
using System.Collections.Generic;

namespace Dorlevio.Utils.ConsCodes2
{
	public interface IConsCode : IDictionary<string, object>, IComparable<IConsCode>
	{
		IDictionary<string, int> Ints { get; }
		string GetGroup();
	}
}
