/*
 * Formats the two plain notification types. The abstract base adds helpers that copy
 * notification_number and the n/m group text exactly as stored. The concrete rules write prod, a
 * dot, the number and the ПИ or ИИ marker, then call both helpers. They do not call
 * AppendMainSuffix, so mod, part, document codes and other tail parts are not written for these
 * types.
 */
using System.Text;

namespace Dorlevio.Utils.ConsCodes2
{
    public abstract class NotificationConsCodeToStringRuleAbstact : ConsCodeToStringRule
    {
        protected void AppendNotificationNumber(StringBuilder stringBuilder, IConsCode consCode)
        {
            if (consCode.ContainsKey("notification_number"))
            {
                stringBuilder.Append(consCode["notification_number"]);
            }
        }

        /// <summary>
        /// The stored text keeps its leading whitespace, so a code parsed from АБ.12ПИ 3/5 is
        /// rebuilt with the space before 3/5.
        /// </summary>
        protected void AppendNotificationGroupNumberWithCount(StringBuilder stringBuilder, IConsCode consCode)
        {
            if (consCode.ContainsKey("notification_group_number_with_count"))
            {
                stringBuilder.Append(consCode["notification_group_number_with_count"]);
            }
        }
    }

    public sealed class PriliminartyNotificationConsCodeToStringRule : NotificationConsCodeToStringRuleAbstact
    {
        public override void AddGroup(StringBuilder stringBuilder, IConsCode consCode)
        {
        }

        public override string ToString(IConsCode consCode)
        {
            if ((string)consCode["type"] != "type_preliminary_notification")
            {
                return null;
            }

            var stringBuilder = new StringBuilder();

            // The interpolation inserts number's text, so leading zeros such as in 012ПИ survive.
            stringBuilder.Append($"{consCode["prod"]}.{consCode["number"]}ПИ");
            AppendNotificationNumber(stringBuilder, consCode);
            AppendNotificationGroupNumberWithCount(stringBuilder, consCode);

            return stringBuilder.ToString();
        }
    }

    public sealed class NotificationConsCodeToStringRule : NotificationConsCodeToStringRuleAbstact
    {
        public override void AddGroup(StringBuilder stringBuilder, IConsCode consCode)
        {
        }

        public override string ToString(IConsCode consCode)
        {
            if ((string)consCode["type"] != "type_notification")
            {
                return null;
            }

            var stringBuilder = new StringBuilder();

            stringBuilder.Append($"{consCode["prod"]}.{consCode["number"]}ИИ");
            AppendNotificationNumber(stringBuilder, consCode);
            AppendNotificationGroupNumberWithCount(stringBuilder, consCode);

            return stringBuilder.ToString();
        }
    }
}
