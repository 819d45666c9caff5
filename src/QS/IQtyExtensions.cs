/*
 * Adds an extension that rebuilds a quantity by parsing only its amount's text.
 */
namespace Dorlevio.Utils.QS {
  #region IQty
  public static class IQty_Exntensions {
    public static IQty WithoutMu(this IQty qty) {
      // Nothing from qty except Amount's string form reaches Parse.
      return Qty.Parse(qty.Amount.ToString());
    }
  }
  #endregion IQty
}
