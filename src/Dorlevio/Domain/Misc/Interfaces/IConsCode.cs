using System;

namespace Dorlevio.Domain.Misc.Interfaces
{
	/// <summary>
	/// Сборочный чертеж
	/// </summary>
	public interface IConsCode
	{
		/// <summary>
		/// Предприятие ПШЕНИЦО-цеха-предприятия
		/// </summary>
		string Production { get; }

		/// <summary>
		/// Первая цифра (сб.гр.6.)
		/// </summary>
		int ComplexGroup { get; }

		/// <summary>
		/// Вторая и третья цифра СЧ (3.СБ.4)
		/// </summary>
		int Group { get; }

		/// <summary>
		/// Четвертый и пятый СЧ (3СБ.4.)
		/// </summary>
		int Number { get; }

		/// <summary>
		/// Шестой знак для всех СЧ (3СБ.4.2)
		/// </summary>
		int Modification { get; }

		/// <summary>
		/// 7ой знак A, B, C для изделия, цеха, предприятия, соответственно (3СБ.4.2.C)
		/// </summary>
		int PartNumber { get; }

		/// <summary>
		/// Производство без предприятия ПРОИЗВОДСТВО-пшеницо
		/// </summary>
		string WOProduction { get; }

		/// <summary>
		/// Имя типа СЧ
		/// </summary>
		string TypeName { get; }

		/// <summary>
		/// Строка СЧ с другой модификацией
		/// </summary>
		/// <param name="modification">Модификация</param>
		/// <returns>Подмененная СЧ</returns>
		[Obsolete("Использовать другие методы для получения различных частей СЧ, собирать из них СЧ с другой модификацией и преобразовывать к строке.", true)]
		string ToStringWithMyModification(int modification);

		/// <summary>
		/// Создаёт предварительный техкод СЧ на основе техкода обозначения
		/// </summary>
		/// <param name="techCode">Техкод</param>
		/// <returns>Техкод СЧ</returns>
		[Obsolete("Использовать {IConsCodeType}.{TechCodeFormation}.")]
		string TechCodeFormation(string techCode);
	}
}
