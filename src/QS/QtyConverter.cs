/*
 * Lets designers and property grids turn text into a quantity object by passing the string and a
 * preferred unit to Qty.Parse. PreferredMU supplies that unit and is "шт." unless changed.
 * QtyExtentions.GetRate gives the ratio of a quantity's amount to that of its alternative
 * quantity.
 */
namespace Dorlevio.Utils.QS
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    /// <summary>
    /// Конвертер для вЬЛЛˆЛ≤Ы©.
    /// </summary>
    /// <seealso cref="System.ComponentModel.TypeConverter"/>
    public class QtyConverter : TypeConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QtyConverter"/> class.
        /// </summary>
        public QtyConverter()
        {
            // DefaultValue only tells designers the default, so this assignment is what actually
            // sets it.
            PreferredMU = "шт.";
        }

        /// <summary>
        /// •‰БЌЛ©Ы≥ б–£…ѓеЀ≤ЛљЛ™™Ы.
        /// </summary>
        [DefaultValue("шт.")]
        public string PreferredMU { get; set; }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Strings are accepted here; any other source type is left to the base converter.
            if (sourceType == typeof(string))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is string))
            {
                // Non-string values go to the base class, which throws NotSupportedException for
                // types it cannot convert.
                return base.ConvertFrom(context, culture, value);
            }

            return Qty.Parse(value as string, PreferredMU);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }

            // Only a string value converted to IQty is parsed here; conversion to string and any
            // other pair fall through to the base converter.
            if (destinationType == typeof(IQty) && value is string)
            {
                return Qty.Parse(value as string, PreferredMU);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Extention methods for Qty.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class QtyExtentions
    {
        /// <summary>
        /// Gets the rate.
        /// </summary>
        /// <param name="qty">The qty.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">qty</exception>
        public static double GetRate(this IQty qty)
        {
            if (qty == null)
            {
                throw new ArgumentNullException("qty");
            }

            // A quantity without an alternative has a rate of 1.
            if (!qty.HasAlternativeQty)
            {
                return 1;
            }

            IQty alterQty = qty.GetAlternativeQty();

            // Example: Amount 10 with an alternative Amount of 2 gives a rate of 5.
            return qty.Amount / alterQty.Amount;
        }
    }
}
