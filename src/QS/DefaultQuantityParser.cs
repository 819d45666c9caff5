/*
 * Parses quantity text such as "7 кг", "5 шт.(2 кг)" or "10 шт. на 2 сб." into IQty objects, and
 * formats them back relative to a preferred unit. The constructor builds one regex in which each
 * template is a named alternative. TryParse matches that regex, copies the captures into a
 * QtySurrogate and lets the matched template adjust them. TryParseInternal then builds a
 * SimpleQty, a QtyWithAlternative pair or a MultyQty, using the injected unit and part-type
 * parsers. Successful results are cached per input and preferred unit.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Dorlevio.Utils.QS {

  public class DefaultQuantityParser : IQuantityParser {

    #region Fields

    /// <summary>
    /// Keyed by the raw input and the preferred unit exactly as passed in. Tuple equality calls
    /// Mu.Equals, which compares names, and only successful parses are stored.
    /// </summary>
    private readonly ConcurrentDictionary<Tuple<string, Mu>, IQty> _cache = new ConcurrentDictionary<Tuple<string, Mu>, IQty>();
    protected readonly IMuParser _muParser;
    protected readonly IPartTypeMuParser _partTypeMuParser;
    private readonly string _regExPattern;
    /// <summary>
    /// Read from the current culture on each use. The alternate separator is whichever of "." and
    /// "," the culture does not use, so under a "," culture the input "1.5" becomes "1,5" before
    /// double.TryParse, which reads that same culture.
    /// </summary>
    private static string _decimalSeparator {
      get {
        return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
      }
    }

    private static string _altarnateSeparator {
      get {
        return _decimalSeparator == "." ? "," : ".";
      }
    }

    /// <summary>
    /// Name is also the regex group name that shows which template matched. Pattern uses {0} for
    /// amount and unit, {1} for the alternate amount and unit, and {2} for the per-part count and
    /// unit. Order sets the template's place in the alternation.
    /// </summary>
    protected interface IParsingTemplate {
      string Name { get; }
      string Pattern { get; }
      int Order { get; }

      void AfterParse(QtySurrogate surrogate, DefaultQuantityParser parser);
    }

    protected class ParsingTemplate: IParsingTemplate {
      private readonly string _name;
      private readonly string _pattern;
      private readonly int _order;
      private readonly Action<QtySurrogate, DefaultQuantityParser> _afterParse;

      public ParsingTemplate(string name, string pattern, int order)
        : this(name, pattern, order, (s, p) => { }) { }

      public ParsingTemplate(string name, string pattern, int order, Action<QtySurrogate, DefaultQuantityParser> afterParse) {
        _name = name;
        _pattern = pattern;
        _order = order;
        _afterParse = afterParse;
      }

      public string Name {get { return _name; }}
      public string Pattern {get { return _pattern; }}
      public int Order { get { return _order; } }

      public void AfterParse(QtySurrogate surrogate, DefaultQuantityParser parser) {
        _afterParse(surrogate, parser);
      }
    }

    protected class QtySurrogate {
      public string Amount { get; set; }
      public string Mu { get; set; }

      public string AltAmount { get; set; }
      public string AltMu { get; set; }

      public string PerCount { get; set; }
      public string PartTypeMu { get; set; }
    }

    #endregion

    #region Properties

    protected virtual List<IParsingTemplate> Templates { get { return _templates; } }

    /// <summary>
    /// Examples: "10 шт. на 2 сб." matches P1, "3 шт/2 сб." P2, "5 шт.(2 кг)" P3, and "7 кг" P4.
    /// The order of this list does not matter, because CompileRegExPattern sorts by Order and so
    /// tries the catch-all P4 last.
    /// </summary>
    private List<IParsingTemplate> _templates = new List<IParsingTemplate>() {
      new ParsingTemplate("P1", "{0} на {2}", 1),
      new ParsingTemplate("P3", "{0}({1})", 3),
      new ParsingTemplate("P4", "{0}", 4),
      new ParsingTemplate("P2", "{0}/{2}", 2, (s, p)=> {
        string error;
        // If the text after the slash is not an accepted part-type unit, the right side moves into
        // the alternate fields. So "3 кг/2 м" becomes 3 kg with an alternate of 2 m rather than a
        // per-part quantity.
        if(p._partTypeMuParser.TryParse(s.PartTypeMu, out error) == null) {
          s.AltAmount = s.PerCount;
          s.AltMu = s.PartTypeMu;
          s.PerCount = string.Empty;
          s.PartTypeMu = string.Empty;
        }
      })
    };

    #endregion

    public DefaultQuantityParser(IMuParser muParser, IPartTypeMuParser partTypeMuParser) {
      if (muParser == null) {
        throw new ArgumentNullException("muParser");
      }
      if (partTypeMuParser == null) {
        throw new ArgumentNullException("partTypeMuParser");
      }
      _muParser = muParser;
      _partTypeMuParser = partTypeMuParser;
      _regExPattern = CompileRegExPattern();
    }
    
    #region IQtyParser

    public virtual IQty TryParse(string str, Mu prefMu, out string error) {
      error = null;

      if (string.IsNullOrEmpty(str)) {
        error = "Количество не задано.";
        return null;
      }

      // кеширование
      Tuple<string, Mu> key = new Tuple<string, Mu>(str, prefMu);
      {
        IQty cachedQty;
        if(_cache.TryGetValue(key, out cachedQty)) {
          return cachedQty;
        }  
      }

      // This runs after the cache key is built, so a null preference and Mu.Default are cached as
      // separate entries.
      prefMu = prefMu ?? Mu.Default;

      // Text that matches no alternative leaves every group empty, so parsing later fails at the
      // amount with a not-a-number error.
      var match = Regex.Match(str, _regExPattern, RegexOptions.Compiled | RegexOptions.IgnoreCase);
      Func<string, string> replace = x=> x.Replace(_altarnateSeparator, _decimalSeparator);
      // An empty Mu group takes the preferred unit's Name. For "5" with no preference this is
      // "шт.", which the unit parser strips to the key "шт".
      QtySurrogate surrogate = new QtySurrogate {
        Amount = replace(match.Groups["Amount"].Value), 
        Mu     = string.IsNullOrEmpty(match.Groups["Mu"].Value) ? prefMu.Name : match.Groups["Mu"].Value,

        AltAmount = replace(match.Groups["AltAmount"].Value),
        AltMu     = match.Groups["AltMu"].Value,

        PerCount     = replace(match.Groups["PerCount"].Value),
        PartTypeMu   = match.Groups["PartTypeMu"].Value,
      };

      // The templates are alternatives of one regex, so at most one template group succeeds, and
      // the loop order cannot change which AfterParse runs.
      foreach (var template in Templates) {
        if (match.Groups[template.Name].Success) {
          template.AfterParse(surrogate, this);
          break;
        }
      }

      var qty = TryParseInternal(surrogate, out error);
      if (qty == null) {
        error = string.Format("Неверное количество '{0}'. {1}", str, error);
      } else {
        // было бы логично добавлять кешировать не только qty но и error. 
        // но наш DefaultQuantityParser всегда возвращает один и тот же error.
        _cache[key] = qty;
      }
      return qty;
    }
    #endregion

    #region Methods
    /// <summary>
    /// Placeholders become _0_/_1_/_2_ markers first, so Regex.Escape can turn the template's
    /// literal text, such as its spaces and parentheses, into literals. Each marker then expands to
    /// its capture groups. Each template is wrapped in a group named after it, and the templates
    /// are joined with | in Order.
    /// </summary>
    protected virtual string CompileRegExPattern() {
      StringBuilder regEx = new StringBuilder();
      foreach (var template in Templates.OrderBy(p=> p.Order)) {
        if (regEx.Length > 0) {
          regEx.Append('|');
        }
        
        regEx.Append("(?<");
        regEx.Append(template.Name);
        regEx.Append(">");

        string pattern = template.Pattern.Replace("{0}", "_0_").Replace("{1}", "_1_").Replace("{2}", "_2_");

        // Each side captures an amount (an optional non-digit prefix, then digits, dots and
        // commas) and a unit made of any characters except $. The greedy unit gives back text only
        // until the rest of the template, such as " на " or "(", can match.
        pattern = Regex.Escape(pattern)
          .Replace("_0_", @"\s*(?<Amount>[^\d]*[\d\.,]+)\s*(?<Mu>[^$]*)\s*")
          .Replace("_1_", @"\s*(?<AltAmount>[^\d]*[\d\.,]+)\s*(?<AltMu>[^$]*)\s*")
          .Replace("_2_", @"\s*(?<PerCount>[^\d]*[\d\.,]+)\s*(?<PartTypeMu>[^$]*)\s*")
          ;
        regEx.Append(pattern);
        
        regEx.Append(")");
      }
      return regEx.ToString();
    }

    protected virtual IQty TryParseInternal(QtySurrogate surrogate, out string error) {
      
      error = null;

      // Without an alternate or per-part value the result is a SimpleQty. An alternate amount
      // takes precedence over a per-part count. In every case the main amount and unit are parsed
      // first.
      if (string.IsNullOrEmpty(surrogate.AltAmount) && string.IsNullOrEmpty(surrogate.PerCount)) {
        return ParseQty(surrogate.Amount, surrogate.Mu, out error);
      }

      if(!string.IsNullOrEmpty(surrogate.AltAmount)) {
        var qty = ParseQty(surrogate.Amount, surrogate.Mu, out error);
        if (qty == null) {
          return null;
        }

        var altQty = ParseQty(surrogate.AltAmount, surrogate.AltMu, out error);
        if (altQty == null) {
          return null;
        }

        return ParseQtyWithAlternate(qty, altQty, out error);
      }

      if(!string.IsNullOrEmpty(surrogate.PerCount)) {
        var qty = ParseQty(surrogate.Amount, surrogate.Mu, out error);
        if (qty == null) {
          return null;
        }
        return ParsePerQty(qty, surrogate.PerCount, surrogate.PartTypeMu, out error);
      }

      error = "Строка не удовлетворяет шаблону.";
      return null;
    }

    protected virtual IQty ParseQty(string amountCapture, string muCapture, out string error) {
      error = null;

      double amount;
      if (!double.TryParse(amountCapture, out amount)) {
        error = string.Format("{0} - не является числом.", amountCapture);
        return null;
      }

      if (string.IsNullOrEmpty(muCapture)) {
        error = string.Format("Не задана единица измерения для количества '{0}'.", amountCapture);
        return null;
      }

      var mu = _muParser.TryParse(muCapture, out error);
      if (mu == null) {
        return null;
      }
      return new SimpleQty(amount, mu);
    }

    protected virtual IQty ParseQtyWithAlternate(IQty qty1, IQty qty2, out string error) {
      error = null;

      // Mu equality is by name. The same unit twice is accepted only with equal amounts and
      // returns the first quantity alone, so "2 кг(2 кг)" gives 2 kg while "2 кг(3 кг)" is an
      // error.
      if(qty1.Mu == qty2.Mu) {
        if(qty1.Amount == qty2.Amount) {
          return qty1;
        }
        error = "Заданы разные величины для одной и той же единицы измерения.";
        return null;
      }
      return new QtyWithAlternative(qty1) { Alternative = new QtyWithAlternative(qty2) };
    }

    protected virtual IQty ParsePerQty(IQty qty, string perCountCapture, string partTypeMuCapture, out string error) {
      error = null;

      int perCount;
      // The per-part count must be a whole number, so "2,5" fails here even though the main amount
      // may be fractional.
      if (!int.TryParse(perCountCapture, out perCount)) {
        error = string.Format("{0} - не является целым числом.", perCountCapture);
        return null;
      }

      PartTypeMu partTypeMu = _partTypeMuParser.TryParse(partTypeMuCapture, out error);
      if(partTypeMu == null) {
        return null;
      }

      return new MultyQty(qty.Amount, qty.Mu, perCount, partTypeMu);
    }


    /// <summary>
    /// Drops the unit the caller prefers. With prefMu "шт.", 5 pieces prints as "5", a per-part
    /// quantity as "5/2 сб.", and a pair led by pieces as "5(2 кг)", which TryParse reads back
    /// given the same preference. If prefMu matches only the alternate, the alternate's unit is
    /// dropped instead. A null or unmatched prefMu falls back to the quantity's own ToString.
    /// </summary>
    public string ToString(IQty qty, Mu prefMu, CultureInfo cultureInfo) {
      if (qty == null) {
        return null;
      }

      if (prefMu == null) {
        return qty.ToString(cultureInfo);
      }

      if (!qty.HasAlternativeQty) {
        if (prefMu != qty.Mu) {
          return qty.ToString(cultureInfo);
        }

        if (!qty.IsPartial) {
          return Qty.ToString(qty.Amount, cultureInfo);
        }
        else {
          return string.Format("{0}/{1}", Qty.ToString(qty.Amount, cultureInfo), qty.GetPartQty());
        }
      }

      var alternativeQty = qty.GetAlternativeQty();
      if (prefMu != qty.Mu) {
        if (prefMu != alternativeQty.Mu) {
          return qty.ToString(cultureInfo);
        }

        return string.Format("{0} {1}({2})", Qty.ToString(qty.Amount, cultureInfo), qty.Mu, Qty.ToString(alternativeQty.Amount, cultureInfo));
      }
      else {
        return string.Format("{0}({1} {2})", Qty.ToString(qty.Amount, cultureInfo), Qty.ToString(alternativeQty.Amount, cultureInfo), alternativeQty.Mu);
      }
    }


    /// <summary>
    /// Chooses the same forms as the overload above, but passes each amount through
    /// Qty.RoundSignigicantDigits with digit first.
    /// </summary>
    public string ToString(IQty qty, int digit, Mu prefMu, CultureInfo cultureInfo) {
      if (qty == null) {
        return null;
      }

      if (prefMu == null) {
        return qty.ToString(digit);
      }

      if (!qty.HasAlternativeQty) {
        if (prefMu != qty.Mu) {
          return qty.ToString(digit);
        }

        if (!qty.IsPartial) {
          return Qty.ToString(Qty.RoundSignigicantDigits(qty.Amount, digit), cultureInfo);
        } else {
          return string.Format("{0}/{1}", Qty.ToString(Qty.RoundSignigicantDigits(qty.Amount, digit), cultureInfo), qty.GetPartQty());
        }
      }

      var alternativeQty = qty.GetAlternativeQty();
      if (prefMu != qty.Mu) {
        if (prefMu != alternativeQty.Mu) {
          return qty.ToString(digit);
        }

        return string.Format("{0} {1}({2})", Qty.ToString(Qty.RoundSignigicantDigits(qty.Amount, digit), cultureInfo), qty.Mu, Qty.ToString(Qty.RoundSignigicantDigits(alternativeQty.Amount, digit), cultureInfo));
      } else {
        return string.Format("{0}({1} {2})", Qty.ToString(Qty.RoundSignigicantDigits(qty.Amount, digit), cultureInfo), Qty.ToString(Qty.RoundSignigicantDigits(alternativeQty.Amount, digit), cultureInfo), alternativeQty.Mu);
      }
    }
    #endregion Methods
  }
}
