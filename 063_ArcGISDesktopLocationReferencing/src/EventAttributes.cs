using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// An event layer offered by the event replacement's last screen: checked layers have their
  /// events along the span retired and replaced; a layer that cannot be edited is shown disabled.
  /// </summary>
  internal class EventAttributes : PropertyChangedBase
  {
    private bool _isChecked;

    public EventAttributes(LrsLayerInfo eventLayer, string name)
    {
      EventLayer = eventLayer;
      Name = name;
      IsEnabled = eventLayer.AllowEditing;
    }

    public LrsLayerInfo EventLayer { get; }

    public string Name { get; }

    public bool IsEnabled { get; }

    public bool IsChecked
    {
      get => _isChecked;
      set => SetProperty(ref _isChecked, value, () => IsChecked);
    }

    public override string ToString() => Name;
  }
}
