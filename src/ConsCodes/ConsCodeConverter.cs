/*
 * Builds coarser codes by copying every field of a ConsCodeImpl into a new instance while zeroing
 * or emptying some numeric and array arguments. The source is never modified.
 */
using Dorlevio.Utils.ConsCodes.Impl;

namespace Dorlevio.Utils.ConsCodes
{
    public class ConsCodeConverter : IConsCodeConverter
    {
        #region Члены IConsCodeConverter
        public IConsCode CreateGroup(IConsCode source)
        {
            // Only ConsCodeImpl sources work; any other IConsCode makes c null, and the field
            // access then throws NullReferenceException.
            ConsCodeImpl c = source as ConsCodeImpl;
            return new ConsCodeImpl(c.Parser, c.ConsCodeType, c.Production, c.SerialNumber, c.ComplexGroup,
                c.Group, c.SubAssemblings, 0, c.IsHasZeroAtEnd, c._modification, c._partNumber, c.Suffix, c.DocSuffix, c.Prj, c.Lng, c.Machines, c.Change, c.TechUnit);
        }
        public IConsCode CreateComplexGroup(IConsCode source)
        {
            ConsCodeImpl c = source as ConsCodeImpl;
            // Compared with CreateGroup, this also clears the group and sub-assemblies.
            // CreateProduction further clears the serial number and complex group.
            return new ConsCodeImpl(c.Parser, c.ConsCodeType, c.Production, c.SerialNumber, c.ComplexGroup,
                0, new string[0], 0, c.IsHasZeroAtEnd, c._modification, c._partNumber, c.Suffix, c.DocSuffix, c.Prj, c.Lng, c.Machines, c.Change, c.TechUnit);
        }
        public IConsCode CreateProduction(IConsCode source)
        {
            ConsCodeImpl c = source as ConsCodeImpl;
            return new ConsCodeImpl(c.Parser, c.ConsCodeType, c.Production,
                0, 0, 0, new string[0], 0, c.IsHasZeroAtEnd, c._modification, c._partNumber, c.Suffix, c.DocSuffix, c.Prj, c.Lng, c.Machines, c.Change, c.TechUnit);
        }
        #endregion
    }
}
