/*
 * Resolves unit text to a Mu through the injected IMuDictionary. Tabs, spaces and dots are
 * stripped before lookup, so "кв. дм" becomes the key "квдм". A found unit is cached under that
 * stripped text; an unknown one gives null and an error that names the stripped text.
 */
using System.Collections.Concurrent;

namespace Dorlevio.Utils.QS {

  public class DefaultMuParser : IMuParser {

    readonly ConcurrentDictionary<string, Mu> _cache = new ConcurrentDictionary<string, Mu>();
    readonly IMuDictionary _measureUnits;

    public DefaultMuParser(IMuDictionary measureUnits) {
      _measureUnits = measureUnits;
    }

    public virtual Mu TryParse(string str, out string error) {
      error = null;

      Mu result;
      if (_cache.TryGetValue(str, out result)) {
        return result;
      }
      str = str.Replace('\t', ' ');
      str = str.Replace(" ", string.Empty);
      str = str.Replace(".", string.Empty);

      var mu = _measureUnits[str];
      if (mu == null) {
        mu = _measureUnits[str.TrimEnd('.')];
      }
      if (mu == null) {
        mu = _measureUnits[str + "."];
      }
      if (mu != null) {
        _cache[str] = mu;
        return mu;
      }
      { 
        error = "Неизвестная единица измерения " + str; 
        return null; 
      }
    }
  }
}
