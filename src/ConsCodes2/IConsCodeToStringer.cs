namespace Dorlevio.Utils.ConsCodes2
{
	/// <summary>
	/// Правило преобразования CC в строку
	/// </summary>
	public interface IConsCodeToStringer
	{
		/// <summary>
		/// конструктив в строку
		/// </summary>
		/// <param name="consCode">СЧ</param>
		/// <returns>Строка с СЧ</returns>
		string ToString(IConsCode consCode);

		/// <summary>
		/// Группа в строку
		/// </summary>
		/// <param name="consCode">КЧ</param>
		string GetGroup(IConsCode consCode);
	}
}
