using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Common.Models;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;

namespace ArcGIS.Desktop.Intelligence.Models
{
    internal static partial class ImageSourceUtilities
    {
        /// <summary>
        /// Symbols are drawn at this many times their display size (the native node and timeline
        /// queries take it as their symbol scalar), so an image's size divided by it is its size
        /// on screen.
        /// </summary>
        internal static int ImageScaler => 2;

        /// <summary>The side, in display units, of the patch a symbol given only as XML is drawn in.</summary>
        private const int DefaultPatchSize = 32;

        /// <summary>The bitmap of a native preview buffer, frozen so any thread can use it; null without a buffer.</summary>
        internal static BitmapSource CreateBitmapFromBuffer(IPreviewBufferInterop buffer)
        {
            if (buffer == null)
                return null;
            var bitmap = BitmapUtil.CreateBitmapFromBuffer(buffer.GetBuffer(), buffer.GetSize());
            if (bitmap is { CanFreeze: true, IsFrozen: false })
                bitmap.Freeze();
            return bitmap;
        }

        /// <summary>
        /// The images of a symbol and its highlighted form from their preview buffers, with the
        /// symbol's average colour; the default item when the symbol's buffer gives no image.
        /// </summary>
        internal static Task<ImageSourceCacheItem> GetPreviewImageFromSymbolReferencePreviewBufferAsync(
            IPreviewBufferInterop symbolBuffer, IPreviewBufferInterop highlightedBuffer, ImageSourceCacheItem defaultItem)
        {
            var image = CreateBitmapFromBuffer(symbolBuffer);
            if (image == null)
                return Task.FromResult(defaultItem);
            var highlighted = CreateBitmapFromBuffer(highlightedBuffer) ?? image;
            return Task.FromResult(new ImageSourceCacheItem(image, highlighted, GetAverageColor(image) ?? defaultItem.AverageColor));
        }

        /// <summary>
        /// The images of the symbol reference (as XML) drawn at the image scale, on the worker
        /// thread; null for no XML or when no image is drawn. The highlighted image is the same.
        /// </summary>
        internal static async Task<ImageSourceCacheItem?> GetSymbolImageSourceFromSymbolReferenceXmlForIntelAsync(string symbolReferenceXml)
        {
            var image = await GetSymbolImageSourceFromSymbolReferenceXmlAsync(symbolReferenceXml, DefaultPatchSize * ImageScaler);
            if (image == null)
                return null;
            return new ImageSourceCacheItem(image, image, GetAverageColor(image) ?? NullImageSource.AverageColor);
        }

        /// <summary>The image of the symbol reference (as XML) for the symbol picker, at display size; null for no XML.</summary>
        internal static async Task<ImageSource> GetSymbolImageSourceFromSymbolReferenceXmlForSymbolPickerAsync(string symbolReferenceXml)
            => await GetSymbolImageSourceFromSymbolReferenceXmlAsync(symbolReferenceXml, DefaultPatchSize);

        private static Task<BitmapSource> GetSymbolImageSourceFromSymbolReferenceXmlAsync(string symbolReferenceXml, int patchSize)
        {
            if (string.IsNullOrWhiteSpace(symbolReferenceXml))
                return Task.FromResult<BitmapSource>(null);
            return QueuedTask.Run(() => CreateBitmapFromBuffer(SymbolUtil.GenerateStyleItemPreviewBuffer(symbolReferenceXml, patchSize, patchSize, false)));
        }

        /// <summary>The mean colour of the image's visible (not fully transparent) pixels; null when it has none.</summary>
        private static CIMColor GetAverageColor(BitmapSource image)
        {
            var bgra = image.Format == PixelFormats.Bgra32 ? image : new FormatConvertedBitmap(image, PixelFormats.Bgra32, null, 0);
            int stride = bgra.PixelWidth * 4;
            var pixels = new byte[stride * bgra.PixelHeight];
            bgra.CopyPixels(pixels, stride, 0);
            long r = 0, g = 0, b = 0, count = 0;
            for (int i = 0; i < pixels.Length; i += 4)
            {
                if (pixels[i + 3] == 0)
                    continue;
                b += pixels[i];
                g += pixels[i + 1];
                r += pixels[i + 2];
                count++;
            }
            return count == 0 ? null : CIMColor.CreateRGBColor(r / count, g / count, b / count);
        }
    }
}
