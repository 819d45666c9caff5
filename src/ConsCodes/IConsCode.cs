using Dorlevio.Utils.DocSuffixes;

namespace Dorlevio.Utils.ConsCodes
{
	/// <summary>
	/// A parsed designation with its numeric parts, its ESPD fields and its document suffix.
	/// </summary>
	public interface IConsCode
	{
		/// <summary>
		/// Рзанируемое
		/// </summary>
		string Production { get; }

		/// <summary>
		/// Серийный номер
		/// </summary>
		int SerialNumber { get; }

		/// <summary>
		/// *. 6. Первая цифра (сб.гр.)
		/// </summary>
		int ComplexGroup { get; }

		/// <summary>
		/// *. .Вторая и третья цифра СЧ
		/// </summary>
		int Group { get; }

		/// <summary>
		/// *. 6-бр. 
		/// </summary>
		string[] SubAssemblings { get; }

		/// <summary>
		/// *. .4. Четвертый и пятый СЧ
		/// </summary>
		short Number { get; }

		/// <summary>
		/// *. .4.2. Шестой знак для всех
		/// </summary>
		short Modification { get; }

		/// <summary>
		/// *. .4.0. Нулевой в конце
		/// </summary>
		bool IsHasZeroAtEnd { get; }

		/// <summary>
		/// *. .4.2. 7-ой знак
		/// </summary>
		byte PartNumber { get; }

		#region ESPD
		/// <summary>
		/// Страна, в которой зарегистрирован ЕСПД
		/// </summary>
		string ESPD_CountryCode { get; }

		/// <summary>
		/// Регистрационный номер ЕСПД
		/// </summary>
		int ESPD_RegistrationNumber { get; }

		/// <summary>
		/// Редакция ЕСПД
		/// </summary>
		short? ESPD_EditionNumber { get; }

		/// <summary>
		/// КО ЕСПД
		/// </summary>
		short? ESPD_DocumentCode { get; }

		/// <summary>
		/// Порядковый номер КО ЕСПД
		/// </summary>
		short? ESPD_DocumentCodeNumber { get; }

		/// <summary>
		/// Номер детали в КО ЕСПД
		/// </summary>
		short? ESPD_DocumentPartNumber { get; }
		#endregion

		string Suffix { get; }

		short? Prj { get; }

		short? TechUnit { get; }

		string Lng { get; }

		string Machines { get; }

		string Change { get; }

		DocSuffix DocSuffix { get; }

		ConsCodeType ConsCodeType { get; }

		/// <summary>
		/// The flags choose whether the production prefix and the modification appear in the text.
		/// </summary>
		string ToString(bool isWithProduction, bool isWithModification);
	}
}
