/*
 * Formats type_pki codes as prod, .gr0, -number and the shared tail. The parser accepts a dot or
 * whitespace after prod, but AddGroup always writes a dot, so 1234 567-89 becomes 1234.567-89. Any
 * other type gives null.
 */
using System.Text;

namespace Dorlevio.Utils.ConsCodes2
{
    public sealed class PkiConsCodeToStringRule : ConsCodeToStringRule
    {
        public override string ToString(IConsCode consCode)
        {
            if ((string)consCode["type"] != "type_pki")
            {
                return null;
            }

            var stringBuilder = new StringBuilder();

            stringBuilder.Append(consCode["prod"]);
            AddGroup(stringBuilder, consCode);

            if (consCode.ContainsKey("number"))
            {
                stringBuilder.Append("-");
                stringBuilder.Append(consCode["number"]);
            }

            AppendMainSuffix(stringBuilder, consCode);

            return stringBuilder.ToString();
        }

        public override void AddGroup(StringBuilder stringBuilder, IConsCode consCode)
        {
            if (consCode.ContainsKey("gr0"))
            {
                stringBuilder.Append('.');
                stringBuilder.Append(consCode["gr0"]);
            }
        }
    }
}
