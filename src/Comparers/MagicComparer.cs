/*
 * Compares two objects by their ToString text in natural order. Where both texts have a digit at
 * the current position, the digit runs (each with at most one decimal separator) are read as
 * numbers and compared by value. Other characters are compared one at a time, with '!' placed
 * after every other character. The shorter text sorts first when all compared positions match. Two
 * shared static instances expose the comparison as IComparer and as IComparer<string>.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Dorlevio.Utils.Comparers
{
	public class MagicComparer : IComparer
	{
		private class StringMagicComparer : MagicComparer, IComparer<string>
		{
			public int Compare(string x, string y)
			{
				return base.Compare(x, y);
			}
		}

		public static readonly IComparer CommonComparer = new MagicComparer();

		public static readonly IComparer<string> StringComparer = new StringMagicComparer();

		/// <summary>
		/// Both separators are read once, when the instance is built, so the shared static
		/// instances keep the culture that was current at type initialization.
		/// </summary>
		private string currentDecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
		private string invariantDecimalSeparator = CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator;

		/// <summary>
		/// Scans digits from index and accepts only the first current or invariant separator, then
		/// rewrites invariant separators to the current one so Double.TryParse can read the run;
		/// with "." both ways, "12.5.3" at 0 gives "12.5".
		/// </summary>
		private string getNumberString(string str, int index)
		{
			int i;
			var dot = 0;
			for (i = index; i < str.Length; i++)
			{
				if (Char.IsDigit(str, i))
					continue;
				if ((String.Compare(str, i, currentDecimalSeparator, 0, currentDecimalSeparator.Length, true) == 0
						|| String.Compare(str, i, invariantDecimalSeparator, 0, invariantDecimalSeparator.Length, true) == 0)
						&& dot == 0)
				{
					dot++;
					continue;
				}
				break;
			}
			var result = str.Substring(index, i - index);
			if (dot > 0)
				result = result.Replace(invariantDecimalSeparator, currentDecimalSeparator);
			return result;
		}

		public int Compare(object x, object y)
		{
			if (x == y)
				return 0;
			if (x == null)
				return -1;
			if (y == null)
				return 1;

			var xText = x.ToString();
			var yText = y.ToString();
			var xIndex = 0;
			var yIndex = 0;
			while (xIndex < xText.Length && yIndex < yText.Length)
			{
				if (Char.IsDigit(xText, xIndex) && Char.IsDigit(yText, yIndex))
				{
					var str_x = getNumberString(xText, xIndex);
					var str_y = getNumberString(yText, yIndex);


					if (Double.TryParse(str_x, out var number_x) && Double.TryParse(str_y, out var number_y))
					{
						var cmp = number_x.CompareTo(number_y);
						// Runs that are equal as doubles are told apart by their exact decimal value.
						if (cmp == 0 && Decimal.TryParse(str_x, out var decimal_x) && Decimal.TryParse(str_y, out var decimal_y))
							cmp = decimal_x.CompareTo(decimal_y);
						if (cmp != 0)
							return cmp;
					}

					// Each index moves by its own run length, so "007" and "7" compare equal here
					// and the scan goes on.
					xIndex += str_x.Length;
					yIndex += str_y.Length;
				}
				else
				{
					var cmp = _charComparer.Compare(xText[xIndex], yText[yIndex]);
					if (cmp != 0)
						return cmp;

					xIndex++;
					yIndex++;
				}
			}

			// For example "a1" against "a1b" ends with x used up and y not, giving -1.
			if (xIndex == xText.Length)
				if (yIndex == yText.Length)
					return 0;
				else
					return -1;

            return 1;
		}

		private IComparer<char> _charComparer = new ExplorerStyleCharComparer();

		private class ExplorerStyleCharComparer : IComparer<char>
		{
			public int Compare(char x, char y)
			{
				// For example, "a!" sorts after "az"; any other pair of characters is compared by
				// code value, so case matters.
				if (x == '!')
				{
					if (y == '!')
						return 0;

					return 1;
				}
				else if (y == '!')
				{
					if (x == '!')
						return 0;

					return -1;
				}

				return x.CompareTo(y);
			}
		}
	}
}
