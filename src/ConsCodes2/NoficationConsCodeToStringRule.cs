/*
 * Three sealed rules each turn a cons code of one notification type into text, and each returns
 * null unless the code's "type" entry equals that rule's own type string. The text is the prod
 * value, a dot, the number value, a fixed suffix per rule, and then the notification number when
 * one is present. The shared base supplies only that last step, and AddGroup is empty in all three
 * rules.
 */
using System.Data.Common;
using System.Linq;
using System.Text;

namespace Dorlevio.Utils.ConsCodes2
{
    public abstract  class NoficationConsCodeToStringRuleAbstact : ConsCodeToStringRule
    {
        /// <summary>
        /// Appends the value with no separator after the suffix; with no "notification_number" key
        /// nothing is added and the text ends at the suffix.
        /// </summary>
        protected void AppendNotificationNumber(StringBuilder stringBuilder, IConsCode consCode)
        {
            if (consCode.ContainsKey("notification_number"))
            {
                stringBuilder.Append(consCode["notification_number"]);
            }
        }
    }
    public sealed class PriliminartyNoficationConsCodeToStringRule : NoficationConsCodeToStringRuleAbstact
    {
        /// <summary>
        /// Empty, so this rule contributes no group text.
        /// </summary>
        public override void AddGroup(StringBuilder stringBuilder, IConsCode consCode)
        {

        }
        public override string ToString(IConsCode consCode)
        {
            // The cast throws if the "type" value is not a string.
            if ((string)consCode["type"] != "type_preliminary_notification")
            {
                return null;
            }
            var builder = new StringBuilder();
            // With prod "A", number 5 and notification_number 3 the result is "A.5ПИ3".
            builder.Append($"{consCode["prod"]}.{consCode["number"]}ПИ");
            this.AppendNotificationNumber(builder, consCode);
            return builder.ToString();
        }
    }
    public sealed class NoficationConsCodeToStringRule : NoficationConsCodeToStringRuleAbstact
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
            var builder = new StringBuilder();
            // Same layout as the preliminary rule, only the suffix differs.
            builder.Append($"{consCode["prod"]}.{consCode["number"]}ИИ");
            this.AppendNotificationNumber(builder,consCode);
            return builder.ToString();
        }
    }
    public sealed class AdditionalNoficationConsCodeToStringRule : NoficationConsCodeToStringRuleAbstact
    {

        public override void AddGroup(StringBuilder stringBuilder, IConsCode consCode)
        {

        }
        public override string ToString(IConsCode consCode)
        {
            if ((string)consCode["type"] != "type_additional_notification")
            {
                return null;
            }
            var builder = new StringBuilder();
            // Same layout again with this rule's own suffix.
            builder.Append($"{consCode["prod"]}.{consCode["number"]}ДИ");
            AppendNotificationNumber(builder, consCode);
            return builder.ToString();

        }
    }


}
