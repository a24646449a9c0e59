using System.Collections.Generic;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  /// <summary>A table an argument page edits: its records (rows) as the page's grid shows them.</summary>
  internal class RFxTabularData : PropertyChangedBase
  {
    public RFxTabularData(IEnumerable<object> records)
    {
      Records = new ObservableCollection<object>(records ?? new object[0]);
    }

    public ObservableCollection<object> Records { get; }

    /// <summary>The page is done with the table: its records are let go.</summary>
    public void Uninitialize() => Records.Clear();
  }
}
