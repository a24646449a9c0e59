using System;
using System.Windows.Controls;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>The extent an extent picker holds (null until one is picked).</summary>
  public partial class ExtentPickerControlViewModel : ViewModelBase, IDisposable
  {
    private Envelope _extent;

    /// <summary>Lets the picker go (the dialogs that show it dispose it when they close, accepted or not).</summary>
    public void Dispose()
    {
      Dispose(false);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases what the picker holds; <paramref name="garbageCollector"/> is true when the finalizer calls
    /// (the derived pickers let their commands go only on an explicit Dispose). The picker itself holds only its extent.
    /// </summary>
    protected virtual void Dispose(bool garbageCollector)
    {
      if (!garbageCollector)
        _extent = null;
    }

    public Envelope Extent
    {
      get => _extent;
      set => SetProperty(ref _extent, value, () => Extent);
    }
  }

  /// <summary>The control that shows an extent picker's view model (its data context).</summary>
  public class ExtentPickerControl : UserControl
  {
  }
}
