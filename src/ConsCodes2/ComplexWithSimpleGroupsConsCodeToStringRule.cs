/*
 * Formats type_complex_with_simple_groups codes as prod.gr0 with an optional .number, then -0 when
 * zero_at_end was captured, then the shared tail. Other types give null. The -0 is written before
 * AppendMainSuffix adds mod, so АБ.12.345-0-2 keeps its order and is rebuilt unchanged.
 */
using System.Text;

namespace Dorlevio.Utils.ConsCodes2
{
    public sealed class ComplexWithSimpleGroupsConsCodeToStringRule : ConsCodeToStringRule
    {
        public override void AddGroup(StringBuilder stringBuilder, IConsCode consCode)
        {
            stringBuilder.Append(consCode["gr0"]);
        }

        public override string ToString(IConsCode consCode)
        {
            if ((string)consCode["type"] != "type_complex_with_simple_groups")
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

            if (consCode.ContainsKey("zero_at_end"))
            {
                stringBuilder.Append("-0");
            }

            AppendMainSuffix(stringBuilder, consCode);

            return stringBuilder.ToString();
        }
    }
}
