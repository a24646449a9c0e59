/*
 * Holds the state fields of a partial view model that acts as an IContentProviderSubPage: a
 * reference to a contents provider, a state-change callback and an esriOrthoWksType value.
 */
using System;
using System.Text.Json;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Core.Raster;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using Compression = System.IO.Compression;
using IContentsProvider = ArcGIS.Desktop.DataSourcesRaster.Controls.IContentsProvider;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
	internal partial class ImageCollectionLoaderOptionsViewModel : ViewModelBase, IContentProviderSubPage
	{
		#region Fields

		/// <summary>
		/// It has no access modifier, so C# makes it private, and it stays null until assigned.
		/// </summary>
		IContentsProvider _parent;

		/// <summary>
		/// It is null until assigned, so any invocation needs a null check.
		/// </summary>
		private Action<string, object> _onStateChangedAction;

		/// <summary>
		/// An enum field starts at its zero value until set.
		/// </summary>
		private esriOrthoWksType _imgCollectionType;

		#endregion
    }
}
