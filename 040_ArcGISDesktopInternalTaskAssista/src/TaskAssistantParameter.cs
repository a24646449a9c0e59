/*
 * Describes one task parameter: key, type code, catalog path, display name, description and parent
 * map key, built either from values or from a "parameter" XML element and written back by
 * AsXElement. The type code is turned into a short XML type and a ParameterType value. The catalog
 * path is stored without its surrounding braces, which are added back on write, so reading and
 * writing round-trip the same value. Clone relies on this and copies IsInCurrentProject separately
 * because that flag is not serialized.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.TaskAssistant.Designer;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using ArcGIS.Desktop.Mapping;
using System;
using System.Windows;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  internal partial class TaskAssistantParameter : TaskAssistantXMLObject
  {
    private string _key;
    private string _type;
    private string _path;
    private string _name;
    private string _desc;
    /// <summary>
    /// Derived once from the type in each constructor; since the type has no setter, it never goes
    /// stale.
    /// </summary>
    private string _internalXmlType;
    private string _parentMapKey;

    public string Key
    {
      get { return _key; }
    }

    public string Type
    {
      get { return _type; }
    }

    public string Path
    {
      get { return _path; }
    }

    public string Desc
    {
      get { return _desc; }
    }

    public string InternalXmlType
    {
      get { return _internalXmlType; }
    }

    public string ParentMapKey
    {
      get { return _parentMapKey; }
    }

    public ParameterType ParameterType
    {
      get { return this.ToParameterType(); }
    }

    /// <summary>
    /// Not part of the XML; the XML constructor sets it to false.
    /// </summary>
    public bool IsInCurrentProject
    {
      get;
      set;
    }

    public string Name
    {
      get { return _name; }
      set { this.SetProperty(ref _name, value, "Name"); }
    }

    /// <summary>
    /// Falls back to Key when Name is null or empty.
    /// </summary>
    public string DisplayName
    {
      get
      {
        return (!string.IsNullOrEmpty(Name)) ? Name : Key;
      }
    }

    /// <summary>
    /// A null desc and a null or empty parentMapKey become empty strings, so AsXElement gets
    /// non-null values for them; path must not be null, because StartsWith is called on it.
    /// </summary>
    internal TaskAssistantParameter(string key = "", string type = "", string path = "", string name = "", string desc = "", bool isInCurrentProject = false, string parentMapKey = "")
    {
      _key = key;
      _type = type;
      _path = path;
      _name = name;
      _desc = desc;
      if (_desc == null)
        _desc = "";
      _parentMapKey = "";
      if (!string.IsNullOrEmpty(parentMapKey))
        _parentMapKey = parentMapKey;
      _internalXmlType = this.TranslateType();
      // A path that starts with "{" loses its first and last characters, so "{ABC}" becomes "ABC".
      if (_path.StartsWith("{"))
        _path = _path.Substring(1, _path.Length - 2);
      this.IsInCurrentProject = isInCurrentProject;
    }

    /// <summary>
    /// A null element leaves every field null. When the key attribute is missing or empty, the name
    /// attribute is used as the key.
    /// </summary>
    internal TaskAssistantParameter(XElement p)
    {
      if (p == null)
        return;

      _key = this.ReadString(p, "key");
      if (string.IsNullOrEmpty(_key))
        _key = this.ReadString(p, "name");
      _type = this.ReadString(p, "type");
      _name = this.ReadString(p, "displayName");
      _path = this.ReadString(p, "catalogPath");
      _desc = this.ReadString(p, "description");
      _parentMapKey = this.ReadString(p, "parentMapKey");
      _internalXmlType = this.TranslateType();
      if (_path.StartsWith("{"))
        _path = _path.Substring(1, _path.Length - 2);
      this.IsInCurrentProject = false;
    }

    /// <summary>
    /// The three map, layout and layer codes get short lowercase names; any other type is passed
    /// through unchanged.
    /// </summary>
    private string TranslateType()
    {
      switch (this.Type)
      {
        case "esriDTMap": return "map";
        case "esriDTLayout": return "layout";
        case "esriDTLayer": return "layer";
        default: return this.Type;
      }
    }

    /// <summary>
    /// The four GP item kinds share GPItem; any unrecognized type, including an empty one, falls
    /// back to Map.
    /// </summary>
    private ParameterType ToParameterType()
    {
      switch (this.Type)
      {
        case "esriDTMap":
          return ParameterType.Map;
        case "esriDTLayout":
          return ParameterType.Layout;
        case "esriDTLayer":
          return ParameterType.Layer;
        case "esriDTStandaloneTable":
          return ParameterType.StandaloneTable;
        case "model":
        case "script":
        case "function":
        case "GP":
          return ParameterType.GPItem;
      }
      return ParameterType.Map;
    }

    #region Clone

    public override object Clone()
    {
      TaskAssistantParameter newItem = new TaskAssistantParameter(this.AsXElement())
      {
        IsInCurrentProject = this.IsInCurrentProject
      };

      return newItem;
    }

    #endregion

    #region I/O

    /// <summary>
    /// A null name is written as empty, and the path is wrapped in braces to match the stripping
    /// done when reading.
    /// </summary>
    public XElement AsXElement()
    {
      XElement p = new XElement("parameter",
                    new XAttribute("key", _key),
                    new XAttribute("type", _type),
                    new XAttribute("catalogPath", "{" + _path + "}"),
                    new XAttribute("displayName", _name != null ? _name : ""),
                    new XAttribute("description", _desc),
                    new XAttribute("parentMapKey", _parentMapKey));
      return p;
    }

    #endregion
  }
}
