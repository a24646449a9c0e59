using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using System.Windows.Controls;
using System.Windows;
using ESRI.ArcGIS.ItemIndex;
using Timer = System.Timers.Timer;
using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal partial class OrthoProdOrthorectifyViewModel : OrthoProdProviderBase
	{
	}
}
