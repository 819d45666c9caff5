/*
 * Rebuilds an osnastka code as prod-serial, then the optional postfix, .gr1, .gr0 and -number,
 * then the shared tail. Separators are normalised: the parser accepts any single non-letter
 * character before number, but a dash is always written. So 12П-5.3.4 7 comes out as 12П-5.3.4-7.
 */
using System.Text;

namespace Dorlevio.Utils.ConsCodes2
{
    public sealed class OsnastkaConsCodeToStringRule : ConsCodeToStringRule
    {
        public override string ToString(IConsCode consCode)
        {
            if ((string)consCode["type"] != "type_osnastka")
            {
                return null;
            }

            var stringBuilder = new StringBuilder();

            stringBuilder.Append(consCode["prod"]);
            stringBuilder.Append('-');
            stringBuilder.Append(consCode["serial_number"]);

            if (consCode.ContainsKey("serial_number_postfix"))
            {
                stringBuilder.Append(consCode["serial_number_postfix"]);
            }

            // The separating dot is printed only before gr1; AddGroup writes the one before gr0.
            if (consCode.ContainsKey("gr1"))
            {
                stringBuilder.Append(".");
            }

            AddGroup(stringBuilder, consCode);

            if (consCode.ContainsKey("number"))
            {
                stringBuilder.Append("-");
                stringBuilder.Append(consCode["number"]);
            }

            AppendMainSuffix(stringBuilder, consCode);

            return stringBuilder.ToString();
        }

        /// <summary>
        /// gr0 gets its own dot even without gr1. The parser fills gr1 first, so a single group
        /// after the serial number lands in gr1.
        /// </summary>
        public override void AddGroup(StringBuilder stringBuilder, IConsCode consCode)
        {
            if (consCode.ContainsKey("gr1"))
            {
                stringBuilder.Append(consCode["gr1"]);
            }

            if (consCode.ContainsKey("gr0"))
            {
                stringBuilder.Append('.');
                stringBuilder.Append(consCode["gr0"]);
            }
        }
    }
}
