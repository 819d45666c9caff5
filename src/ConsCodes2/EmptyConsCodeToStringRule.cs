/*
 * Formats only codes whose type is type_empty: it returns an empty string for them and null for
 * every other type. AddGroup writes nothing.
 */
using System.Text;

namespace Dorlevio.Utils.ConsCodes2
{
    public sealed class EmptyConsCodeToStringRule : ConsCodeToStringRule
    {
        public override void AddGroup(StringBuilder stringBuilder, IConsCode consCode)
        {
        }

        public override string ToString(IConsCode consCode)
        {
            if ((string)consCode["type"] != "type_empty")
            {
                return null;
            }

            return string.Empty;
        }
    }
}
