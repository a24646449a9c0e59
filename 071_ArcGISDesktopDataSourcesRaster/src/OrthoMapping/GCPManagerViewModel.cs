using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// The GCP manager of one session, shown in the GCP manager dock pane: the session's ground control
  /// points as the engine reports them after each query (refresh), and the image viewer that takes the
  /// pane's viewer shortcuts.
  /// </summary>
  internal class GCPManagerViewModel : PropertyChangedBase
  {
    private readonly IBlockGeoreferencingSupport _georeferencing;
    private bool _isActive;

    /// <summary>One ground control or check point as the engine reports it.</summary>
    internal class GCPRecord
    {
      public int OID { get; set; }
      public int PointID { get; set; }
      public bool IsCheckPoint { get; set; }
      public double[] XYZ { get; set; }
      public double[] Residuals { get; set; }
      public int NumberOfLinks { get; set; }
      public string Label { get; set; }
    }

    public GCPManagerViewModel(IBlockGeoreferencingSupport georeferencing, bool isRealityMapping)
    {
      _georeferencing = georeferencing;
      IsRealityMapping = isRealityMapping;
      RefreshCommand = new RelayCommand(async () => await RefreshAsync(), () => IsActive);
    }

    public bool IsRealityMapping { get; }

    public bool IsActive
    {
      get => _isActive;
      private set => SetProperty(ref _isActive, value, () => IsActive);
    }

    /// <summary>Whether the pane shows the manager now (hidden panes skip refreshes).</summary>
    public bool IsShown { get; private set; }

    public ObservableCollection<GCPRecord> GCPs { get; } = new ObservableCollection<GCPRecord>();

    public ICommand RefreshCommand { get; }

    /// <summary>The image viewer of the manager, which handles the pane's viewer key commands.</summary>
    public IContentsProvider ImageViewerVM { get; set; }

    public Task ActivateAsync()
    {
      IsActive = true;
      IsShown = true;
      return RefreshAsync();
    }

    public Task DeactivateAsync()
    {
      IsActive = false;
      return Task.CompletedTask;
    }

    public Task OnShowAsync(bool isVisible)
    {
      IsShown = isVisible;
      return isVisible && IsActive ? RefreshAsync() : Task.CompletedTask;
    }

    public Task OnHiddenAsync()
    {
      IsShown = false;
      return Task.CompletedTask;
    }

    /// <summary>Clears the points and asks the session for them again; the engine reports each one (AddGCP).</summary>
    public Task RefreshAsync()
    {
      GCPs.Clear();
      return _georeferencing?.QueryGCPsAsync() ?? Task.CompletedTask;
    }

    /// <summary>Takes one point the engine reports for the last query.</summary>
    public void AddGCP(int oid, int pid, bool isCheckPoint, double[] xyz, double[] residuals, int nLinks, string label) =>
      GCPs.Add(new GCPRecord { OID = oid, PointID = pid, IsCheckPoint = isCheckPoint, XYZ = xyz, Residuals = residuals, NumberOfLinks = nLinks, Label = label });
  }
}
