/*
 * Formats byte counts as text in binary units, each step dividing by 1024. The Einheit members
 * carry their unit suffixes as Description attributes, which ConvertBytesToSizeSuffix reads
 * through GetDescription.
 */
using System;
using System.ComponentModel;
using Utilities.Extensions;

namespace Utilities.Helper
{
    public class BytesConverter
    {
        public enum Einheit
        {
            [Description("none")] NONE = -1,
            [Description("bytes")] BYTES = 0,
            [Description("KB")] KILOBYTES = 1,
            [Description("MB")] MEGABYTES = 2,
            [Description("GB")] GIGABYTES = 3,
            [Description("TB")] TERABYTES = 4,
            [Description("PB")] PETABYTES = 5,
            [Description("EB")] EXABYTE = 6,
            [Description("ZB")] ZETTABYTES = 7,
            [Description("YB")] YOTTABYTES = 8,
        }

        /// <summary>
        /// Divides by 1024 once per unit step and prints the requested decimals in the current
        /// culture. For example, 1536 bytes to KILOBYTES with 1 decimal gives "1.5".
        /// </summary>
        public static string ConvertBytesToEinheit(long bytes, Einheit zielEinheit, int nachkommastellen)
        {

            double result = bytes;
            for (int i = 0; i < (int)zielEinheit; i++)
            {
                result /= 1024;
            }
            return result.ToString("F" + nachkommastellen);
        }

        public static string ConvertBytesToSizeSuffix(long bytes, int nachkommastellen)
        {
            if (nachkommastellen < 0)
            {
                throw new ArgumentOutOfRangeException("nachkommastellen");
            }
            if (bytes == 0)
            {
                // With bytes 0 the format string becomes "{0:n0} bytes", giving "0 bytes" at any
                // precision.
                return string.Format("{0:n" + bytes + "} bytes", 0);
            }
            // mag counts whole steps of 1024; for example, 1,572,864 bytes gives mag 2, and
            // dividing by 1 shifted left by 20 bits gives 1.5.
            int mag = (int)Math.Log(bytes, 1024);
            decimal adjustedSize = (decimal)bytes / (1L << (mag * 10));

            // A value that would round to 1000 or more moves up one unit. For example, 1,048,000
            // bytes is 1023.44 KB and is shown as about 0.9995 MB instead.
            if (Math.Round(adjustedSize, nachkommastellen) >= 1000)
            {
                mag += 1;
                adjustedSize /= 1024;
            }
            Einheit einheit = Einheit.NONE;
            foreach (Einheit e in Enum.GetValues(typeof(Einheit)))
            {
                if ((int)e == mag)
                {
                    einheit = e;
                    break;
                }
            }
            string sizeSuffix = einheit.GetDescription();
            return string.Format("{0:n" + nachkommastellen + "} {1}", adjustedSize, sizeSuffix);
        }

        public static double ConvertBytesToMegabytes(long bytes)
        {
            return ((bytes / 1024d) / 1024d);
        }

        private static double ConvertKilobytesToMegabytes(long kilobytes)
        {
            return kilobytes / 1024d;
        }
    }
}
