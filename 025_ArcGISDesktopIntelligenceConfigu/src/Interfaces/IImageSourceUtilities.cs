using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Intelligence.Configuration.Interfaces
{
	/// <summary>
	/// Caches the images and colours used to draw rows, keyed by layer URI.
	/// </summary>
	internal interface IImageSourceUtilities
	{
		// ReSharper disable once UnusedMember.Global
		(ImageSource LargeSwatch, ImageSource SmallSwatch, CIMColor Color) GetImageSource(Row row, CIMRenderer renderer, string layerURI);

        /// <summary>
		///     Resets all caches stored.
		/// </summary>
		void Reset(string uri = "");

		/// <summary>
		/// Resets the caches for each URI in the list.
		/// </summary>
		void Reset(List<string> uris);

		/// <summary>
		///     Resets the stored image sources based on layer symbology.
		/// </summary>
		void ResetLayerBasedSymbologyCache(string uri = "");

		void ResetLayerBasedSymbologyCache (List<string> uris);

		/// <summary>
		///     Resets the stored image sources based on preference selection of glyph function.
		/// </summary>
		void ResetOverrideSymbologyCache(string uri = "");

		void ResetOverrideSymbologyCache(List<string> uris);

		(ImageSource LargeSwatch, ImageSource SmallSwatch, CIMColor Color) GetOverrideSymbology(string uri);

		/// <summary>
		/// Replaces the cached override symbology for the URI.
		/// </summary>
		void UpdateOverrideSymbologyCache(string uri, (ImageSource LargeSwatch, ImageSource SmallSwatch, CIMColor Color) newOverrideSymbology);

		/// <summary>
		/// Returns the cached override symbology for the URI, building it from the symbol reference
		/// when none is cached.
		/// </summary>
		Task<(ImageSource LargeSwatch, ImageSource SmallSwatch, CIMColor Color)> GetOrAddOverrideSymbologyCacheAsync(string uri, string newOverrideSymbolReference);
	}
}
