/*
 * Formats a special code as prod, a dot, gr1 and gr0, then "-0" if "zero_at_end" is present. It
 * then appends "-" and the number, but only when "number" is both a key and an Ints entry, then
 * the main suffix. For example "A", "1", "2", zero_at_end and number 5 give "A.12-0-5". Returns
 * null for any other "type".
 */
using System.Text;

namespace Dorlevio.Utils.ConsCodes2
{
	/// <summary>
	/// Специальная СЧ
	/// </summary>
	public sealed class SpecialConsCodeToStringRule : ConsCodeToStringRule
	{
		public override void AddGroup(StringBuilder stringBuilder, IConsCode consCode)
		{
			stringBuilder.Append(consCode["gr1"]);
			stringBuilder.Append(consCode["gr0"]);
		}

		public override string ToString(IConsCode consCode)
		{
			if ((string)consCode["type"] != "type_special")
				return null;

			var stringBuilder = new StringBuilder();
			stringBuilder.Append(consCode["prod"]);
			stringBuilder.Append('.');
			AddGroup(stringBuilder, consCode);
			if (consCode.ContainsKey("zero_at_end"))
				stringBuilder.Append("-0");
			if (consCode.ContainsKey("number") && consCode.Ints.ContainsKey("number"))
			{
				stringBuilder.Append("-");
				stringBuilder.Append(consCode.Ints["number"]);
			}
			AppendMainSuffix(stringBuilder, consCode);

			return stringBuilder.ToString();
		}
	}
}
