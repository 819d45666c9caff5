/*
 * Holds the components of one parsed code and renders them back to text using format strings from
 * the parser rule it was built with. The constructor stores each component and uppercases
 * production and suffix. Nullable components read as 0 through their properties. ToString puts an
 * optional production prefix before the WOProduction body. That body fills the rule's format with
 * numeric fields and joined sub-assemblies, then appends modification, part, suffixes and trailing
 * notes in a fixed order. Equals and GetHashCode define identity over a subset of these fields.
 */
using Dorlevio.Utils.DocSuffixes;
using System;
using System.Linq;
using System.Text;

namespace Dorlevio.Utils.ConsCodes.Impl {
    internal class ConsCodeImpl : IConsCode, IConsCodeParserProvider {

        internal ConsCodeImpl(IConsCodeParserRule parser, ConsCodeType consCodeType, string production, int serialNumber, int complexGroup, int group, string[] subAssemblings, short number,
            bool hasZeroAtEnd, short? modification, byte? partNumber, string suffix, DocSuffix docSuffix, short? prj, string lng, string machines, string change, short? techUnit) {
            _parser = parser;
            _consCodeType = consCodeType;
            // Null or empty production is kept as is and anything else is uppercased, so Equals
            // and the rendered prefix see a single case.
            _production = string.IsNullOrEmpty(production) ? production : production.ToUpper();
            _serialNumber = serialNumber;
            _complexGroup = complexGroup;
            _group = group;
            _number = number;
            _hasZeroAtEnd = hasZeroAtEnd;
            _modification = modification;
            _partNumber = partNumber;
            _suffix = string.IsNullOrEmpty(suffix) ? suffix : suffix.ToUpper();
            _docSuffix = docSuffix;
            _machines = machines;
            _change = change;
            // The array reference is stored without copying; the joining helpers read its Length,
            // so it must not be null when the code is rendered.
            _subAssemblings = subAssemblings;
            _prj = prj;
            _lng = lng;
            _techUnit = techUnit;
        }
        private IConsCodeParserRule _parser;
        private string _production;
        private int _serialNumber;
        private int _complexGroup;
        private int _group;
        private string[] _subAssemblings;
        /// <summary>
        /// Internal, so code elsewhere in the assembly can read and assign this component without
        /// going through the property.
        /// </summary>
        internal short _number;
        private bool _hasZeroAtEnd;
        internal short? _modification;
        internal byte? _partNumber;
        private string _suffix;
        private DocSuffix _docSuffix;
        private short? _prj;
        private string _lng;
        private string _machines;
        private string _change;
        private short? _techUnit;
        private ConsCodeType _consCodeType;

        #region Implementation of IConsCode
        public IConsCodeParserRule Parser { get { return _parser; } }

        public string Production { get { return _production; } }

        public int SerialNumber { get { return _serialNumber; } }

        public int ComplexGroup { get { return _complexGroup; } }

        public int Group { get { return _group; } }

        public string[] SubAssemblings { get { return _subAssemblings; } }

        public short Number { get { return _number; } }

        /// <summary>
        /// An absent modification reads as 0, so callers and Equals cannot tell it from an explicit
        /// 0; WOProduction checks the nullable field instead.
        /// </summary>
        public short Modification {
            get {
                if (!_modification.HasValue) {
                    return 0;
                }
                return _modification.Value;
            }
        }

        public bool IsHasZeroAtEnd { get { return _hasZeroAtEnd; } }

        /// <summary>
        /// Same rule as Modification: an absent part number reads as 0.
        /// </summary>
        public byte PartNumber {
            get {
                if (!_partNumber.HasValue) {
                    return 0;
                }
                return _partNumber.Value;
            }
        }

        public string Suffix { get { return _suffix; } }

        /// <summary>
        /// Only the setter is internal, so the doc suffix can be replaced after construction, which
        /// changes the rendered text.
        /// </summary>
        public DocSuffix DocSuffix { get { return _docSuffix; } internal set { _docSuffix = value; } }


        public short? Prj { get { return _prj; } }
        public string Lng { get { return _lng; } }
        public string Machines { get { return _machines; } }
        public string Change { get { return _change; } }
        public short? TechUnit { get { return _techUnit; } }

        public ConsCodeType ConsCodeType { get { return _consCodeType; } }

        /// <summary>
        /// The ESPD_ values are not set by the constructor; they stay 0 or null until assigned and
        /// feed format arguments 8 to 12 in WOProduction.
        /// </summary>
        public string ESPD_CountryCode { get; set; }

        public int ESPD_RegistrationNumber { get; set; }

        public short? ESPD_EditionNumber { get; set; }

        public short? ESPD_DocumentCode { get; set; }
        public short? ESPD_DocumentCodeNumber { get; set; }

        public short? ESPD_DocumentPartNumber { get; set; }

        public string ToString(bool isWithProduction, bool isWithModification) {
            // Returns an empty string only when both production and the rendered body are empty;
            // otherwise FullConsCodeFormat gets production as {0} and the body as {1}.
            if (string.IsNullOrEmpty(Production) && string.IsNullOrEmpty(WOProduction(isWithModification))) {
                return "";
            }
            if (isWithProduction) {
                return string.Format(_parser.FullConsCodeFormat, Production, WOProduction(isWithModification));
            } else {
                return WOProduction(isWithModification);
            }
        }
        #endregion

        public override string ToString() {
            return ToString(true, true);
        }

        #region private methods
        /// <summary>
        /// For example, ["1","2","3"] gives "1.2.3" here and "1-2-3" in the dash variant; an empty
        /// array gives "".
        /// </summary>
        private string GetSubAssemblingsSeparatedByDot() {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < SubAssemblings.Length; ++i) {
                sb.Append(SubAssemblings[i]);
                if (i != SubAssemblings.Length - 1) {
                    sb.Append('.');
                }
            }
            return sb.ToString();
        }

        private string GetSubAssemblingsSeparatedByDash() {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < SubAssemblings.Length; ++i) {
                sb.Append(SubAssemblings[i]);
                if (i != SubAssemblings.Length - 1) {
                    sb.Append('-');
                }
            }
            return sb.ToString();
        }

        private string WOProduction(bool withModification) {

            var sb = new StringBuilder();

            // Positions the rule's format can reference: {0} ComplexGroup, {1} Group, {2} Number,
            // {3} 1 or 0 for the zero-at-end flag, {4} SerialNumber, {5} and {6} the dot and dash
            // joins, {7} 1 when any sub-assembly exists, {8} to {12} the ESPD_ fields.
            sb.AppendFormat(_parser.WithoutProductionConsCodeFormat,
                ComplexGroup, Group, Number, this.IsHasZeroAtEnd ? 1 : 0, SerialNumber,
                this.GetSubAssemblingsSeparatedByDot(),
                this.GetSubAssemblingsSeparatedByDash(),
                this.SubAssemblings.Length > 0 ? 1 : 0,
                this.ESPD_RegistrationNumber, 
                this.ESPD_EditionNumber, 
                this.ESPD_DocumentCode, 
                this.ESPD_DocumentCodeNumber,
                this.ESPD_DocumentPartNumber);

            if (_modification.HasValue && withModification) {

                sb.Append('-');
                // Width depends on Number: Number 0 with modification 12 gives "-012", Number 0
                // with 5 gives "-05", and Number 3 with 12 gives "-12".
                if (Number == 0 && Modification >= 10) {
                    sb.Append(_modification.Value.ToString("000"));
                } else {
                    sb.Append(_modification.Value.ToString("00"));
                }
            }

            // A part number of 0 is treated like none and adds nothing; part 2 appends "/2".
            if (_partNumber.HasValue && _partNumber != 0) {
                sb.Append('/');
                sb.Append(_partNumber.Value);
            }

            if (!string.IsNullOrEmpty(_suffix)) {
                sb.Append(_suffix);
            }

            if (DocSuffix != null) {
                sb.Append(DocSuffix);
            }

            if (Prj != null) {
                sb.Append("." + Prj.ToString());
            }

            // Only null skips this; any other language text is uppercased after a slash.
            if (Lng != null) {
                sb.Append("/" + Lng.ToUpper());
            }

            if (!string.IsNullOrEmpty(_machines)) {
                sb.Append(" " + _machines);
            }

            if (!string.IsNullOrEmpty(_change)) {
                sb.Append(" " + _change);
            }

            // The tech unit note comes last, after machines and change, each of which is preceded
            // by a space.
            if (_techUnit.HasValue) {
                sb.Append(" тех.узел №");
                sb.Append(_techUnit.Value);
            }


            return sb.ToString();
        }

        /// <summary>
        /// Equal when production (case-sensitive, null matching null), part number, number,
        /// modification, zero-at-end flag, group, type and complex group all match; serial number,
        /// sub-assemblies, suffixes and trailing notes are not compared.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }
            if (!(obj is ConsCodeImpl)) {
                return false;
            }

            var another = ((ConsCodeImpl)obj);

            if (object.Equals(_production, another._production) && this.PartNumber == another.PartNumber && this.Number == another.Number &&
                this.Modification == another.Modification && this.IsHasZeroAtEnd == another.IsHasZeroAtEnd && this.Group == another.Group && 
                this.ConsCodeType == another.ConsCodeType && this.ComplexGroup == another.ComplexGroup) {
                return true;
            }


            return false;
        }

        /// <summary>
        /// Hashes only fields that Equals compares, so equal codes get equal hashes.
        /// </summary>
        public override int GetHashCode() {
            // Group is shifted left 8 bits and Number 16 bits before the XOR, so Group 3 and
            // Number 1 contribute 0x300 and 0x10000.
            return (_production ?? "").GetHashCode() ^ ComplexGroup ^ (Group << 8) ^ (Number << 16);
        }
        #endregion
    }
}
