namespace Dorlevio.Utils.ConsCodes
{
	/// <summary>
	/// The kind of a parsed designation, from composite and simple complex groups to Empty and
	/// Other for values that match no known form.
	/// </summary>
	public enum ConsCodeType
	{
		/// <summary>
		/// СЧ с композитными группами
		/// </summary>
		ComplexWithComplexGroups,
		/// <summary>
		/// СЧ с исходными группами
		/// </summary>
		ComplexWithSimpleGroups,
		/// <summary>
		/// Обычная
		/// </summary>
		Simple,
		/// <summary>
		/// Специальная
		/// </summary>
		Special,
		/// <summary>
		/// Предварительное извещение
		/// </summary>
		PreliminatyNotification,
		/// <summary>
		/// Оснастка
		/// </summary>
		Osnastka,
		/// <summary>
		/// Стенд
		/// </summary>
		Stend,
		/// <summary>
		/// СЧ-эспд
		/// </summary>
		ESPDConsCode,
		/// <summary>
		/// Пустая СЧ сохронилась
		/// </summary>
		Empty,
		/// <summary>
		/// Не опозналась ни в одну из существующих
		/// </summary>
		Other
	}
}
