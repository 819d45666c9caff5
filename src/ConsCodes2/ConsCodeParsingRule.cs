using System.Text.RegularExpressions;

namespace Dorlevio.Utils.ConsCodes2
{
    /// <summary>
    /// Pairs a pattern with a lazily compiled Regex. BackFormat is never read.
    /// </summary>
    internal class ConsCodeParsingRule
    {
        private Regex _compiledRegex = null;

        /// <summary>
        /// Compiled on the first read and reused afterwards. RegexString must not change after
        /// that, because later changes are ignored.
        /// </summary>
        public Regex CompiledRegex
        {
            get
            {
                if (_compiledRegex == null)
                {
                    _compiledRegex = new Regex(RegexString, RegexOptions.Compiled);
                }

                return _compiledRegex;
            }
        }

        public string RegexString { get; set; }

        public string BackFormat { get; set; }
    }
}
