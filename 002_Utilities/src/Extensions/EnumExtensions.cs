/*
 * Returns the Description attribute text of an enum value. Non-enum arguments, values without the
 * attribute and values not declared in the enum all give an empty string.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Utilities.Extensions
{
    public static class EnumExtensions
    {
        public static string GetDescription<T>(this T e) where T : IConvertible
        {
            if (e is Enum)
            {
                Type type = e.GetType();
                Array values = System.Enum.GetValues(type);

                // Each declared value is unboxed as int and compared with the argument's Int32
                // form. The first match whose member carries the attribute returns its text.
                foreach (int val in values)
                {
                    if (val == e.ToInt32(CultureInfo.InvariantCulture))
                    {
                        var descriptionAttribute = type.GetMember(type.GetEnumName(val))[0].GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false).FirstOrDefault() as System.ComponentModel.DescriptionAttribute;
                        if (descriptionAttribute != null)
                        {
                            return descriptionAttribute.Description;
                        }
                    }
                }
            }
            return string.Empty;
        }
    }
}
