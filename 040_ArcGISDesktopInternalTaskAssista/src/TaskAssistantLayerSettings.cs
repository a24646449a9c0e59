using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// A visibility setting for some of a map's layers, round-tripped through a "layersSettings"
  /// element: the map members' keys ("Map/Layer") as "mapMember" children, and a "visible" attribute.
  /// </summary>
  internal partial class TaskAssistantLayerSettings : TaskAssistantXMLObject
  {
    private readonly List<string> _mapMembers;
    private bool? _visible;

    internal TaskAssistantLayerSettings(IEnumerable<string> mapMembers, bool? visible)
    {
      _mapMembers = new List<string>(mapMembers ?? Enumerable.Empty<string>());
      _visible = visible;
    }

    public TaskAssistantLayerSettings(XElement p) : this(null, null)
    {
      if (p == null)
        return;
      _mapMembers.AddRange(ReadStringList(p, "mapMember"));
      _visible = ReadBoolean(p, "visible");
      ReadSettings(p);
    }

    public override object Clone()
    {
      return new TaskAssistantLayerSettings(AsXElement());
    }

    public List<string> MapMembers { get { return _mapMembers; } }

    public bool? Visible { get { return _visible; } }

    internal XElement AsXElement()
    {
      XElement xSettings = new XElement("layersSettings");
      if (_visible != null)
        xSettings.Add(new XAttribute("visible", _visible));
      xSettings.Add(SettingAttributes());
      xSettings.Add(_mapMembers.Select(key => new XElement("mapMember", key)));
      return xSettings;
    }

    /// <summary>The map was renamed: each key keeps its part after the first slash under the new map name.</summary>
    internal void ChangeResource(string mapName)
    {
      for (int i = 0; i < _mapMembers.Count; i++)
      {
        int iSlash = _mapMembers[i].IndexOf("/");
        _mapMembers[i] = iSlash == -1 ? mapName : mapName + _mapMembers[i].Substring(iSlash);
      }
      NotifyPropertyChanged("MapMembers");
    }

    internal void ChangeResource(string oldKey, string newKey)
    {
      for (int i = 0; i < _mapMembers.Count; i++)
      {
        if (_mapMembers[i] == oldKey)
          _mapMembers[i] = newKey;
      }
      NotifyPropertyChanged("MapMembers");
    }

    internal void RemoveMapMemberName(string key)
    {
      _mapMembers.RemoveAll(name => name == key);
      NotifyPropertyChanged("MapMembers");
    }

    /// <summary>Turns the map's layers named here on or off; a setting without "visible" changes nothing.</summary>
    public Task Execute(Map map)
    {
      var symbols = TaskAssistantSymbolTable.CurrentSymbols;
      if (map == null || _visible == null || symbols == null)
        return Task.CompletedTask;

      var layers = _mapMembers.Where(symbols.ContainsKey)
                              .Select(key => map.FindLayer(symbols[key].Path))
                              .Where(layer => layer != null).ToList();
      if (layers.Count == 0)
        return Task.CompletedTask;

      bool visible = _visible.Value;
      return QueuedTask.Run(() =>
      {
        foreach (Layer layer in layers)
          layer.SetVisibility(visible);
      });
    }
  }
}
