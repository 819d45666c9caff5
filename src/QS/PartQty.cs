/*
 * A per-part count and its part-type unit, printed as "2 сб.". Equality needs the same count and
 * an equal PartTypeMu, and the hash combines both.
 */
namespace Dorlevio.Utils.QS {
  public class PartQty {
    public readonly int Count;
    public readonly PartTypeMu Mu;

    public PartQty(int count, PartTypeMu mu) {
      this.Count = count;
      this.Mu = mu;
    }

    public override string ToString() {
      return string.Format("{0} {1}", Count, Mu);
    }

    public override int GetHashCode() {
      return Count.GetHashCode() ^ Mu.GetHashCode();
    }

    public override bool Equals(object obj) {
      var qty = obj as PartQty;
      if (qty == null) {
        return false;
      }
      return Count == qty.Count && Mu.Equals(qty.Mu);
    }
  }
}
