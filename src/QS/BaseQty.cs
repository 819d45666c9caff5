/*
 * Base for quantities that carry an amount and a unit, optionally an alternative quantity in
 * another unit, and optionally a split into parts. Subclasses supply the alternative and partial
 * behaviour and the culture-aware formatting; the parameterless ToString overloads forward to them
 * with the current culture. CompareTo looks for a unit the two quantities share, through their
 * main or alternative units, and hands the matching pair to CompareToWithPartial, which scales
 * amounts by part counts before comparing. A unit or ratio mismatch found by this code ends in an
 * ArgumentException rather than an ordering.
 */
using System;
using System.Globalization;

namespace Dorlevio.Utils.QS
{
    public abstract class BaseQty : IQty, IEquatable<IQty>, IComparable<IQty>
    {
        private readonly double _amount;
        private readonly Mu _mu;
        
        public BaseQty(double amount, Mu mu)
        {
            _amount = amount;
            _mu = mu;
        }

        public double Amount => _amount;
        public Mu Mu => _mu;

        public abstract bool HasAlternativeQty { get; }
        public abstract IQty GetAlternativeQty();

        public abstract bool IsPartial { get; }
        public abstract PartQty GetPartQty();

        public override string ToString()
        {
            return ToString(CultureInfo.CurrentCulture);
        }

        public string ToString(int digit)
        {
            return ToString(digit, CultureInfo.CurrentCulture);
        }

        public abstract string ToString(CultureInfo cultureInfo);
        public abstract string ToString(int digit, CultureInfo cultureInfo);

        /// <summary>
        /// Calls Equals(object), the only Equals reachable by name here. Equality is therefore
        /// reference equality unless a derived type overrides Equals(object).
        /// </summary>
        bool IEquatable<IQty>.Equals(IQty other)
        {
            return Equals(other);
        }

        /// <summary>
        /// Tries pairings in order: main with main, then main with the other side's alternative,
        /// then alternative with alternative. The first unit pair that matches decides the result.
        /// No conversion between units is performed; only amounts in a shared unit are compared.
        /// </summary>
        public int CompareTo(IQty other)
        {
            // Neither quantity has an alternative, so their main units must match exactly.
            if (!this.HasAlternativeQty && !other.HasAlternativeQty)
            {
                if (this.Mu != other.Mu)
                    throw new ArgumentException("Попытка сравнить два простых количества, имеющих разные единицы измерения.");
                return CompareToWithPartial(this, other);
            }
            else if (!this.HasAlternativeQty)
            {
                if (this.Mu == other.Mu)
                {
                    return CompareToWithPartial(this, other);
                }
                else
                {
                    // Example: this is 5 m, and other is 10 kg with an alternative of 5 m. The
                    // alternative's unit matches, so 5 m is compared with 5 m and the result is 0.
                    var otherAlternative = other.GetAlternativeQty();
                    if (this.Mu == otherAlternative.Mu)
                        return CompareToWithPartial(this, otherAlternative);
                    throw new ArgumentException("Попытка сравнить два простых количества, имеющих разные единицы измерения.");
                }
            }
            else if (!other.HasAlternativeQty)
            {
                if (this.Mu == other.Mu)
                {
                    return CompareToWithPartial(this, other);
                }
                else
                {
                    var thisAlternative = this.GetAlternativeQty();
                    if (thisAlternative.Mu == other.Mu)
                        return CompareToWithPartial(thisAlternative, other);
                    throw new ArgumentException("Попытка сравнить два простых количества, имеющих разные единицы измерения.");
                }
            }
            else //Both having alternative qty
            {
                var thisAlternative = this.GetAlternativeQty();
                var otherAlternative = other.GetAlternativeQty();

                // Both have alternatives. When the main units agree, the main amounts are
                // compared; the ratio check runs only when the alternative units agree too.
                if (this.Mu == other.Mu)
                {
                    if (thisAlternative.Mu == otherAlternative.Mu)
                    {
                        // The ratio check works like this: 10 kg ≙ 5 m and 4 kg ≙ 2 m both give 2,
                        // so they are comparable, while a ratio of 2.5 would throw. Qty.IsEquivalentRate
                        // rounds the ratios to FactorPrecision decimals.
                        if (!Qty.IsEquivalentRate(this, other))
                            throw new ArgumentException("Попытка сравнить два простых количества, имеющих разные пропорции альтернативных количеств.");
                    }
                    return CompareToWithPartial(this, other);
                }
                else
                {
                    // The main units differ, so the pair is compared in the shared alternative
                    // unit.
                    if (thisAlternative.Mu == otherAlternative.Mu)
                    {
                        if (this.Mu == other.Mu)
                        {
                            if (!Qty.IsEquivalentRate(this, other))
                                throw new ArgumentException("Попытка сравнить два простых количества, имеющих разные пропорции альтернативных количеств.");
                        }
                        return CompareToWithPartial(thisAlternative, otherAlternative);
                    }
                    else
                    {
                        // other and its alternative are swapped, so this quantity's main and
                        // alternative units are matched against the reverse pair. Pairs are mutual, so
                        // the new other's alternative is the original one and its rate is the inverse.
                        otherAlternative = other;
                        other = other.GetAlternativeQty();

                        // After the swap, other holds the original alternative, so this quantity's
                        // main unit is matched against the other's alternative unit.
                        if (this.Mu == other.Mu)
                        {
                            if (thisAlternative.Mu == otherAlternative.Mu)
                            {
                                if (!Qty.IsEquivalentRate(this, other))
                                    throw new ArgumentException("Попытка сравнить два простых количества, имеющих разные пропорции альтернативных количеств.");
                            }
                            return CompareToWithPartial(this, other);
                        }
                        else
                        {
                            if (thisAlternative.Mu == otherAlternative.Mu)
                            {
                                if (this.Mu == other.Mu)
                                {
                                    if (!Qty.IsEquivalentRate(this, other))
                                        throw new ArgumentException("Попытка сравнить два простых количества, имеющих разные пропорции альтернативных количеств.");
                                }
                                // otherAlternative now holds the original other, so this
                                // quantity's alternative is compared with the other's main
                                // quantity.
                                return CompareToWithPartial(thisAlternative, otherAlternative);
                            }
                            throw new ArgumentException("Попытка сравнить два простых количества, имеющих разные единицы измерения.");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Example: x is 6 split into 3 parts and y is 2 whole; x.Amount is compared with 2 * 3 =
        /// 6, giving 0. When both are partial, each amount is divided by its own count, so 6/3 and
        /// 4/2 compare equal.
        /// </summary>
        private static int CompareToWithPartial(IQty x, IQty y)
        {
            if (!x.IsPartial && !y.IsPartial)
                return x.Amount.CompareTo(y.Amount);

            var xp = x.GetPartQty();
            var yp = y.GetPartQty();

            if (x.IsPartial && !y.IsPartial)
                return x.Amount.CompareTo(y.Amount * xp.Count);

            if (!x.IsPartial && y.IsPartial)
                return (x.Amount * yp.Count).CompareTo(y.Amount);

            //Both are partial

            if (!ReferenceEquals(xp.Mu, yp.Mu))
                throw new ArgumentException("Попытка сравнить два частичных количества, имеющих разные единицы измерения частей.");

            // Per-part amounts are compared here. The check above requires both part units to be
            // one and the same Mu object; equal but distinct objects are rejected.
            return (x.Amount/xp.Count).CompareTo(y.Amount/yp.Count);
        }

    }
}
