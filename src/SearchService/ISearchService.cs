/*
 * Searches items, paired with their text through LoadItems, by a search string.
 */
using System;
using System.Collections.Generic;

namespace Dorlevio.Utils.SearchService
{
	public interface ISearchService<T>
	{
		void LoadItems(IEnumerable<Tuple<T, string>> items);
		SearchResult<T> Search(string searchString);
	}
}
