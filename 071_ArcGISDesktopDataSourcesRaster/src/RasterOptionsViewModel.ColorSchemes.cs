/*
 * Derives the pyramid compression quality flag from the compression type code, and clears any one
 * of four default color ramps to null.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster
{
	internal partial class RasterOptionsViewModel : Page
	{
		private void UpdateEnablePyramidCompressionQualityFlag()
		{
			// The flag is true only for codes 2 and 11; for example, code 11 sets it true and any
			// other code sets it false.
			var isFirstQualityType = _settings.PyramidCompressionType == 2;
			_settings.EnablePyramidCompressionQuality = isFirstQualityType || _settings.PyramidCompressionType == 11;
		}

		/// <summary>
		/// Each reset clears only its own ramp and leaves the other three unchanged.
		/// </summary>
		private void ResetStretchColorScheme()
		{
			_settings.DefaultStretchColorRamp = null;
		}

		private void ResetClassifyColorScheme()
		{
			_settings.DefaultClassifyColorRamp = null;
		}

		private void ResetDiscreteColorScheme()
		{
			_settings.DefaultDiscreteColorRamp = null;
		}

		private void ResetUniqueValueColorScheme()
		{
			_settings.DefaultUniqueValueColorRamp = null;
		}
	}
}
