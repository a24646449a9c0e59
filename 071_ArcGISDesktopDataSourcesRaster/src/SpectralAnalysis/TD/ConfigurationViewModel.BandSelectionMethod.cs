/*
 * Declares, nested in the view model, a private set of ways to pick bands, with All held apart
 * from the others.
 */
using System;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ESRI.ArcGIS.ItemIndex;
using Action = System.Action;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.TD
{
	internal partial class ConfigurationViewModel : TargetDetectionContentsProviderBase
	{
		private enum BandSelectionMethod
		{
			/// <summary>
			/// All is -1, so ID is 0, Wavelength is 1 and Name is 2.
			/// </summary>
			All = -1,
			ID,
			Wavelength,
			Name
		}
	}
}
