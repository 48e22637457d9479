/*
 * A WPF binding converter that gives the runtime type of the bound value, so bindings can only
 * read from it, because ConvertBack throws.
 */
using System;
using System.Windows.Data;
using EVVEREL.Patterns;

namespace EVVEREL.LogicSentenceControl.BindingConverters
{
    public class TypeOfConverter:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value gives null instead of throwing; for example, a string value gives
            // typeof(string).
            return value != null ? value.GetType() : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
