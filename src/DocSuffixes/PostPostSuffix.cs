using System;

namespace Dorlevio.Utils.DocSuffixes
{
	/// <summary>
	/// Flags, so ЛУ and УЛ can be combined in one value.
	/// </summary>
	[Flags]
	public enum PostPostSuffix
	{
		/// <summary>
		/// Отсутсвует.
		/// </summary>
		None = 0,
		/// <summary>
		/// -ЛУ, последовательно, -ПУ#, -ПУ_, -ПУХЛ.
		/// </summary>
		ЛУ = 1 << 0,
		/// <summary>
		/// -УЛ, параллельно.
		/// </summary>
		УЛ = 1 << 1
	}
}
