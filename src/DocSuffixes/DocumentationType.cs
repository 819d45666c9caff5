/*
 * Describes a documentation type that is immutable, since only the constructor sets its
 * properties. Equals compares all six properties, and ToString builds a display form from the
 * suffix and its flags.
 */
namespace Dorlevio.Utils.DocSuffixes
{
    public class DocumentationType
    {
        public DocumentationType(string suffix, int priority, string docName, bool isLegendary, bool isExport, PostPostSuffix postPostSuffix)
        {
            Suffix = suffix;
            Priority = priority;
            TypeName = docName;
            IsLegendary = isLegendary;
            IsExport = isExport;
            PostPostSuffix = postPostSuffix;
        }
        #region Члены IDocType
        public string Suffix { get; private set; }
        public int Priority { get; private set; }
        public string TypeName { get; private set; }
        public bool IsLegendary { get; private set; }
        public bool IsExport { get; private set; }
        public PostPostSuffix PostPostSuffix { get; private set; }
        #endregion
        public override bool Equals(object obj)
        {
            // A null or foreign object fails the type check, so Equals returns false rather than
            // throwing.
            if (!(obj is DocumentationType)) return false;
            DocumentationType t = obj as DocumentationType;
            return t.Priority.Equals(Priority) && Equals(t.Suffix, Suffix) && Equals(t.TypeName, TypeName)
                && t.IsLegendary.Equals(IsLegendary) && t.IsExport.Equals(IsExport) && t.PostPostSuffix.Equals(PostPostSuffix);
        }
        public override string ToString()
        {
            // Example: suffix X with export, legendary and ЛУ gives X/Э-Л-ЛУ. PostPostSuffix
            // values other than ЛУ and УЛ add nothing.
            string result = Suffix;
            if (IsExport)
                result = result + "/Э";
            if (IsLegendary)
                result = result + "-Л";
            if (PostPostSuffix == PostPostSuffix.ЛУ)
                result += "-ЛУ";
            else if (PostPostSuffix == PostPostSuffix.УЛ)
                result += "-УЛ";
            return result;
        }
        public override int GetHashCode()
        {
            // Hashes only Priority, Suffix and TypeName, a subset of what Equals compares, so
            // equal objects still hash alike. The fallback strings keep null properties from
            // throwing.
            return Priority ^ (Suffix ?? "123123").GetHashCode() ^ (TypeName ?? "8723").GetHashCode();
        }
    }
}
