using System;

namespace Dorlevio.Utils.QS {

  /// <summary>
  /// Unit of measure with three printed forms for Russian number agreement; equality is by Name
  /// only.
  /// </summary>
  public class Mu {
    #region Публичные поля

    public const string DEFAULT_MU = "шт";

    /// <summary>
    /// Парсер единиц Измерениий
    /// </summary>
    public static readonly IMuParser Parser = new DefaultMuParser(new SimpleMuDictionary()); 
    public static readonly IMuQtyPluralityService MuQtyPluralityService = new MuQtyPluralityService();

    public readonly string Name;
    public readonly string TwoUnitsName;
    public readonly string FiveUnitsName;

    /// <summary>
    /// "шт" resolves to the unit named "шт." through the dictionary.
    /// </summary>
    public static readonly Mu Default = Mu.Parse(DEFAULT_MU);
    public static readonly Mu DefaultPercent = Mu.Parse("%");

    #endregion Публичные поля

    #region Конструкторы

    public static Mu Parse(string mu) {
      string error = null;
      var result = Parser.TryParse(mu, out error);
      if(result != null) {
        return result; 
      }
      // Unknown units throw with the parser's message instead of returning null.
      throw new ArgumentException(error, "mu");
    } 


    /// <summary>
    /// Создает единицу измерения на основе одного строкового представления, используемого для любого количества предметов
    /// </summary>
    /// <param name="name">Строка для одного предмета</param>
    public Mu(string name)
      : this(name, name, name) {
    }

    /// <summary>
    /// Создает единицу измерения на основе трех строковых представлений: для одного предмета, для двох, трех и четырех предметов и для пяти предметов
    /// </summary>
    /// <param name="name">Строка для одного предмета</param>
    /// <param name="twoUnitsName">Строка для двух, трех и четырех предметов</param>
    /// <param name="fiveUnitsName">Строка для пяти-двадцати предметов</param>
    public Mu(string name, string twoUnitsName, string fiveUnitsName) {
      this.Name = name;
      this.TwoUnitsName = twoUnitsName;
      this.FiveUnitsName = fiveUnitsName;
    }

    #endregion Конструкторы

    #region Публичные методы

    /// <summary>
    /// Picks the form for the amount, e.g. 1 рулон, 3 рулона, 5 рулонов.
    /// </summary>
    public string ToString(double qty) {
      return MuQtyPluralityService.GetMuPlurality(qty, this);
    }

    #endregion Публичные методы

    #region Переопределения

    public override string ToString() { return Name; }

    public override bool Equals(Object obj) {
      var mu = obj as Mu;
      // Plural forms are ignored, so two Mu with the same Name are equal.
      return (mu != null && Name == mu.Name);
    }

    public override int GetHashCode() {
      return Name.GetHashCode();
    }

    #endregion Переопределения

    #region static operator
    public static bool operator ==(Mu mu1, Mu mu2) {
      // The object casts avoid recursing into this operator when checking for null.
      if ((object)mu1 == null) {
        return (object)mu2 == null;
      }
      return mu1.Equals(mu2);
    }

    public static bool operator !=(Mu mu1, Mu mu2) {
      if ((object)mu1 == null) {
        return (object)mu2 != null;
      }
      return !mu1.Equals(mu2);
    }
    #endregion STATIC OPERATOR

  }
}
