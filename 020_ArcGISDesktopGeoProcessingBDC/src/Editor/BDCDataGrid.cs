using System.Windows.Controls;

namespace ArcGIS.Desktop.GeoProcessing.BDC.Editor
{
  /// <summary>The data grid the connection pages and preview show their rows in.</summary>
  internal class BDCDataGrid : DataGrid { }
}
