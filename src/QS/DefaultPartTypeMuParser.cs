/*
 * Resolves the unit after a per-part count to one of five shared PartTypeMu instances: assembly,
 * detail, lot, month or production. TryParse strips tabs and spaces, TryParseInternal lowercases
 * the text and looks it up in the alias table, and hits are cached under the stripped text. The
 * production unit is recognised but refused: it returns null with an error pointing to the
 * assembly unit, and it is never cached.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Dorlevio.Utils.QS {

  public class DefaultPartTypeMuParser : IPartTypeMuParser {

    #region Fields
    private readonly ConcurrentDictionary<string, PartTypeMu> _cache = new ConcurrentDictionary<string, PartTypeMu>();

    private static readonly PartTypeMu _assemblingMu = new PartTypeMu("сб.", false);
    private static readonly PartTypeMu _detailMu = new PartTypeMu("дет.", false);
    private static readonly PartTypeMu _productionMu = new PartTypeMu("изд.", true);
    private static readonly PartTypeMu _lotMu = new PartTypeMu("парт.", false);
    private static readonly PartTypeMu _monthMu = new PartTypeMu("мес.", false);

    /// <summary>
    /// Keys must be lowercase because TryParseInternal lowercases before lookup. The second group
    /// of assembly keys cannot equal the first, since the initializer calls Add and a duplicate key
    /// would throw, so they are look-alike spellings of the same unit. The month unit matches only
    /// with its dot.
    /// </summary>
    protected readonly Dictionary<string, PartTypeMu> _measureUnits = new Dictionary<string, PartTypeMu>() {
      { "сб", _assemblingMu },
      { "сб.", _assemblingMu },
      { "cб", _assemblingMu },
      { "cб.", _assemblingMu },
      { "сборку", _assemblingMu },
      { "сборки", _assemblingMu },
      { "сборок", _assemblingMu },
      { "cборку", _assemblingMu },
      { "cборки", _assemblingMu },
      { "cборок", _assemblingMu },

      { "д", _detailMu },
      { "д.", _detailMu },
      { "дет", _detailMu },
      { "дет.", _detailMu },
      { "деталь", _detailMu },
      { "детали", _detailMu },
      { "деталей", _detailMu },

      { "п", _lotMu },
      { "п.", _lotMu },
      { "пар", _lotMu },
      { "пар.", _lotMu },
      { "парт", _lotMu },
      { "парт.", _lotMu },
      { "партию", _lotMu },
      { "партия", _lotMu },
      { "партий", _lotMu },

      { "мес.", _monthMu },

      { "изд", _productionMu },
      { "изд.", _productionMu },


    };
    #endregion

    #region IPartTypeMuParser
    public virtual PartTypeMu TryParse(string str, out string error) {
      error = null;
      {
        PartTypeMu result;
        if (_cache.TryGetValue(str, out result)) {
          return result;
        }
      }

      str = str.Replace('\t', ' ').Replace(" ", string.Empty);
      PartTypeMu mu = TryParseInternal(str);
      if (mu != null) {
        // Reference comparison works here because the table returns the same instance that
        // _productionMu holds, and PartTypeMu defines no == operator.
        if (mu != _productionMu) {
          _cache[str] = mu;
          return mu;
        }
        error = "Недопустимая единица изменерения \"изд.\", используйте \"сб.\"";
      }
      else {
        error = string.Format("Неизвестная единица измерения {0}", str);
      }
      return null;
    }
    #endregion IPartTypeMuParser

    #region Methods
    /// <summary>
    /// Example: " Сб. " arrives as "Сб.", lowercases to "сб." and maps to _assemblingMu. A miss
    /// returns null, and TryParse turns that into the unknown-unit error.
    /// </summary>
    protected virtual PartTypeMu TryParseInternal(string mu) {
      string lMu = mu.ToLower();
      if (!_measureUnits.ContainsKey(lMu)) {
        return null;
      }
      return _measureUnits[lMu];
    }
    #endregion Methods
  }
}
