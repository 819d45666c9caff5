/*
 * A single amount in one unit, such as "7 кг", with no alternative and no part. It prints the
 * amount and then the unit inflected for that amount. It equals another IQty only if that one is
 * also plain and has an equal unit and the same amount once both are rounded to Qty.Precision; the
 * hash uses the same rounded amount.
 */
using System;
using System.Globalization;

namespace Dorlevio.Utils.QS {
  #region SimpleQty
  public class SimpleQty: BaseQty {

    #region .ctor
    public SimpleQty(double amount, Mu mu) : base(amount, mu) {
    }
    #endregion .ctor

    #region Implements
    public override bool HasAlternativeQty {
      get { return false; }
    }

    public override IQty GetAlternativeQty() {
      return null;
    }

    public override bool IsPartial {
      get { return false; }
    }

    public override PartQty GetPartQty() {
      return null;
    }

    public override string ToString(CultureInfo cultureInfo) {
      return string.Format("{0} {1}", Qty.ToString(Amount, cultureInfo), Mu.ToString(Amount));
    }

    public override string ToString(int digit, CultureInfo cultureInfo) {
      return string.Format("{0} {1}", Qty.ToString(digit, Amount, cultureInfo), Mu.ToString(Amount));
    }

    public override int GetHashCode() {
      return Math.Round(Amount, Qty.Precision).GetHashCode() ^ Mu.GetHashCode();
    }

    public override bool Equals(object obj) {
      var qty = obj as IQty;
      if (qty == null) {
        return false;
      }

      return Math.Round(Amount, Qty.Precision) == Math.Round(qty.Amount, Qty.Precision)
              && Mu.Equals(qty.Mu)
              && !qty.HasAlternativeQty
              && !qty.IsPartial;
    }
    #endregion
  }
  #endregion SimpleQty


}
