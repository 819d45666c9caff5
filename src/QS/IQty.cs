/*
 * A quantity: an amount in a Mu unit, possibly with an alternative quantity or a partial part,
 * comparable, equatable and formattable by culture or digit count.
 */
using System;
using System.Globalization;

namespace Dorlevio.Utils.QS
{
	public interface IQty : IComparable<IQty>, IEquatable<IQty>
	{
		double Amount { get; }
		Mu Mu { get; }
		bool HasAlternativeQty { get; }
		IQty GetAlternativeQty();
		bool IsPartial { get; }
		PartQty GetPartQty();
		string ToString(CultureInfo cultureInfo);
		string ToString(int digit);
	}
}
