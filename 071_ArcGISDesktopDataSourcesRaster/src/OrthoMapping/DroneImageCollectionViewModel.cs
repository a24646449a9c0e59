/*
 * Holds the state of a drone image collection view model: a flag for whether images exist, a count
 * of images missing EXIF GPS reference data, a collection view, three native property sets, a
 * default GPS spatial reference and two folder commands.
 */
using System.ComponentModel;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Mapping;

using Microsoft.Win32;
using SpatialReference = ArcGIS.Core.Geometry.SpatialReference;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
	internal partial class DroneImageCollectionViewModel : ImageCollectionViewModelBase
	{
		private bool _hasImages = false;
		private int _nEXIFMissingGPSRefImages;

		private ICollectionView _imageCollectionCV;

		/// <summary>
		/// These fields spell out the full namespace because no using directive imports
		/// ArcGIS.Desktop.Internal.DesktopService.
		/// </summary>
		private ArcGIS.Desktop.Internal.DesktopService.INativePropertySet _cameraProperties;
		private ArcGIS.Desktop.Internal.DesktopService.INativePropertySet _orientationParameters;
		private ArcGIS.Desktop.Internal.DesktopService.INativePropertySet _altRefParameters;
		/// <summary>
		/// The alias near the top makes SpatialReference here the ArcGIS.Core.Geometry type.
		/// </summary>
		private SpatialReference _defaultGPSSpatialRef;

		private RelayCommand _browseGenericFoldersCmd;
		private RelayCommand _removeSelectedGenericFoldersCmd;
	}
}
