/*
 * Extends the extent picker view model with a nullable dialog result and an apply command. Running
 * the command sets DialogResult to true, and callers read that after the dialog closes to decide
 * whether to take the picked Extents. A disposed flag makes repeated Dispose calls do nothing.
 */
using System;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Internal.Catalog;

using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  internal class SpatialFilterViewModel : ExtentPickerControlViewModel
  {
    private bool? _dialogResult = null;

    private RelayCommand _applyFilterCommand = null;
    public ICommand ApplyFilterCommand { get { return _applyFilterCommand; } }

    public SpatialFilterViewModel() : base()
    {
      // The can-execute delegate always returns true, so the apply command is never disabled.
      _applyFilterCommand = new RelayCommand(() => OnApplyFilterCommand(), () => true);
    }

    #region IDisposable members
    private bool disposed = false;

    /// <summary>
    /// When called from the finalizer (true), the command is not disconnected; only explicit
    /// disposal does that before handing off to the base class.
    /// </summary>
    protected override void Dispose(bool garbageCollector)
    {
      if (disposed)
        return;

      if (!garbageCollector)
      {
        _applyFilterCommand.Disconnect();
      }
      disposed = true;

      base.Dispose(garbageCollector);
    }

    ~SpatialFilterViewModel()
    {
      Dispose(true);
    }
    #endregion

    #region Properties

    private void OnApplyFilterCommand()
    {
      DialogResult = true;
    }

    public bool? DialogResult
    {
      get
      {
        return _dialogResult;
      }
      set
      {
        SetProperty(ref _dialogResult, value, () => DialogResult);
      }
    }


    #endregion
  }
}
