using System;
using System.Diagnostics;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.DataSourcesRaster.Mensuration;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Mensuration;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  /// <summary>
  /// The module as the mapping part finds it (IInternalDataSourcesRasterModule: its mensuration and the
  /// current display slice), and as the engine calls it back (raster service and progress).
  /// </summary>
  public sealed partial class DataSourcesRasterModule : IInternalDataSourcesRasterModule, _IRasterServiceCallback, IProgressSync
  {
    private static readonly MensurationInternal _mensurationInternal = new MensurationInternal();

    /// <summary>The progressor the engine's progress reports (IProgressSync) go to; none by default.</summary>
    internal static Progressor EngineProgressor { get; set; } = Progressor.None;

    /// <summary>The current display slice's controls listen here for a layer's new slice.</summary>
    internal static event Action<CIMRasterMultidimensionalDisplayDefinition> CurrentDisplaySliceChanged;

    void IInternalDataSourcesRasterModule.UpdateCurrentDisplaySliceUI(CIMRasterMultidimensionalDisplayDefinition displayDef) =>
      CurrentDisplaySliceChanged?.Invoke(displayDef);

    #region IInternalDataSourcesRasterModule

    IInternalMensuration IInternalDataSourcesRasterModule.MensurationInternal => _mensurationInternal;

    #endregion

    #region _IRasterServiceCallback, IProgressSync

    void _IRasterServiceCallback.OnOperationStatusChanged(string operation, string status) =>
      Trace.WriteLine($"DataSourcesRasterModule: {operation}: {status}");

    // The history pane refreshes itself from the engine's history (no history manager stands in the build).
    void _IRasterServiceCallback.OnNotifyHistoryItemStatus(string itemID, string name, esriHistoryItemType type, esriHistoryItemStatus status, bool refresh) =>
      Trace.WriteLine($"DataSourcesRasterModule: {name} ({itemID}): {status}");

    // No options dialog stands in the build: the engine's proposed options are taken as they are.
    void _IRasterServiceCallback.OnShowRasterDataOptimizationOptions(ref RasterDataOptimizationParams @params) =>
      @params.DialogYes0No1Cancel2 = 0;

    void IProgressSync.OnProgressMessage(string txt) => EngineProgressor.Message = txt;

    void IProgressSync.OnProgressPos(int pos) => EngineProgressor.Value = (uint)Math.Max(0, pos);

    #endregion
  }
}
