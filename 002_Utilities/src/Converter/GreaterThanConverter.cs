/*
 * One-way converter that reports whether a numeric bound value exceeds a threshold given as the
 * converter parameter. A null value or parameter yields null, while a value or threshold that
 * cannot be parsed yields false.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Utilities.Converter
{
    public class GreaterThanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null)
                return null;

            string minText = parameter.ToString();
            double min;

            double? val = null;
            // Each boxed numeric type is unboxed to its exact type before it widens to double,
            // since unboxing a boxed int straight to double would throw.
            if (value is double) val = (double)value;
            else if (value is int) val = (int)value;
            else if (value is decimal) val = (double)(decimal)value;
            else if (value is float) val = (float)value;
            else if (value is long) val = (long)value;
            else if (value is byte) val = (byte)value;
            else if (value is char) val = (char)value;
            else if (value is sbyte) val = (sbyte)value;
            else if (value is short) val = (short)value;
            else if (value is ulong) val = (ulong)value;
            else if (value is ushort) val = (ushort)value;
            else
            {
                double d;
                // Other values are parsed with the binding's culture, but the threshold below is
                // parsed invariantly, so a parameter of "1.5" means one and a half in every
                // locale.
                if (double.TryParse(value.ToString(), NumberStyles.Number, culture, out d))
                {
                    val = d;
                }
            }
            if (val != null && double.TryParse(minText, NumberStyles.Number, CultureInfo.InvariantCulture, out min))
            {
                return val > min;
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
