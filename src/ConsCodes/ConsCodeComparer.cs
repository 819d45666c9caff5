/*
 * Defines one sort order for construction codes and exposes it both for parsed codes and for raw
 * strings, which are parsed first. Regular codes sort first, then Empty, then tooling (Osnastka)
 * codes, then nulls. Among regular codes, those with a documentation suffix come first, and ties
 * are broken by production, suffix details and the numeric parts. Sub-assemblies, productions and
 * documentation numbers go through the shared MagicComparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dorlevio.Utils.Comparers;
namespace Dorlevio.Utils.ConsCodes
{
    public static class ConsCodeComparer
    {
        private class InnerComparer : IComparer<IConsCode>
        {
            private IComparer _comparer = MagicComparer.CommonComparer;
            #region Члены IComparer<IConsCode>
            public int Compare(IConsCode x, IConsCode y)
            {
                // Nulls sort after every non-null code, so Compare(null, c) returns 1.
                if (x == null && y == null) return 0;
                if (x == null && y != null) return 1;
                if (x != null && y == null) return -1;
                // Tooling codes form their own trailing block. Within it, serial number,
                // modification, sub-assemblies, number and part number decide the order before the
                // general rules below.
                if (x.ConsCodeType != ConsCodeType.Osnastka && y.ConsCodeType == ConsCodeType.Osnastka)
                    return -1;
                if (x.ConsCodeType == ConsCodeType.Osnastka && y.ConsCodeType != ConsCodeType.Osnastka)
                    return 1;
                if (x.ConsCodeType == ConsCodeType.Osnastka && y.ConsCodeType == ConsCodeType.Osnastka)
                {
                    // Example: tooling codes with serial numbers 5 and 7 return a negative result
                    // here without looking at anything else.
                    int compareResult = x.SerialNumber.CompareTo(y.SerialNumber);
                    if (compareResult != 0) return compareResult;
                    if (x.Modification != y.Modification)
                        return x.Modification.CompareTo(y.Modification);
                    // Sub-assemblies are compared pairwise up to the shorter array, so a prefix
                    // sorts before a longer array that extends it, e.g. [a] before [a, b].
                    int minLength = Math.Min(x.SubAssemblings.Length, y.SubAssemblings.Length);
                    for (int i = 0; i < minLength; i++)
                    {
                        compareResult = _comparer.Compare(x.SubAssemblings[i], y.SubAssemblings[i]);
                        if (compareResult != 0) return compareResult;
                    }
                    compareResult = x.SubAssemblings.Length.CompareTo(y.SubAssemblings.Length);
                    if (compareResult != 0) return compareResult;
                    if (x.Number != y.Number)
                        return x.Number.CompareTo(y.Number);
                    if (x.PartNumber != y.PartNumber)
                        return x.PartNumber.CompareTo(y.PartNumber);
                }
                // Tooling codes equal in all the fields above fall through to these general
                // checks. Empty sorts after any other non-null, non-tooling code.
                if (x == ConsCode.Empty && y == ConsCode.Empty) return 0;
                if (x == ConsCode.Empty && y != ConsCode.Empty) return 1;
                if (x != ConsCode.Empty && y == ConsCode.Empty) return -1;
                // A code that has a documentation suffix sorts before one without.
                if (x.DocSuffix != null && y.DocSuffix == null) return -1;
                if (y.DocSuffix != null && x.DocSuffix == null) return 1;
                if (!Equals(x.Production, y.Production))
                    return _comparer.Compare(x.Production, y.Production);
                if (x.DocSuffix != null && y.DocSuffix != null)
                {
                    // Types are compared by reference, and the lower Priority sorts first, e.g.
                    // priorities 1 and 3 give -2.
                    if (x.DocSuffix.DocumentationType != y.DocSuffix.DocumentationType)
                        return x.DocSuffix.DocumentationType.Priority - y.DocSuffix.DocumentationType.Priority;
                    // Within the same type, a missing scheme sorts first, then a missing
                    // documentation number.
                    if (string.IsNullOrEmpty(x.DocSuffix.SuffixScheme) && !string.IsNullOrEmpty(y.DocSuffix.SuffixScheme))
                        return -1;
                    if (!string.IsNullOrEmpty(x.DocSuffix.SuffixScheme) && string.IsNullOrEmpty(y.DocSuffix.SuffixScheme))
                        return 1;
                    if (string.IsNullOrEmpty(x.DocSuffix.DocumentationNumber) && !string.IsNullOrEmpty(y.DocSuffix.DocumentationNumber))
                        return -1;
                    if (!string.IsNullOrEmpty(x.DocSuffix.DocumentationNumber) && string.IsNullOrEmpty(y.DocSuffix.DocumentationNumber))
                        return 1;
                    // Equal documentation numbers, including both null or both empty, are ordered
                    // by the post-post suffix alone.
                    if (Equals(y.DocSuffix.DocumentationNumber, x.DocSuffix.DocumentationNumber))
                        return x.DocSuffix.PostPostSuffix.CompareTo(y.DocSuffix.PostPostSuffix);
                    if (!string.IsNullOrEmpty(x.DocSuffix.DocumentationNumber) && !string.IsNullOrEmpty(y.DocSuffix.DocumentationNumber))
                        return _comparer.Compare(x.DocSuffix.DocumentationNumber, y.DocSuffix.DocumentationNumber);
                    // This is reached only when the numbers neither matched nor were both present.
                    // Differing non-empty schemes then cannot be ordered, and an exception is
                    // raised.
                    if (!string.IsNullOrEmpty(x.DocSuffix.SuffixScheme) && !string.IsNullOrEmpty(y.DocSuffix.SuffixScheme) && x.DocSuffix.SuffixScheme != y.DocSuffix.SuffixScheme)
                        throw new InvalidOperationException(string.Format("Невозможно сравнить конскоды {0} и {1}", x, y));
                }
                // Finally the numeric parts decide, in this order: complex group, group, number,
                // modification, part number.
                if (x.ComplexGroup != y.ComplexGroup)
                    return x.ComplexGroup.CompareTo(y.ComplexGroup);
                if (x.Group != y.Group)
                    return x.Group.CompareTo(y.Group);
                if (x.Number != y.Number)
                    return x.Number.CompareTo(y.Number);
                if (x.Modification != y.Modification)
                    return x.Modification.CompareTo(y.Modification);
                if (x.PartNumber != y.PartNumber)
                    return x.PartNumber.CompareTo(y.PartNumber);
                return 0;
            }
            #endregion
        }
        public static readonly IComparer<IConsCode> Comparer = new InnerComparer();
        private class InnerStringComparer : IComparer<string>
        {
            #region Члены IComparer<string>

            public int Compare(string x, string y)
            {
                // Parse throws FormatException for an unparsable string, so sorting a list with
                // one bad entry fails instead of placing it.
                IConsCode cx = ConsCode.Parse(x);
                IConsCode cy = ConsCode.Parse(y);
                return Comparer.Compare(cx, cy);
            }

            #endregion
        }
        public static readonly IComparer<string> StringComparer = new InnerStringComparer();
    }
}
