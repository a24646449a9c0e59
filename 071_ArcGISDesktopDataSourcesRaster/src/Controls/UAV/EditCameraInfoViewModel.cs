using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls.UAV
{
  /// <summary>
  /// Empty view model deriving from ViewModelBase; it declares no members of its own, so any state
  /// or commands come from the base class.
  /// </summary>
  internal class EditCameraInfoViewModel : ViewModelBase
  {
  }
}
