/*
 * Adds helpers to IConsCode. They cover a shorter ToString overload, predicates that classify a
 * code by which of Production, ComplexGroup, Group, Number and other parts are set, a test against
 * the ConsCode.Empty sentinel, and getters that derive the group, complex group or production code
 * through the shared ConsCode.Converter.
 */
using Dorlevio.Utils.ConsCodes.Impl;
using System;
namespace Dorlevio.Utils.ConsCodes
{
	public static class IConsCodeExtensions
	{
		public static string ToString(this IConsCode consCode, bool isWithProduction)
		{
			// Always passes true as the second flag.
			return consCode.ToString(isWithProduction, true);
		}
		/// <summary>
		/// Является ли ОСЧ изделием
		/// </summary>
		/// <returns></returns>
		public static bool IsProduction(this IConsCode consCode)
		{
			return
				!string.IsNullOrEmpty(consCode.Production) &&
				consCode.ComplexGroup == 0 && consCode.Group == 0 &&
				consCode.Number == 0 &&
				consCode.SubAssemblings.Length == 0;
		}
		/// <summary>
		/// Является ли ОСЧ комплексной группой
		/// </summary>
		/// <returns></returns>
		public static bool IsComplexGroup(this IConsCode consCode)
		{
			return
				!string.IsNullOrEmpty(consCode.Production) &&
				consCode.ComplexGroup != 0 && consCode.Group == 0 &&
				consCode.Number == 0;
		}
		/// <summary>
		/// Является ли ОСЧ простой группой
		/// </summary>
		/// <returns></returns>
		public static bool IsGroup(this IConsCode consCode)
		{
			// ComplexGroup is not checked here, so a code with both group levels set and Number 0
			// counts as a group but not as a complex group, because IsComplexGroup requires Group
			// to be 0.
			return
				!string.IsNullOrEmpty(consCode.Production) &&
				consCode.Group != 0 &&
				consCode.Number == 0;
		}

		/// <summary>
		/// Является ли ОСЧ сборочной единицей
		/// </summary>
		/// <returns></returns>
		public static bool IsAssembling(this IConsCode consCode)
		{
			// Groups and sub-assemblies are not checked; a non-zero Number with no part or
			// modification is enough.
			return
				!string.IsNullOrEmpty(consCode.Production) &&
				consCode.Number != 0 &&
				consCode.PartNumber == 0 &&
				consCode.Modification == 0;
		}



		public static bool IsEmpty(this IConsCode consCode)
		{
			// ConsCode.Empty is the value TryParse returns for a match it rejects.
			return consCode == ConsCode.Empty;
		}
		public static IConsCode GetGroup(this IConsCode consCode)
		{
			return Converter.CreateGroup(consCode);
		}
		public static IConsCode GetComplexGroup(this IConsCode consCode)
		{
			return Converter.CreateComplexGroup(consCode);
		}
		public static IConsCode GetProduction(this IConsCode consCode)
		{
			return Converter.CreateProduction(consCode);
		}

		static IConsCodeConverter Converter { get { return ConsCode.Converter; } }
	}
}
