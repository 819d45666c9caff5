/*
 * A built-in table of units keyed by their normalised spelling: lowercase, with no spaces or dots,
 * the form DefaultMuParser produces before lookup. Each key maps to a Mu whose Name keeps the
 * display spelling, so "кв. дм" is looked up as "квдм" and shown as "кв.дм". The indexer returns
 * null for an unknown key, and the parser turns that into an error.
 */
using System;
using System.Collections.Generic;

namespace Dorlevio.Utils.QS {
  class SimpleMuDictionary: IMuDictionary {

    #region Fields

    /// <summary>
    /// These units use one form for every count, so a unit named "шт." keeps that spelling after 1,
    /// 3 or 25 of them.
    /// </summary>
    private readonly Dictionary<string, Mu> _measureUnits = new Dictionary<string, Mu>
                                                              {
                                                                {"%", new Mu("%")},
                                                                {"ед", new Mu("ед.")},
                                                                {"шт", new Mu("шт.")},
                                                                {"кг", new Mu("кг")},
                                                                {"л", new Mu("л")},
                                                                {"м", new Mu("м")},
                                                                {"квдм", new Mu("кв.дм")},
                                                                {"упак", new Mu("упак.")},
                                                                {"г", new Mu("г")},
                                                                {"кар", new Mu("кар")},
                                                                {"дм", new Mu("дм")},
                                                                {"дескг", new Mu("дес. кг")},
                                                                {"т", new Mu("т")},
                                                                {"пач", new Mu("пач.")},
                                                                {"км", new Mu("км")},
                                                                {"десшт", new Mu("дес. шт.")},
                                                                {"см", new Mu("см")},
                                                                {"компл", new Mu("компл.")},
                                                                {"лист", new Mu("лист")},
                                                                {"тысшт", new Mu("тыс. шт.")},
                                                                {"кор", new Mu("кор.")},
                                                                {"кубдм", new Mu("куб.дм")},
                                                                {"катуш", new Mu("катуш.")},
                                                                {"мм", new Mu("мм")},
                                                              };

    #endregion

    #region  ctor
    /// <summary>
    /// Units with inflected forms are added here. Each gets one shared Mu under every spelling, so
    /// "рулона" and "рулонов" return the same object, which prints by count: 3 рулона, 5 рулонов.
    /// Add throws on a key that is already present, so each spelling must be new.
    /// </summary>
    public SimpleMuDictionary() {
      var rollMu = new Mu("рулон", "рулона", "рулонов");
      _measureUnits.Add("рул", rollMu);
      _measureUnits.Add("рулон", rollMu);
      _measureUnits.Add("рулона", rollMu);
      _measureUnits.Add("рулонов", rollMu);

      // The digit and superscript spellings share one Mu, so "м2" and "м²" compare and print
      // alike.
      var squareMeterMu = new Mu("м²");
      _measureUnits.Add("м2", squareMeterMu);
      _measureUnits.Add("м²", squareMeterMu);

      var cubicMeterMu = new Mu("м³");
      _measureUnits.Add("м3", cubicMeterMu);
      _measureUnits.Add("м³", cubicMeterMu);

      var hankMu = new Mu("бухта", "бухты", "бухт");
      _measureUnits.Add("бухта", hankMu);
      _measureUnits.Add("бухты", hankMu);
      _measureUnits.Add("бухт", hankMu);

      var pairMu = new Mu("пара", "пары", "пар");
      _measureUnits.Add("пара", pairMu);
      _measureUnits.Add("пары", pairMu);
      _measureUnits.Add("пар", pairMu);
        
      var linearMeterMu = new Mu("пог. м");
      _measureUnits.Add("погм", linearMeterMu);
      _measureUnits.Add("пм", linearMeterMu);
    }
    #endregion

    #region IMuDictionary

    /// <summary>
    /// Lowercases the key, so "КГ" finds "кг". A miss leaves result at null. This indexer is
    /// reachable only through IMuDictionary.
    /// </summary>
    Mu IMuDictionary.this[string mu] {
      get {
        Mu result;
        _measureUnits.TryGetValue(mu.ToLower(), out result);
        return result;
      }
    }

    #endregion
  }
}
