using System;
using System.Globalization;
using System.Windows.Data;

namespace Utilities.Converter
{
    public class DivideBindingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double? divisor = null;
            double divident;
            double htv;

            if (value != null && (double.TryParse(value.ToString(), out divident) && double.TryParse(parameter.ToString(), out htv)))
            {
                divisor = divident / htv;
            }
            return divisor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
