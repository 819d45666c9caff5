namespace Dorlevio.Utils.DocSuffixes
{
	/// <summary>
	/// Not flags: only one post-suffix can be set at a time.
	/// </summary>
	public enum PostSuffix
	{
		/// <summary>
		/// Отсутсвует.
		/// </summary>
		None = 0,
		/// <summary>
		/// -ЭКС
		/// </summary>
		Export = 1,
		/// <summary>
		/// -ЛС
		/// </summary>
		List = 2,
		/// <summary>
		/// -#
		/// </summary>
		OldList = 3,
	}
}
