/*
 * Lets a binding converter be written with typed Convert and ConvertBack: the IValueConverter
 * members that WPF calls cast the value to the type, pass it on, and ignore target type, parameter
 * and culture.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SolraBex.Common
{
    /// <summary>
    /// Typed base for binding converters.
    /// </summary>
    public abstract class ValueConverter<TIn, TOut> : IValueConverter
    {
        public abstract TOut Convert(TIn value);

        public abstract TIn ConvertBack(TOut value);

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert((TIn)value);
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertBack((TOut)value);
        }
    }
}
