using System;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>
  /// A parameter of a model or script tool as its properties' parameter grid edits it: the param element the engine
  /// hands over (its name and label, direction, data type and description), changed in place and written back as it
  /// stands now.
  /// </summary>
  internal sealed class ToolParameter : PropertyChangedBase
  {
    /// <summary>
    /// Marks a property shown in a grid cell: the property that tells whether its value is valid, and the flag
    /// property that, when true, has the cell show the tool's embedded text instead of the value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    internal sealed class ValueAttribute : Attribute
    {
      public string ValidPropName { get; set; }
      public string VirtualPropName { get; set; }
    }

    private readonly XElement _node;

    internal ToolParameter(XElement node, int index)
    {
      _node = new XElement(node);
      Index = index;
    }

    /// <summary>The parameter's place in the tool's list.</summary>
    public int Index { get; }

    [Value(ValidPropName = nameof(IsNameValid))]
    public string Name
    {
      get => _node.Attribute("name")?.Value ?? string.Empty;
      set => set_attribute("name", value);
    }

    /// <summary>A parameter's name is a Python name: a letter or underscore, then letters, digits or underscores.</summary>
    public bool IsNameValid
    {
      get
      {
        var name = Name;
        if (name.Length == 0 || !(char.IsLetter(name[0]) || name[0] == '_'))
          return false;
        foreach (var c in name)
          if (!(char.IsLetterOrDigit(c) || c == '_'))
            return false;
        return true;
      }
    }

    public string DisplayName
    {
      get => _node.Attribute("displayname")?.Value ?? Name;
      set => set_attribute("displayname", value);
    }

    public bool IsOutput => _node.Attribute("direction")?.Value == "out";

    /// <summary>The data type; null where the element names none.</summary>
    public DataType DataType
    {
      get
      {
        var element = _node.Element("datatype");
        return element == null ? null : new DataType(element);
      }
    }

    /// <summary>The parameter's description (its dialog reference).</summary>
    public string Description => _node.Element("dialogReference")?.Value ?? string.Empty;

    /// <summary>The description the description dialog hands back.</summary>
    public string DescriptionOut
    {
      get => Description;
      set
      {
        if (value == Description)
          return;
        _node.SetElementValue("dialogReference", value);
        NotifyPropertyChanged(nameof(Description));
      }
    }

    /// <summary>The param element as the parameter stands now.</summary>
    internal XElement ToXml() => new XElement(_node);

    private void set_attribute(string name, string value)
    {
      if (_node.Attribute(name)?.Value == value)
        return;
      _node.SetAttributeValue(name, value);
      NotifyPropertyChanged(name == "name" ? nameof(Name) : nameof(DisplayName));
      if (name == "name")
        NotifyPropertyChanged(nameof(IsNameValid));
    }
  }
}
