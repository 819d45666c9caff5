/*
 * Formats a simple code as prod, a dot and number, followed by the main suffix. Returns null for
 * any other "type". AddGroup appends nothing here.
 */
using System.Text;

namespace Dorlevio.Utils.ConsCodes2
{
	/// <summary>
	/// Обычная СЧ
	/// </summary>
	public sealed class SimpleConsCodeToStringRule : ConsCodeToStringRule
	{
		public override void AddGroup(StringBuilder stringBuilder, IConsCode consCode)
		{
		}

		public override string ToString(IConsCode consCode)
		{
			if ((string)consCode["type"] != "type_simple")
				return null;

			var stringBuilder = new StringBuilder();
			stringBuilder.Append(consCode["prod"]);
			stringBuilder.Append('.');
			stringBuilder.Append(consCode["number"]);
			AppendMainSuffix(stringBuilder, consCode);

			return stringBuilder.ToString();
		}
	}
}
