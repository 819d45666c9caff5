/*
 * Holds the parsed parts of a documentation suffix and rebuilds its text form. The parser fills
 * the internal setters; ToString writes the parts in a fixed order (scheme, type suffix, number,
 * slash mark, legend mark, trailing mark), and ToStringWithoutSuffixScheme writes the same parts
 * without the leading scheme, so the two results differ only in that prefix.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dorlevio.Utils.DocSuffixes
{
    /// <summary>
    /// Представляет информацию о НТД.
    /// </summary>
    public class DocSuffix
    {
        /// <summary>
        /// Тип документации.
        /// </summary>
        public DocumentationType DocumentationType { get; internal set; }

        /// <summary>
        /// Номер документации.
        /// </summary>
        public string DocumentationNumber { get; internal set; }

        /// <summary>
        /// Схема суффиксов.
        /// </summary>
        public string SuffixScheme { get; internal set; }

        /// <summary>
        /// Суффикс '/Э' (экспорт) или '/ВД' (вид директив).
        /// </summary>
        public PostSuffix PostSuffix { get; internal set; }

        /// <summary>
        /// Суффикс '-Л' (ограничения).
        /// </summary>
        public bool IsLegend { get; internal set; }

        /// <summary>
        /// Суффикс '-УЛ' (особая легенда) или '-ЛУ' (легенда с особенностями).
        /// </summary>
        public PostPostSuffix PostPostSuffix { get; internal set; }

        /// <summary>
        /// Возвращает строковое представление.
        /// </summary>
        /// <returns>Строковое представление.</returns>
        public override string ToString()
        {
            // Parts are appended in the order the parser's rules read them. Example: with scheme
            // "Х", a type whose Suffix is "ТУ", number "12", Export and IsLegend set, the result
            // is "ХТУ12/Э-Л".
            StringBuilder sb = new StringBuilder("");

            // A null or empty scheme adds nothing, which is the case for types matched without a
            // dropped prefix.
            if (!string.IsNullOrEmpty(SuffixScheme))
            {
                sb.Append(SuffixScheme);
            }

            sb.Append(DocumentationType.Suffix.ToString());

            // A null number and an empty number are both skipped, so the text goes straight from
            // the type suffix to the marks.
            if (!string.IsNullOrEmpty(this.DocumentationNumber))
            {
                sb.Append(DocumentationNumber);
            }
            
            // The shared helper keeps the slash mark between the number and the legend marks in
            // both methods.
            AppendPostSuffix(sb);

            if (IsLegend)
            {
                sb.Append(@"-Л");
            }

            // ЛУ and УЛ are values of one property, so at most one of these two marks is added.
            if (PostPostSuffix == DocSuffixes.PostPostSuffix.ЛУ)
            {
                sb.Append(@"-ЛУ");
            }

            if (PostPostSuffix == DocSuffixes.PostPostSuffix.УЛ)
            {
                sb.Append(@"-УЛ");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Возвращает строковое представление без схемы сфуфиксов.
        /// </summary>
        /// <returns>Строковое представление.</returns>
        public string ToStringWithoutSuffixScheme()
        {
            StringBuilder sb = new StringBuilder("");

            sb.Append(DocumentationType.Suffix);

            if (!string.IsNullOrEmpty(this.DocumentationNumber))
            {
                sb.Append(DocumentationNumber);
            }

            AppendPostSuffix(sb);

            if (IsLegend)
            {
                sb.Append(@"-Л");
            }

            if (PostPostSuffix == DocSuffixes.PostPostSuffix.ЛУ)
            {
                sb.Append(@"-ЛУ");
            }
            else if (PostPostSuffix == DocSuffixes.PostPostSuffix.УЛ)
            {
                sb.Append(@"-УЛ");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Writes "/Э", "/ВД" or "/В" for Export, List or OldList, and nothing for any other value.
        /// OldList is the value the parser gives for "/В", so a parsed mark is written back the way
        /// it was read.
        /// </summary>
        private void AppendPostSuffix(StringBuilder sb)
        {
            if (PostSuffix == DocSuffixes.PostSuffix.Export)
            {
                sb.Append(@"/Э");
            }
            else if (PostSuffix == DocSuffixes.PostSuffix.List)
            {
                sb.Append(@"/ВД");
            }
            else if (PostSuffix == DocSuffixes.PostSuffix.OldList)
            {
                sb.Append(@"/В");
            }
        }
    }
}
