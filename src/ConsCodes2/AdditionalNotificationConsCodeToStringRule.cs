/*
 * Formats an additional notification as prod, a dot and number followed by "ДИ", then the
 * notification number and group-number-with-count parts from the base helpers. Returns null for
 * any other "type". AddGroup appends nothing here.
 */
using System.Text;

namespace Dorlevio.Utils.ConsCodes2
{
	/// <summary>
	/// Дополнительное извещение
	/// </summary>
	public sealed class AdditionalNotificationConsCodeToStringRule : NotificationConsCodeToStringRuleAbstact
	{
		public override void AddGroup(StringBuilder stringBuilder, IConsCode consCode)
		{
		}

		public override string ToString(IConsCode consCode)
		{
			if ((string)consCode["type"] != "type_additional_notification")
				return null;

			var stringBuilder = new StringBuilder();
			stringBuilder.Append($"{consCode["prod"]}.{consCode["number"]}ДИ");
			AppendNotificationNumber(stringBuilder, consCode);
			AppendNotificationGroupNumberWithCount(stringBuilder, consCode);

			return stringBuilder.ToString();
		}
	}
}
