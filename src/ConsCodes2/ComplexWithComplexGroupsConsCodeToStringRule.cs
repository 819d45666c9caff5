/*
 * Formats type_complex_with_complex_groups codes as prod.gr1.gr0, then an optional .number, then
 * the shared tail from AppendMainSuffix. Any other type returns null. gr1 is written first because
 * the parser names the first pair of the index gr1. For example, АБ.12.34.567 gives gr1 12 and gr0
 * 34, and it is rebuilt unchanged.
 */
using System.Text;

namespace Dorlevio.Utils.ConsCodes2
{
    public sealed class ComplexWithComplexGroupsConsCodeToStringRule : ConsCodeToStringRule
    {
        public override void AddGroup(StringBuilder stringBuilder, IConsCode consCode)
        {
            stringBuilder.Append(consCode["gr1"]);
            stringBuilder.Append('.');
            stringBuilder.Append(consCode["gr0"]);
        }

        public override string ToString(IConsCode consCode)
        {
            if ((string)consCode["type"] != "type_complex_with_complex_groups")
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
