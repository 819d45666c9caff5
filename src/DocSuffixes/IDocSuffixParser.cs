using System;

namespace Dorlevio.Utils.DocSuffixes
{
	/// <summary>
	/// Parses the document suffix that follows a designation.
	/// </summary>
	public interface IDocSuffixParser
	{
		/// <summary>
		/// Попробовать распарсить обозначения группы с приставкой (например, "СП").
		/// </summary>
		/// <param name="documentationSuffix">Строка с приставкой обозначения группы</param>
		/// <param name="suffix">Результат парсинга</param>
		/// <returns>Удалось ли распарсить</returns>
		/// <remarks>Когда возвращает false, suffix присваивается new DocSuffix().</remarks>
		/// <remarks>Когда результат true, suffix присваивается объект или другой значимый тип.</remarks>
		bool TryParse(string documentationSuffix, out DocSuffix suffix);

		/// <summary>
		/// Распарсить обозначения группы с приставкой (например, "СП").
		/// </summary>
		/// <param name="documentationSuffix">Строка с приставкой обозначения группы</param>
		/// <returns>Приставка обозначения группы конструкторского документа</returns>
		/// <exception cref="DocSuffixParserException">Ошибка при парсинге</exception>
		/// <exception cref="ArgumentNullException">documentationSuffix is null</exception>
		DocSuffix Parse(string documentationSuffix);
	}
}
