/*
 * Static entry point for turning quantity strings into IQty values and back, plus plain double
 * formatting and rate comparison. Parsing and quantity formatting go through the single shared
 * QuantityParser, with an optional preferred unit (Mu) and a culture. Bare doubles are rounded and
 * printed with FormatString. Failed parses come back from TryParse as null plus an error text,
 * which Parse turns into an exception.
 */
using System;
using System.Globalization;

namespace Dorlevio.Utils.QS
{
    public static class Qty
    {
        /// <summary>
        /// One shared parser instance serves every Parse and quantity ToString overload, so all of
        /// them follow the same unit and part-type rules.
        /// </summary>
        public static readonly IQuantityParser QuantityParser = new DefaultQuantityParser(Mu.Parser, new DefaultPartTypeMuParser());

        /// <summary>
        /// Decimal places
        /// </summary>
        public static int Precision { get { return Config.AmountDigits; } }

        /// <summary>
        /// Decimal places
        /// </summary>
        public static int FactorPrecision { get { return Config.FactorDigits; } }

        public static IQty Parse(string qty, Mu prefMu)
        {
            string error;
            // TryParse signals failure by returning null and filling error, instead of throwing.
            IQty result = QuantityParser.TryParse(qty, prefMu, out error);

            if (result != null)
                return result;

            // The parser's error text becomes the exception message, so callers see why the input
            // was rejected.
            throw new ArgumentException(error);
        }

        public static IQty Parse(string qty, string prefMu)
        {
            string error;
            // Surrounding spaces and dots are stripped from the unit name first, so "kg." is
            // parsed as "kg".
            Mu preMu = Mu.Parse(prefMu.Trim(' ', '.'));
            IQty result = QuantityParser.TryParse(qty, preMu, out error);

            if (result != null)
                return result;

            throw new ArgumentException(error);
        }

        public static IQty Parse(string qty)
        {
            // A null preferred unit is passed on to the parser.
            return Parse(qty, (Mu)null);
        }

        public static string ToString(IQty qty)
        {
            return ToString(qty, CultureInfo.CurrentCulture);
        }
        public static string ToString(IQty qty, int digit)
        {
            return ToString(qty, CultureInfo.CurrentCulture, digit);
        }

        public static string ToString(IQty qty, CultureInfo cultureInfo)
        {
            return ToString(qty, (Mu)null, cultureInfo);
        }

        public static string ToString(IQty qty, CultureInfo cultureInfo, int digit)
        {
            return ToString(qty, (Mu)null, cultureInfo, digit);
        }

        public static string ToString(IQty qty, Mu prefMu)
        {
            return ToString(qty, prefMu, CultureInfo.CurrentCulture);
        }

        public static string ToString(IQty qty, Mu prefMu, CultureInfo cultureInfo)
        {
            return QuantityParser.ToString(qty, prefMu, cultureInfo);
        }

        public static string ToString(IQty qty, Mu prefMu, CultureInfo cultureInfo, int digit)
        {
            return QuantityParser.ToString(qty, digit, prefMu, cultureInfo);
        }

        public static string ToString(IQty qty, string prefMu)
        {
            return ToString(qty, prefMu, CultureInfo.CurrentCulture);
        }

        public static string ToString(IQty qty, string prefMu, CultureInfo cultureInfo)
        {
            Mu preMu = Mu.Parse(prefMu);
            return QuantityParser.ToString(qty, preMu, cultureInfo);
        }

        public static string ToString(double amount)
        {
            return ToString(amount, CultureInfo.CurrentCulture);
        }

        public static string ToString(double amount, CultureInfo cultureInfo)
        {
            // Rounding to Precision (7) comes before formatting, so at most seven decimals appear.
            return Math.Round(amount, Precision).ToString(FormatString, cultureInfo);
        }

        public static string ToString(int digit, double amount, CultureInfo cultureInfo)
        {
            return Math.Round(amount, digit).ToString(FormatString, cultureInfo);
        }

        /// <summary>
        /// With FactorPrecision 7 this is "0.#######": at least one integer digit and up to seven
        /// decimals, with trailing zeros dropped, so 2.50 prints as "2.5".
        /// </summary>
        public static readonly string FormatString = "0." + new string('#', FactorPrecision);

        public static double RoundSignigicantDigits(this double d, int digits)
        {
            // Scale is the next power of ten above d; for 1234.5, Log10 is about 3.09, so scale is
            // 10^4 and the result is 10000 × Round(0.12345, 2), which is 1200.
            double scale = Math.Pow(10, Math.Floor(Math.Log10(d)) + 1);
            return scale * Math.Round(d / scale, digits);
        }

        internal class Config
        {
            public static readonly int AmountDigits = 7;

            public static readonly int FactorDigits = 7;
        }

        public static bool IsEquivalentRate(IQty qty, IQty other)
        {

            // Two nulls count as equivalent; a single null does not.
            if (qty == null)
                return other == null;
            else if (other == null)
                return false;

            // Rates are compared only when both quantities carry an alternative quantity; a mix of
            // one with and one without is never equivalent.
            if (qty.HasAlternativeQty)
            {
                if (!other.HasAlternativeQty)
                    return false;

                // compare with factor
                double thisRate = qty.GetRate();
                double otherRate = other.GetRate();
                int digit = Config.FactorDigits;

                // Both rates are rounded to seven digits before comparing, so 0.33333333 and
                // 0.33333329 both become 0.3333333 and match.
                return Math.Round(thisRate, digit)==Math.Round(otherRate,digit);
            }
            else
            {
                // If neither quantity has an alternative quantity, they count as equivalent
                // whatever their amounts.
                return !other.HasAlternativeQty ;
            }
        }

    }
}
