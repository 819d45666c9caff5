/*
 * One quantity given in two units, such as 5 pieces that are also 2 kg, held as two
 * QtyWithAlternative objects that point at each other. The Alternative setter keeps that link
 * mutual, and a pair prints as "5 шт.(2 кг)". Equality and hashing treat a pair the same from
 * either side.
 */
using System;
using System.Globalization;

namespace Dorlevio.Utils.QS {

  #region QtyWithAlternative

  public class QtyWithAlternative : BaseQty {
    private QtyWithAlternative _alternative;

    /// <summary>
    /// Reading throws InvalidOperationException while the object is unpaired; HasAlternativeQty and
    /// GetAlternativeQty read the field instead.
    /// </summary>
    public QtyWithAlternative Alternative {
      get {
        if (_alternative == null) {
          throw new InvalidOperationException();
        }
        return _alternative;
      }
      // Recursion ends at the equality check. a.Alternative = b points a at b, then sets
      // b.Alternative = a, which calls a.Alternative = b and returns at once. Clearing works the
      // same way, so a.Alternative = null also clears b.
      set {
        if (_alternative == value) {
          return;
        }
        var old = _alternative;
        _alternative = value;
        // The old partner is released, so the pairing stays mutual.
        if (old != null && old._alternative == this) {
          old.Alternative = null;
        }
        if (_alternative != null) {
          _alternative.Alternative = this;
        }
      }
    }

    public QtyWithAlternative(double amount, Mu mu) : base(amount, mu) {
    }

    /// <summary>
    /// Copies only the amount and unit; any alternative or part on the source is not carried over.
    /// </summary>
    public QtyWithAlternative(IQty qty) : base(qty.Amount, qty.Mu) {
    }

    public override bool HasAlternativeQty {
      get { return _alternative != null; }
    }

    public override IQty GetAlternativeQty() {
      return _alternative;
    }

    public override bool IsPartial {
      get { return false; }
    }

    public override PartQty GetPartQty() {
      return null;
    }

    public override string ToString(CultureInfo cultureInfo) {
      if (_alternative == null) {
        return string.Format("{0} {1}", Qty.ToString(Amount, cultureInfo), Mu.ToString(Amount));
      }
      return string.Format("{0} {1}({2} {3})",
                            Qty.ToString(Amount, cultureInfo), Mu.ToString(Amount),
                            Qty.ToString(Alternative.Amount, cultureInfo), Alternative.Mu.ToString(Alternative.Amount)
                            );
    }

    public override string ToString(int digit, CultureInfo cultureInfo) {
      if (_alternative == null) {
        return string.Format("{0} {1}", Qty.ToString(digit, Amount, cultureInfo), Mu.ToString(Amount));
      }
      return string.Format("{0} {1}({2} {3})",
                            Qty.ToString(digit, Amount, cultureInfo), Mu.ToString(Amount),
                            Qty.ToString(digit, Alternative.Amount, cultureInfo), Alternative.Mu.ToString(Alternative.Amount)
                            );
    }

    public override int GetHashCode() {
      var hash = Math.Round(Amount, Qty.Precision).GetHashCode() ^ Mu.GetHashCode();
      if (_alternative == null) {
        return hash;
      }
      // XOR does not depend on order, so a pair and its swapped form hash alike, as Equals
      // requires.
      return hash ^ Math.Round(Alternative.Amount, Qty.Precision).GetHashCode() ^ Alternative.Mu.GetHashCode();
    }

    public override bool Equals(object obj) {
      IQty qty = obj as IQty;
      if (qty == null) {
        return false;
      }
      if (!HasAlternativeQty || !qty.HasAlternativeQty || qty.IsPartial) {
        return false;
      }

      var eQty = qty.GetAlternativeQty();

      var precision = Qty.Precision;
      double amount1 = Math.Round(Amount, precision);
      double amount2 = Math.Round(Alternative.Amount, precision);
      double amount3 = Math.Round(qty.Amount, precision);
      double amount4 = Math.Round(eQty.Amount, precision);

      // Matches in either order, so 5 шт.(2 кг) equals 2 кг(5 шт.). Amounts are rounded to
      // Qty.Precision before the exact comparison.
      return (amount1 == amount3
              && Mu.Equals(qty.Mu)
              && amount2 == amount4
              && Alternative.Mu.Equals(eQty.Mu))
              || (amount1 == amount4
                  && Mu.Equals(eQty.Mu)
                  && amount2 == amount3
                  && Alternative.Mu.Equals(qty.Mu));
    }
  }
  #endregion QtyWithAlternative
}
