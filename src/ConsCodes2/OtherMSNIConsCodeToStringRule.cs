/*
 * Formats type_other_msni codes, whose gr1 and gr0 are the two three-digit halves of one six-digit
 * run. AddGroup therefore joins them with no separator, and АБ.123456.789 is rebuilt unchanged.
 * Then .number and the shared tail follow; other types give null.
 */
using System.Text;

namespace Dorlevio.Utils.ConsCodes2
{
    public sealed class OtherMSNIConsCodeToStringRule : ConsCodeToStringRule
    {
        public override void AddGroup(StringBuilder stringBuilder, IConsCode consCode)
        {
            stringBuilder.Append(consCode["gr1"]);
            stringBuilder.Append(consCode["gr0"]);
        }

        public override string ToString(IConsCode consCode)
        {
            if ((string)consCode["type"] != "type_other_msni")
            {
                return null;
            }

            var stringBuilder = new StringBuilder();

            stringBuilder.Append(consCode["prod"]);
            stringBuilder.Append('.');
            AddGroup(stringBuilder, consCode);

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
