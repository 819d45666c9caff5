using System;

namespace Dorlevio.Utils.ConsCodes2
{
	/// <summary>
	/// Парсер обычных конс.шифров
	/// </summary>
	interface IConsCodeParser
	{
		/// <summary>
		/// Получить нормальную строку-СЧ.
		/// </summary>
		/// <param name="consCodeAsString">Строка-СЧ</param>
		/// <returns>Нормальная строка-СЧ</returns>
		string Normalize(string consCodeAsString);

		/// <summary>
		/// Парсинг строки-СЧ
		/// </summary>
		/// <param name="consCodeAsString">Строка-СЧ</param>
		/// <returns>Объект-СЧ</returns>
		/// <exception cref="ArgumentException">Строка-СЧ пустая или null</exception>
		/// <exception cref="ConsCodeParserException">СЧ не распознан</exception>
		IConsCode Parse(string consCodeAsString);
	}
}
