/*
 * A quantity per part, such as 10 pieces per 2 assemblies: an amount and unit plus a PartQty,
 * never with an alternative. It prints as "10 шт./2 сб." with the unit inflected for the amount.
 * It equals only partial, non-alternative quantities that have the same unit and part and the same
 * amount rounded to Qty.Precision.
 */
using System;
using System.Globalization;

namespace Dorlevio.Utils.QS {
  public class MultyQty: BaseQty {

    #region Fields
    private readonly PartQty _partQty;
    #endregion Fields

    #region .ctor
    public MultyQty(double amount, Mu mu, int perCount, PartTypeMu partTypeMu): this(amount, mu, new PartQty(perCount, partTypeMu)) {
    }

    public MultyQty(double amount, Mu mu, PartQty partQty) : base(amount, mu) {
      // A null part is refused here, so printing, hashing and GetPartQty can all rely on it.
      if (partQty == null) {
        throw new ArgumentNullException("partQty");
      }
      _partQty = partQty;
    }
    #endregion .ctor

    #region IQty
    public override bool HasAlternativeQty {
      get { return false; }
    }

    public override IQty GetAlternativeQty() {
      return null;
    }

    public override bool IsPartial {
      get { return true; }
    }

    public override PartQty GetPartQty() {
      return _partQty;
    }

    public override string ToString(CultureInfo cultureInfo) {
      return string.Format("{0} {1}/{2}", Qty.ToString(Amount, cultureInfo), Mu.ToString(Amount), _partQty);
    }

    public override string ToString(int digit, CultureInfo cultureInfo) {
      return string.Format("{0} {1}/{2}", Qty.ToString(digit, Amount, cultureInfo), Mu.ToString(Amount), _partQty);
    }

    public override int GetHashCode() {
      // Hashing the rounded amount keeps values that Equals treats as equal on one hash.
      return Math.Round(Amount, Qty.Precision).GetHashCode() ^ Mu.GetHashCode() ^ _partQty.GetHashCode();
    }

    public override bool Equals(object obj) {
      var qty = obj as IQty;
      if (qty == null) {
        return false;
      }
      if (!qty.IsPartial || qty.HasAlternativeQty) {
        return false;
      }

      return Math.Round(Amount, Qty.Precision) == Math.Round(qty.Amount, Qty.Precision)
              && Mu.Equals(qty.Mu)
              && _partQty.Equals(qty.GetPartQty())
              ;
    }
    #endregion IQty
  }
}
