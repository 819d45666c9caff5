/*
 * Formats a preliminary additional notification as prod, a dot and number followed by "ДПИ", then
 * the notification number and group-number-with-count parts from the base helpers. Returns null
 * for any other "type". AddGroup appends nothing here.
 */
using System.Text;

namespace Dorlevio.Utils.ConsCodes2
{
	/// <summary>
	/// Предварительное дополнительное извещение
	/// </summary>
	public sealed class PriliminartyAdditionalNotificationConsCodeToStringRule : NotificationConsCodeToStringRuleAbstact
	{
		public override void AddGroup(StringBuilder stringBuilder, IConsCode consCode)
		{
		}

		public override string ToString(IConsCode consCode)
		{
			if ((string)consCode["type"] != "type_preliminary_additional_notification")
				return null;

			var stringBuilder = new StringBuilder();
			stringBuilder.Append($"{consCode["prod"]}.{consCode["number"]}ДПИ");
			AppendNotificationNumber(stringBuilder, consCode);
			AppendNotificationGroupNumberWithCount(stringBuilder, consCode);

			return stringBuilder.ToString();
		}
	}
}
