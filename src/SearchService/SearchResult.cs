/*
 * Holds an exact match of type T alongside any other matches.
 */
using System.Collections.Generic;

namespace Dorlevio.Utils.SearchService
{
    public class SearchResult<T>
    {
        public T Exact { get; set; }
        public IEnumerable<T> Other { get; set; }
    }
}
