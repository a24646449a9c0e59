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

    /// <summary>The key the steps name the resource by (in the symbol table).</summary>
    public string Key => TaskUtil.TranslateURIToKey(Uri);

    /// <summary>The name the designer shows: the symbol table's name for the key, else the key.</summary>
    public string DisplayName
    {
      get
      {
        var symbols = TaskAssistantSymbolTable.CurrentSymbols;
        return symbols != null && symbols.ContainsKey(Key) ? symbols[Key].DisplayName : Key;
      }
    }

    private string _fixParamKey = "";
    /// <summary>The key that the designer's fix of a broken resource points it to; empty while it is not fixed.</summary>
    public string FixParamKey
    {
      get { return _fixParamKey; }
      set { SetProperty(ref _fixParamKey, value ?? "", "FixParamKey"); }
    }

    public bool IsBroken
    {
      get { return _isBroken; }
      set { SetProperty(ref _isBroken, value, "IsBroken"); }
    }
  }
}
