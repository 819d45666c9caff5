using System;

namespace Dorlevio.Domain.Misc.Interfaces
{
	/// <summary>
	/// Contract for one designation type: it parses strings into designations and builds
	/// preliminary technical codes.
	/// </summary>
	public interface IConsCodeType
	{
		/// <summary>
		/// Парсинг
		/// </summary>
		/// <param name="consCode">Строка-СЧ</param>
		/// <returns>СЧ</returns>
		[Obsolete("Использовать конструктор {IConsCode} или {IConsCode}.{TryParse}.")]
		IConsCode Parse(string consCode);

		/// <summary>
		/// Попробовать сконвертить строку в СЧ
		/// </summary>
		/// <param name="consCode">Строка-СЧ</param>
		/// <param name="error">Текст ошибки</param>
		/// <returns>СЧ</returns>
		IConsCode TryParse(string consCode, out string error);

		/// <summary>
		/// Создаёт предварительный техкод СЧ на основе техкода обозначения
		/// </summary>
		/// <param name="techCode">Техкод</param>
		/// <returns>Техкод СЧ</returns>
		[Obsolete("Использовать {IConsCode}.{TechCodeFormation}.")]
		string TechCodeFormation(string techCode);

		/// <summary>
		/// Попробовать создать предварительный техкод СЧ на основе техкода обозначения
		/// </summary>
		/// <param name="techCode">Техкод</param>
		/// <param name="error">Текст ошибки</param>
		/// <returns>Техкод СЧ</returns>
		string TryTechCodeFormation(string techCode, out string error);
	}
}
