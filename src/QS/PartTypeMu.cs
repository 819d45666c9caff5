/*
 * A per-part unit name with a flag that marks the production unit. Equality needs both name and
 * flag, and hashing by name alone stays consistent because equal values share a name.
 */
namespace Dorlevio.Utils.QS {
  public class PartTypeMu {

    #region Fields
    public readonly string Name;
    public readonly bool IsProduction;
    #endregion Fields

    public PartTypeMu(string name, bool isProduction) {
      this.Name = name;
      this.IsProduction = isProduction;
    }

    #region overrides
    public override string ToString() {
      return Name;
    }

    public override bool Equals(object obj) {
      var mu = obj as PartTypeMu;
      return mu != null && Name == mu.Name && IsProduction == mu.IsProduction; ;
    }

    public override int GetHashCode() {
      return Name.GetHashCode();
    }
    #endregion overrides
  }
}
