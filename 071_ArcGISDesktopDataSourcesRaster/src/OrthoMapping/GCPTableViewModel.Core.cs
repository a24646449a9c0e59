using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// The control point table's state: its rows (records with OID, PID, Label, X, Y, Z, IsGCP and the
  /// XyAccuracy/ZAccuracy records), the selection, the synchroniser that carries out its commands,
  /// and the spatial and vertical settings its exports and dialogs use.
  /// </summary>
  internal partial class GCPTableViewModel
  {
    private IGCPTableSync _sync;
    private readonly ObservableCollection<dynamic> _gcpTable = new ObservableCollection<dynamic>();
    private readonly DelayedInvoker _debouncer = new DelayedInvoker(50);

    // The table's spatial reference as written in the export's Srs column.
    private string _sr;
    // The vertical settings: the elevation source's spatial reference, the properties and datum
    // transformation that the elevation VCS dialog returns.
    private bool _isSatellite;
    private SpatialReference _demsr;
    private object _props;
    private string _datumXml;
    private bool _showWarning = true;
    private bool _hasDeletion;
    private IReadOnlyDictionary<double, string> _reservedAccuracyValues = new Dictionary<double, string>();

    // The point that FlashGCPAsync shows.
    private MapPoint _gcp;

    private object _selectedItem;
    private List<dynamic> _selectedGCPs = new List<dynamic>();

    /// <summary>The current row; a record with OID, PID and IsGCP.</summary>
    public dynamic SelectedItem
    {
      get => _selectedItem;
      set => SetProperty(ref _selectedItem, (object)value, nameof(SelectedItem));
    }

    /// <summary>The selected rows.</summary>
    public List<dynamic> SelectedGCPs
    {
      get => _selectedGCPs;
      set => SetProperty(ref _selectedGCPs, value ?? new List<dynamic>(), () => SelectedGCPs);
    }

    /// <summary>Flashes the stored point in the active map view; nothing when no point is stored.</summary>
    internal Task FlashGCPAsync(bool isGCP)
    {
      return _gcp == null ? Task.CompletedTask : OverlayGraphicWrapper.FlashGeometryAsync(_gcp);
    }
  }
}
