/*
 * One-way converter that parses the bound value and the converter parameter as doubles and returns
 * their quotient. For example, value 300 with parameter "2" gives 150; a null value or text that
 * does not parse gives null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Utilities.Converter
{
    public class DivideBindingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double? quotient = null;
            double dividend;
            double divisor;

            if (value != null && (double.TryParse(value.ToString(), out dividend) && double.TryParse(parameter.ToString(), out divisor)))
            {
                quotient = dividend / divisor;
            }
            return quotient;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
