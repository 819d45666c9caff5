/*
 * Formats type_other_fbil codes as prod.gr2.gr1.gr0 with an optional .number and the shared tail.
 * Spaces that the parser allowed around dots are dropped, so АБ.12 . 34.5678.901 becomes
 * АБ.12.34.5678.901. Any other type gives null.
 */
using System.Text;

namespace Dorlevio.Utils.ConsCodes2
{
    public sealed class OtherFBILConsCodeToStringRule : ConsCodeToStringRule
    {
        public override void AddGroup(StringBuilder stringBuilder, IConsCode consCode)
        {
            stringBuilder.Append(consCode["gr2"]);
            stringBuilder.Append('.');
            stringBuilder.Append(consCode["gr1"]);
            stringBuilder.Append('.');
            stringBuilder.Append(consCode["gr0"]);
        }

        public override string ToString(IConsCode consCode)
        {
            if ((string)consCode["type"] != "type_other_fbil")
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
