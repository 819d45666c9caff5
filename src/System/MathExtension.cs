using System;

namespace System
{
    /// <summary>
    /// Display rounding: values with magnitude 1 or more keep two decimals, and values below 1 keep
    /// the digits up to the first significant one plus one more.
    /// </summary>
    public static class MathExtension
    {
        public static double Round(this double value)
        {
            if (value == 0)
                return value;
            if (value >= 1 || value <= -1)
                return Math.Round(value, 2, MidpointRounding.AwayFromZero);
            // For |value| < 1, GetCountDigit returns the number of decimals to keep, at most the 15
            // that Math.Round takes for a double. For example, 0.0345m becomes 0.035 because halves
            // round away from zero.
            return Math.Round(value, Math.Min(GetCountDigit(value), 15), MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Counts the digits of the N20 text up to and including the first non-zero digit. The
        /// integer "0" is counted too, so the count equals the decimals needed to reach one digit
        /// past the first significant one. Signs, separators and the decimal point are skipped. A
        /// value whose N20 text is all zeros gives the count of all its digits.
        /// </summary>
        private static int GetCountDigit(double value)
        {
            var countDigit = 0;
            var i = 0;
            var str = value.ToString("N20");
            var isFounded = false;
            while (!isFounded && i < str.Length)
            {
                if (!Char.IsDigit(str[i]))
                {
                    i = i + 1;
                    continue;
                }
                if (int.Parse(str[i].ToString()) > 0)
                    isFounded = true;
                countDigit++;
                i++;
            }
            return countDigit;
        }

        public static decimal Round(this decimal value)
        {
            if (value == 0)
                return value;
            if (value >= 1 || value <= -1)
                return Math.Round(value, 2, MidpointRounding.AwayFromZero);
            return Math.Round(value, GetCountDigit(value), MidpointRounding.AwayFromZero);
        }

        private static int GetCountDigit(decimal value)
        {
            var countDigit = 0;
            var i = 0;
            var str = value.ToString("N20");
            var isFounded = false;
            while (!isFounded && i < str.Length)
            {
                if (!Char.IsDigit(str[i]))
                {
                    i = i + 1;
                    continue;
                }
                if (int.Parse(str[i].ToString())>0)
                    isFounded = true;
                countDigit++;
                i++;
            }
            return countDigit;
        }
    }
}
