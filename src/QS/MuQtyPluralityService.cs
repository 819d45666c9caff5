/*
 * Picks a unit form for a count by Russian plural rules. 1 and 21 take Name; 2–4, 22 and fractions
 * such as 1.5 take TwoUnitsName; 0, 5–20 and 25 take FiveUnitsName.
 */
namespace Dorlevio.Utils.QS {
  #region MuQtyPluralityService
  class MuQtyPluralityService: IMuQtyPluralityService {
    private static int GetLastDigit(int count) { return count % 10; }

    public string GetMuPlurality(double count, Mu mu) {
      var i = (int)count;
      if (i != count) {
        return mu.TwoUnitsName;
      }

      if (i % 100 > 4 && i % 100 < 21) {
        return mu.FiveUnitsName;
      }
      int lastDigit = GetLastDigit(i);
      if (lastDigit == 1) {
        return mu.Name;
      }

      if (lastDigit > 1 && lastDigit < 5) {
        return mu.TwoUnitsName;
      }

      return mu.FiveUnitsName;
    }
  }
  #endregion

}
