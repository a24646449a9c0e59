using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using CommonImageSources = ArcGIS.Desktop.Intelligence.Common.Interfaces.IImageSourceUtilities;

namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
    /// <summary>
    /// The swatch caches as the common part's timeline code asks for them (its tuple names: the image, its
    /// half tone and the color, which are this class's large swatch, small swatch and color).
    /// </summary>
    internal partial class ImageSourceUtilities : CommonImageSources
    {
        (ImageSource imageSource, ImageSource halfTone, CIMColor color) CommonImageSources.DefaultImageSource => DefaultImageSource;

        Task<(ImageSource imageSource, ImageSource halfTone, CIMColor color)> CommonImageSources.GetImageSourceAsync(Row row, CIMRenderer renderer, string layerURI) =>
            Task.FromResult<(ImageSource imageSource, ImageSource halfTone, CIMColor color)>(GetImageSource(row, renderer, layerURI));

        (ImageSource imageSource, ImageSource halfTone, CIMColor color) CommonImageSources.GetOverrideSymbology(string uri) => GetOverrideSymbology(uri);

        void CommonImageSources.UpdateOverrideSymbologyCache(string uri, (ImageSource imageSource, ImageSource halfTone, CIMColor color) newOverrideSymbology) =>
            UpdateOverrideSymbologyCache(uri, newOverrideSymbology);

        async Task<(ImageSource imageSource, ImageSource halfTone, CIMColor color)> CommonImageSources.GetOrAddOverrideSymbologyCacheAsync(string uri, string newOverrideSymbolReference) =>
            await GetOrAddOverrideSymbologyCacheAsync(uri, newOverrideSymbolReference);

        /// <summary>This class keeps no sorted class breaks (it reads the renderer's breaks on each call), so there is nothing to clear.</summary>
        public void ResetSortedClassBreaksCache(string uri = "")
        {
        }

        public void ResetSortedClassBreaksCache(List<string> uris)
        {
        }
    }
}
