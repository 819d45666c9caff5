/*
 * Wraps text into lines no longer than the given limits. The text is first cut at line breaks,
 * which are dropped along with blank lines. Each piece is then tokenized: matches of the
 * unsplittable pattern stay whole, and other text breaks at the split pattern with each separator
 * kept on the word before it. Tokens are packed greedily into lines, each measured without its
 * trailing whitespace, and every finished line is trimmed at the end. Only the first output line
 * gets firstLineMaxLen.
 */
using System.Collections.Generic;
using System.Linq;

using System.Text.RegularExpressions;

using System.Text;

namespace Dorlevio.Utils.StringSplitter
{
    #region helpers

    internal static class RegexExtension
    {
        /// <summary>
        /// Cleans the results of an string.Split. Removes matches, and empty strings.
        /// </summary>
        public static string[] CleanSplit(this Regex regex, string str)
        {
            var strings = new List<string>();
            // Example: "a\n\nb" with "(\r\n|\n)" splits into "a", "\n", "", "\n", "b"; only "a"
            // and "b" are kept, so blank lines disappear.
            foreach (var part in regex.Split(str))
            {
                // skip both empty strings, and matches; only add non matching strings
                if (part != string.Empty && !regex.IsMatch(part)) strings.Add(part);
            }
            return strings.ToArray();
        }

        /// <summary>
        /// Cleans the results of an string.Split. Appends the matches to the previous string part.
        /// </summary>
        public static string[] NotCleanSplit(this Regex regex, string str)
        {
            var strings = new List<string>();
            // Example: "one  two" with "(\s+)" gives "one", "  ", "two", which becomes "one  " and
            // "two". A leading separator is appended to the empty string that Split yields before
            // it.
            foreach (var part in regex.Split(str))
            {
                if (!regex.IsMatch(part)) strings.Add(part);
                else if (strings.Count > 0) strings[(strings.Count - 1)] += part;
                else strings.Add(part);
            }
            return strings.ToArray();
        }
    }

	public class SplitInfo
	{
		/// <summary>
		/// The capturing groups make Regex.Split return the separators, which the helpers rely on.
		/// "(?!)" never matches, so by default nothing is treated as unsplittable.
		/// </summary>
		public static readonly SplitInfo Default = new SplitInfo(
			splitAtRegexp: @"(\s+)",
			newLineRegexp:@"(\r\n|\n)",
			unsplittableRegexp: "(?!)",
			splitUnsplittableStrings: false);

		public readonly string SplitAtRegexp;
		public readonly string NewLineRegexp;
		public readonly string UnsplittableRegexp;
		public readonly bool SplitUnsplittableStrings;
		public SplitInfo(
			string splitAtRegexp,
			string newLineRegexp,
			string unsplittableRegexp,
			bool splitUnsplittableStrings)
		{
			SplitAtRegexp = splitAtRegexp;
			NewLineRegexp = newLineRegexp;
			UnsplittableRegexp = unsplittableRegexp;
			SplitUnsplittableStrings = splitUnsplittableStrings;
		}
	}

    public static class StringExtension
    {
        private static readonly StringSplitter _stringSplitter = new StringSplitter();

        /// <summary>
		/// Splits a string into a string array.
		/// </summary>
		/// <param name="str">The string to split</param>
		/// <param name="firstLineMaxLen">The maximum length of the first line</param>
		/// <param name="otherLinesMaxLen">The maximum length of the other lines</param>
		public static string[] Split(this string str, int firstLineMaxLen, int otherLinesMaxLen)
		{
			return Split(str, firstLineMaxLen, otherLinesMaxLen, SplitInfo.Default);
		}

		public static string[] Split(this string str, int firstLineMaxLen, int otherLinesMaxLen, SplitInfo splitInfo)
		{
			return _stringSplitter.Split(str, firstLineMaxLen, otherLinesMaxLen, splitInfo);
		}
    }

    /// <summary>
	/// Provides an API to split a string into substrings, customizable with a Regular Expression.
	/// </summary>
	internal class StringSplitter
	{
		public string[] Split(string str, int firstLineMaxLen, int otherLinesMaxLen, SplitInfo splitInfo)
		{
			var strings = new List<string>();
			var newLineStrings = RegexExtension.CleanSplit(new Regex(splitInfo.NewLineRegexp), str);
			for (var j = 0; j < newLineStrings.Length; j++)
			{
				// Each later piece starts a new line, so it uses otherLinesMaxLen for its first
				// line too.
				if (j == 0) strings.AddRange(InnerSplit(newLineStrings[j], firstLineMaxLen, otherLinesMaxLen, splitInfo));
				else strings.AddRange(InnerSplit(newLineStrings[j], otherLinesMaxLen, otherLinesMaxLen, splitInfo));
			}
			return strings.ToArray();
		}

		private string[] InnerSplit(string str, int firstLineMaxLen, int otherLinesMaxLen, SplitInfo splitInfo)
		{
			var foundStrings = new List<string>();
			var strings = new List<string>();
			var unsplittable = new Regex(splitInfo.UnsplittableRegexp, RegexOptions.IgnoreCase);
			var splitter = new Regex(splitInfo.SplitAtRegexp);

			// With the default "(?!)" pattern, Split returns the whole string as a single part.
			foreach (var part in unsplittable.Split(str))
			{
				if (part == string.Empty) continue;
				if (unsplittable.IsMatch(part)) strings.Add(part);
				else strings.AddRange(RegexExtension.NotCleanSplit(splitter, part));
			}
			var tempString = new StringBuilder();
			int offset = firstLineMaxLen;
			for (int i = 0; i < strings.Count; i++)
			{
				// The limit switches as soon as one line has been emitted, so only that first line
				// uses firstLineMaxLen.
				if (foundStrings.Count > 0) offset = otherLinesMaxLen;
				var part = strings[i];
				if (tempString.Length == 0) // check for empty lines
				{
					// An empty line takes any token that fits. A longer token is either cut below
					// or emitted alone as an over-long line.
					if (part.TrimEnd().Length <= offset) tempString.Append(part);
					else if (splitInfo.SplitUnsplittableStrings)
					{
						// When cutting is allowed, the token is cut at the limit and i--
						// reprocesses the remainder as the next token.
						foundStrings.Add(part.Substring(0, offset));
						strings[i] = part.Substring(offset);
						i--;
					}
					else foundStrings.Add(part);
					continue;
				}
				// Example with limit 7 and "aaa bbb ccc": the tokens are "aaa ", "bbb ", "ccc".
				// "bbb" fits because 4 + 3 = 7, but "ccc" would need 8 + 3, so "aaa bbb" is
				// emitted and "ccc" starts the next line.
				if (tempString.Length + part.TrimEnd().Length <= offset)
				{
					tempString.Append(part);
					continue;
				}
				foundStrings.Add(tempString.ToString());
				tempString.Clear();
				// The current token is retried against the now empty line.
				i--;
			}
			if (tempString.Length > 0) foundStrings.Add(tempString.ToString());
			for (var i = 0; i < foundStrings.Count; i++) foundStrings[i] = foundStrings[i].TrimEnd();
			return foundStrings.ToArray();
		}
	}
    #endregion
}
