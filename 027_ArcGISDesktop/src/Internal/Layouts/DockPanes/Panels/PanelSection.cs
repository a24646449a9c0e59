using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  /// <summary>
  /// One section (interval, appearance, visibility, ...) of a grid panel's components page. The
  /// components panel fills it from the selected grid components in three steps: reset, the values
  /// of each selected component's northing and easting lines, then finalize; it hides the sections
  /// that no selected component uses.
  /// </summary>
  internal abstract class PanelSection : ViewModelBase
  {
    private bool _visible;
    protected GridPanelVMBase _vm;

    protected PanelSection(string caption, GridPanelVMBase vm)
    {
      Caption = caption;
      _vm = vm;
    }

    public string Caption { get; }

    public bool Visible
    {
      get => _visible;
      set
      {
        if (SetProperty(ref _visible, value, () => Visible))
          OnVisibleChanged(value);
      }
    }

    protected virtual void OnVisibleChanged(bool vis)
    {
    }

    internal virtual void SetupEvents()
    {
    }

    internal virtual void RemoveEvents()
    {
    }

    internal virtual void Refresh(CIMMapGrid mapGrid)
    {
    }

    internal virtual void ResetSectionValues(GridComponentManager mgr)
    {
    }

    internal virtual void SetComponentValuesAsync(CIMGridLine northing, CIMGridLine easting, GridElementType elementType)
    {
    }

    internal virtual void FinalizeSectionValues()
    {
    }
  }
}
