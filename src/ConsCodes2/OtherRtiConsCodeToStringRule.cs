/*
 * Formats type_other_rti codes as prod.gr0, an optional two-digit .number and the shared tail. For
 * example, АБ.12345.67 stays АБ.12345.67. Any other type yields null.
 */
using System.Text;

namespace Dorlevio.Utils.ConsCodes2
{
    public sealed class OtherRtiConsCodeToStringRule : ConsCodeToStringRule
    {
        public override void AddGroup(StringBuilder stringBuilder, IConsCode consCode)
        {
            stringBuilder.Append(consCode["gr0"]);
        }

        public override string ToString(IConsCode consCode)
        {
            if ((string)consCode["type"] != "type_other_rti")
            {
                return null;
            }

            var stringBuilder = new StringBuilder();

            stringBuilder.Append(consCode["prod"]);
            stringBuilder.Append('.');
            AddGroup(stringBuilder, consCode);

            // number is optional in this branch, so a five-digit index such as АБ.12345 gives just
            // prod.gr0.
            if (consCode.ContainsKey("number"))
            {
                stringBuilder.Append(".");
                stringBuilder.Append(consCode["number"]);
            }

            AppendMainSuffix(stringBuilder, consCode);

            return stringBuilder.ToString();
        }
    }
}
