using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// A resource (map, layer, table, layout, tool) that a step refers to, by its type and Uri.
  /// </summary>
  internal class ResourceItemViewModel : PropertyChangedBase
  {
    private bool _isBroken;

    internal ResourceItemViewModel(ParameterType resourceType, string uri)
    {
      ResourceType = resourceType;
      Uri = uri;
    }

    public ParameterType ResourceType { get; }

    public string Uri { get; }

    public bool IsBroken
    {
      get { return _isBroken; }
      set { SetProperty(ref _isBroken, value, "IsBroken"); }
    }
  }
}
