/*
 * Adds optional export to a graphics manager. When export is on, some update frames are forced to
 * run immediately, and after they render, the current graphics are saved. A subclass hook must
 * confirm enabling, and a refusal resets all export state.
 */
using System;
using System.Linq;
using ArcGIS.Core.CIM;
using System.Threading.Tasks;
using ArcGIS.Desktop.FullMotionVideo.Utilities;

namespace ArcGIS.Desktop.FullMotionVideo.Graphics
{
  internal abstract class ExportableGraphicsManagerBase : GraphicsManagerBase
  {
    private bool _isExportEnabled;

    protected ExportParams _exportParams;
    protected ExportTimer _exportTimer = new ExportTimer();

    public ExportableGraphicsManagerBase(VideoPaneViewModel videoPaneVM)
      : base(videoPaneVM)
    { }

    internal override Task UpdateAsync(object data, bool immediate = false)
    {
      // Because && short-circuits, _exportTimer.Step() is called only when export is enabled and
      // the update is not already immediate.
      var isExportEnabled = IsExportEnabled && !immediate && _exportTimer.Step();
      // An export frame is pushed through as immediate.
      return UpdateAsyncInternal(data, immediate | isExportEnabled,
        async d => {
          await UpdateAsyncImpl(d);
          if (isExportEnabled)
            SaveAsyncImpl(d, Graphics.ToList());
        });
    }

    public bool IsExportEnabled
    {
      get { return _isExportEnabled; }
      set { SetProperty(ref _isExportEnabled, value, () => IsExportEnabled); }
    }

    internal virtual void DisableExport()
    {
      _exportTimer.Stop();
      _exportParams = default(ExportParams);
      IsExportEnabled = false;
    }
    
    internal async Task InvokeEnableExport()
    {
      var isEnabled = IsExportEnabled;
      if (isEnabled)
      {
        // Only a request that starts out enabled is confirmed by the subclass. If it returns
        // false, the flag becomes false and the export state is reset below.
        var ok = await InvokeEnableExportImpl();
        isEnabled = IsExportEnabled = ok;
      }
      if (!isEnabled)
        DisableExport();

      // This notification is raised on every call, whether or not the value changed.
      NotifyPropertyChanged("IsExportEnabled");
    }

    protected abstract Task<bool> InvokeEnableExportImpl();
  }
}
