using System.Windows.Media.Imaging;

namespace Utilities.Imaging
{
    public class DpiChanger
    {
        /// <summary>
        /// Copies the pixels unchanged into a new image that only carries the new DPI. The stride's
        /// +7 rounds up to whole bytes: 10 pixels at 1 bpp give 2.
        /// </summary>
        public BitmapSource GetBitmapSource(BitmapSource source, double targetDpi)
        {
            // Calculate stride of source
            int stride = (source.PixelWidth * source.Format.BitsPerPixel + 7) / 8;

            // Create data array to hold source pixel data
            var data = new byte[stride * source.PixelHeight];

            // Copy source image pixels to the data array
            source.CopyPixels(data, stride, 0);

            // Create a new BitmapSource object from pixel data
            return BitmapSource.Create(source.PixelWidth, source.PixelHeight, targetDpi, targetDpi,
                source.Format, source.Palette, data, stride);
        }
    }
}
