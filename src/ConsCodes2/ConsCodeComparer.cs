/*
 * Defines one sort order for codes, plus a string variant that parses both sides first. Nulls go
 * last, and non-Osnastka codes precede Osnastka codes. Osnastka pairs are ranked by serial number,
 * modification, groups, number and part, and fall through to the general rules on a tie. Those
 * rules put Empty last and codes with a suffix first, then compare prod, suffix, gr1, gr0, number,
 * modification and part.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dorlevio.Utils.Comparers;

namespace Dorlevio.Utils.ConsCodes2 {
    public static class ConsCodeComparer {
        private class InnerComparer : IComparer<IConsCode> {

            public int Compare(IConsCode x, IConsCode y) {
                if (x == null && y == null) {
                    return 0;
                }

                // Nulls sort after every non-null code.
                if (x == null && y != null) {
                    return 1;
                }

                if (x != null && y == null) {
                    return -1;
                }

                if (!x.IsOstnastka() && y.IsOstnastka()) {
                    return -1;
                }

                if (x.IsOstnastka() && !y.IsOstnastka()) {
                    return 1;
                }

                if (x.IsOstnastka() && y.IsOstnastka()) {
                    // Among Osnastka codes, modification ranks right after serial number, ahead of
                    // the groups; in the general order below it comes after number.
                    int compareResult = x.GetSerial_NumberOrZero().CompareTo(y.GetSerial_NumberOrZero());
                    if (compareResult != 0) {
                        return compareResult;
                    }

                    if (x.GetModOrZero() != y.GetModOrZero()) {
                        return x.GetModOrZero().CompareTo(y.GetModOrZero());
                    }

                    if (x.GetGr1OrZero() != y.GetGr1OrZero()) {
                        return x.GetGr1OrZero().CompareTo(y.GetGr1OrZero());
                    }

                    if (x.GetGr0OrZero() != y.GetGr0OrZero()) {
                        return x.GetGr0OrZero().CompareTo(y.GetGr0OrZero());
                    }

                    if (x.GetNumberOrZero() != y.GetNumberOrZero()) {
                        return x.GetNumberOrZero().CompareTo(y.GetNumberOrZero());
                    }

                    if (x.GetPartOrZero() != y.GetPartOrZero()) {
                        return x.GetPartOrZero().CompareTo(y.GetPartOrZero());
                    }
                }

                // Only the shared Empty instance is recognised here, and it sorts after every
                // other non-null code.
                if (object.ReferenceEquals(x, ConsCode.Empty) && object.ReferenceEquals(y, ConsCode.Empty)) {
                    return 0;
                }

                if (object.ReferenceEquals(x, ConsCode.Empty) && !object.ReferenceEquals(y, ConsCode.Empty)) {
                    return 1;
                }

                if (!object.ReferenceEquals(x, ConsCode.Empty) && object.ReferenceEquals(y, ConsCode.Empty)) {
                    return -1;
                }


                // A code with a suffix sorts before one without, before prod is even compared.
                if (x.GetSuffix() != null && y.GetSuffix() == null) {
                    return -1;
                }

                if (y.GetSuffix() != null && x.GetSuffix() == null) {
                    return 1;
                }

                // Differing prod values are ordered by MagicComparer.CommonComparer; equal ones
                // fall through.
                if (!object.Equals(x.GetProd(), y.GetProd())) { //prod
                    return _comparer.Compare(x.GetProd(), y.GetProd());
                }

                // At this point both suffixes are set or both are null; when set, CompareTo
                // decides even on a tie, so the numeric fields below are reached only without
                // suffixes.
                if (x.GetSuffix() != null && y.GetSuffix() != null) {
                    return x.GetSuffix().CompareTo(y.GetSuffix());
                }

                // Example: equal prod, no suffixes, gr1 1 versus 2 returns -1 without looking at
                // number.
                if (x.GetGr1OrZero() != y.GetGr1OrZero()) {
                    return x.GetGr1OrZero().CompareTo(y.GetGr1OrZero());
                }

                if (x.GetGr0OrZero() != y.GetGr0OrZero()) {
                    return x.GetGr0OrZero().CompareTo(y.GetGr0OrZero());
                }

                if (x.GetNumberOrZero() != y.GetNumberOrZero()) {
                    return x.GetNumberOrZero().CompareTo(y.GetNumberOrZero());
                }

                if (x.GetModOrZero() != y.GetModOrZero()) {
                    return x.GetModOrZero().CompareTo(y.GetModOrZero());
                }

                if (x.GetPartOrZero() != y.GetPartOrZero()) {
                    return x.GetPartOrZero().CompareTo(y.GetPartOrZero());
                }

                // All compared fields tie, so the codes rank as equal even if other components
                // differ.
                return 0;
            }
            private IComparer _comparer = MagicComparer.CommonComparer;
        }

        private class InnerStringComparer : IComparer<string> {
            /// <summary>
            /// Each comparison parses both strings anew; null or empty strings become Empty and
            /// therefore sort last.
            /// </summary>
            public int Compare(string x, string y) {
                return ConsCodeComparer.Comparer.Compare(ConsCode.Parse(x), ConsCode.Parse(y));
            }
        }

        public static readonly IComparer<IConsCode> Comparer = new InnerComparer();
        public static readonly IComparer<string> StringComparer = new InnerStringComparer();
    }
}
