/*
 * Base class for the per-type formatters. Each concrete ToString shown checks the code's type and
 * returns null for any other type. Most then write prod, the group parts and the number, then call
 * AppendMainSuffix for the shared tail. AddGroup writes the type-specific group parts into the
 * builder it is given.
 */
using System.Text;

namespace Dorlevio.Utils.ConsCodes2
{
    public abstract class ConsCodeToStringRule
    {
        public abstract string ToString(IConsCode consCode);

        public abstract void AddGroup(StringBuilder stringBuilder, IConsCode consCode);

        /// <summary>
        /// Appends the optional tail in a fixed order, using ContainsKey to decide what is present.
        /// Spacing is normalised: a document code follows with no space, so a code parsed from
        /// АБ.12.345 СБ is written as АБ.12.345СБ. Likewise, изм. 3 comes out as " изм.3".
        /// </summary>
        protected void AppendMainSuffix(StringBuilder stringBuilder, IConsCode consCode)
        {
            if (consCode.ContainsKey("mod"))
            {
                stringBuilder.Append("-");
                stringBuilder.Append(consCode["mod"]);
            }

            // part is written from Ints, not from its text, so /01 comes out as /1. mod above uses
            // the text and keeps its leading zero.
            if (consCode.ContainsKey("part"))
            {
                stringBuilder.Append("/");
                stringBuilder.Append(consCode.Ints["part"]);
            }

            if (consCode.ContainsKey("doc_name"))
            {
                stringBuilder.Append(consCode["doc_name"]);
            }

            if (consCode.ContainsKey("doc_digits"))
            {
                stringBuilder.Append(consCode["doc_digits"]);
            }

            if (consCode.ContainsKey("export"))
            {
                stringBuilder.Append("/Э");
            }

            if (consCode.ContainsKey("lng"))
            {
                stringBuilder.Append("/");
                stringBuilder.Append(consCode["lng"]);
            }

            if (consCode.ContainsKey("telemetry"))
            {
                stringBuilder.Append("/ТМ");
            }

            if (consCode.ContainsKey("vedomost"))
            {
                stringBuilder.Append("/ВД");
            }

            if (consCode.ContainsKey("old_vedomost"))
            {
                stringBuilder.Append("/В");
            }

            // ed_code always gets a dot in front, whether or not the input had one.
            if (consCode.ContainsKey("ed_code"))
            {
                stringBuilder.Append('.');
                stringBuilder.Append(consCode["ed_code"]);
            }

            if (consCode.ContainsKey("legendary"))
            {
                stringBuilder.Append("-Л");
            }

            if (consCode.ContainsKey("ul"))
            {
                stringBuilder.Append("-УЛ");
            }

            if (consCode.ContainsKey("lu"))
            {
                stringBuilder.Append("-ЛУ");
            }

            if (consCode.ContainsKey("izm"))
            {
                stringBuilder.Append(" изм.");
                stringBuilder.Append(consCode["izm"]);
            }

            // prod_number is written before prod_number_range. Each gets its own " №" prefix with
            // no space after the sign.
            if (consCode.ContainsKey("prod_number"))
            {
                stringBuilder.Append(" №");
                stringBuilder.Append(consCode["prod_number"]);
            }

            if (consCode.ContainsKey("prod_number_range"))
            {
                stringBuilder.Append(" №");
                stringBuilder.Append(consCode["prod_number_range"]);
            }

            if (consCode.ContainsKey("for"))
            {
                stringBuilder.Append(" для ");
                stringBuilder.Append(consCode["for"]);
            }
        }
    }
}
