/*
 * Formats an ESPD code as prod, a dot, the registration number with "-edition" when that key
 * exists, then the document code and its sequence number, each space-separated and present only
 * when its key exists, then the main suffix. For example prod "X", regnum 123, edition 2 and
 * document code 12 give "X.123-2 12" before the suffix. Returns null unless "type" is "type_espd".
 */
using System.Text;

namespace Dorlevio.Utils.ConsCodes2
{
	/// <summary>
	/// СЧ-эспд
	/// </summary>
	public sealed class ESPDConsCodeToStringRule : ConsCodeToStringRule
	{
		public override void AddGroup(StringBuilder stringBuilder, IConsCode consCode)
		{
			stringBuilder.Append(consCode["espd_regnum"]);
			if (consCode.ContainsKey("espd_edition_number"))
			{
				stringBuilder.Append("-");
				stringBuilder.Append(consCode["espd_edition_number"]);
			}
		}

		public override string ToString(IConsCode consCode)
		{
			if ((string)consCode["type"] != "type_espd")
				return null;

			var stringBuilder = new StringBuilder();
			stringBuilder.Append(consCode["prod"]);
			stringBuilder.Append('.');
			AddGroup(stringBuilder, consCode);
			if (consCode.ContainsKey("espd_document_code"))
			{
				stringBuilder.Append(" ");
				stringBuilder.Append(consCode["espd_document_code"]);
			}

			if (consCode.ContainsKey("espd_document_code_number"))
			{
				stringBuilder.Append(" ");
				stringBuilder.Append(consCode["espd_document_code_number"]);
			}
			AppendMainSuffix(stringBuilder, consCode);

			return stringBuilder.ToString();
		}
	}
}
