using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor
{
  /// <summary>
  /// The registry of the system raster functions as its XML file describes them: the categories
  /// the functions are grouped in and each function's definition with its arguments and the
  /// editors that override the default ones. The well-known templates the registry names are
  /// files of the templates folder beside it.
  /// </summary>
  [XmlRoot("rfxRegistry")]
  public class RasterFunctionsRegistry
  {
    /// <summary>The folder of the well-known raster function templates.</summary>
    internal static string WellKnownTemplatesFolder { get; set; } = string.Empty;

    [XmlArray("rfxCategories")]
    [XmlArrayItem("rfxCategory")]
    public ItemCategory[] Categories { get; set; }

    [XmlArray("rfxDefinitions")]
    [XmlArrayItem("rfxDefinition")]
    public RFxDefinition[] Definitions { get; set; }

    /// <summary>
    /// Reads the registry from its XML text; each definition and argument takes the category its
    /// reference ID names.
    /// </summary>
    public static RasterFunctionsRegistry FromXml(string xml)
    {
      RasterFunctionsRegistry registry;
      using (var reader = new StringReader(xml))
        registry = (RasterFunctionsRegistry)new XmlSerializer(typeof(RasterFunctionsRegistry)).Deserialize(reader);
      registry.ResolveCategories();
      return registry;
    }

    public IReadOnlyList<ItemCategory> GetAllCategories() => Categories ?? new ItemCategory[0];

    /// <summary>The definition of the function of that URI, null for none.</summary>
    public RFxDefinition GetDefinition(string uri)
    {
      return Definitions?.FirstOrDefault(definition => string.Equals(definition.URI, uri, StringComparison.OrdinalIgnoreCase));
    }

    public IReadOnlyCollection<RFxDefinition> GetFunctionsInCategory(string categoryID)
    {
      return (Definitions ?? new RFxDefinition[0]).Where(definition => definition.RFxCategoryRefID == categoryID).ToList();
    }

    /// <summary>
    /// An argument description made in code, for the editors that one editor nests for parts of
    /// its argument.
    /// </summary>
    public static RFxArgumentInfo CreateArgInfo(string name, string displayName, RFxArgumentDataType dataType,
      object defaultValue = null, RFxArgumentDomain domain = null, bool hidden = false)
    {
      return new RFxArgumentInfo
      {
        Name = name,
        DisplayName = displayName,
        DataType = dataType,
        DefaultValue = defaultValue,
        Domain = domain,
        Hidden = hidden,
      };
    }

    /// <summary>The path of the well-known template of that name in the templates folder.</summary>
    public static string GetAbsPathForWellKnownRFxItem(string id)
    {
      if (string.IsNullOrEmpty(id))
        return string.Empty;
      var fileName = id.EndsWith(".rft.xml", StringComparison.OrdinalIgnoreCase) ? id : id + ".rft.xml";
      return Path.Combine(WellKnownTemplatesFolder, fileName);
    }

    private void ResolveCategories()
    {
      var categories = GetAllCategories();
      ItemCategory Find(string id) => categories.FirstOrDefault(category => category.ID == id);
      foreach (var definition in Definitions ?? new RFxDefinition[0])
      {
        definition.Category = Find(definition.RFxCategoryRefID);
        foreach (var argument in definition.ArgumentsInfo?.ArgumentInfos ?? new RFxArgumentInfo[0])
          argument.Category = Find(argument.RFxCategoryRefID);
        foreach (var editorInfo in definition.ArgumentEditorOverrides?.ArgumentEditorInfos ?? new RFxArgumentEditorInfo[0])
          editorInfo.Category = Find(editorInfo.RFxCategoryRefID);
      }
    }
  }

  /// <summary>
  /// A category of functions or of a function's arguments. Categories are equal when their IDs
  /// are; the one without an ID is the general category.
  /// </summary>
  public class ItemCategory : IEquatable<ItemCategory>
  {
    public static readonly ItemCategory GENERAL = Create(string.Empty, string.Empty, string.Empty, true);

    [XmlAttribute("id")]
    public string ID { get; set; } = string.Empty;

    [XmlAttribute("displayName")]
    public string DisplayName { get; set; }

    [XmlAttribute("description")]
    public string Description { get; set; }

    [XmlAttribute("collapsed")]
    public bool Collapsed { get; set; }

    public static ItemCategory Create(string id, string displayName, string description, bool collapsed)
    {
      return new ItemCategory { ID = id ?? string.Empty, DisplayName = displayName, Description = description, Collapsed = collapsed };
    }

    public bool Equals(ItemCategory other) => other is not null && (ID ?? string.Empty) == (other.ID ?? string.Empty);

    public override bool Equals(object obj) => Equals(obj as ItemCategory);

    public override int GetHashCode() => (ID ?? string.Empty).GetHashCode();

    public static bool operator ==(ItemCategory left, ItemCategory right) => left is null ? right is null : left.Equals(right);

    public static bool operator !=(ItemCategory left, ItemCategory right) => !(left == right);

    public override string ToString() => DisplayName;
  }

  /// <summary>The definition of a system raster function: what it is, its arguments and their editors.</summary>
  [System.Diagnostics.DebuggerDisplay("{URI}, {Name}")]
  public class RFxDefinition : ICloneable
  {
    [XmlAttribute("uri")]
    public string URI { get; set; }

    [XmlAttribute("name")]
    public string Name { get; set; }

    [XmlAttribute("description")]
    public string Description { get; set; }

    [XmlAttribute("tags")]
    public string Tags { get; set; }

    [XmlAttribute("image")]
    public string Image { get; set; } = string.Empty;

    [XmlAttribute("helpContextID")]
    public string HelpContextID { get; set; }

    [XmlAttribute("rfxCategoryRefID")]
    public string RFxCategoryRefID { get; set; }

    [XmlAttribute("hasLicense")]
    public bool HasLicense { get; set; } = true;

    /// <summary>The function is a well-known template; its URI names the template's file.</summary>
    [XmlAttribute("isWellknownRFT")]
    public bool IsWellknownRFTDef { get; set; }

    [XmlIgnore]
    public ItemCategory Category { get; set; }

    [XmlElement("rfxArgumentsInfo")]
    public RFxArgumentsInfo ArgumentsInfo { get; set; }

    [XmlElement("rfxArgumentEditorOverrides")]
    public RFxArgumentEditorOverrides ArgumentEditorOverrides { get; set; }

    public RFxArgumentInfo GetArgumentInfo(string name)
    {
      return ArgumentsInfo?.ArgumentInfos?.FirstOrDefault(info => info.Name == name);
    }

    /// <summary>The arguments the user may edit: all but the read-only ones, in their order.</summary>
    public IEnumerable<RFxArgumentInfo> GetEditableArgumentInfos()
    {
      return (ArgumentsInfo?.ArgumentInfos ?? new RFxArgumentInfo[0]).Where(info => !info.ReadOnly);
    }

    public IEnumerable<string> GetEditableArgumentNames() => GetEditableArgumentInfos().Select(info => info.Name);

    public bool HasEditableArguments() => GetEditableArgumentInfos().Any();

    public string GetAbsPathForWellKnownRFxTemplate() => RasterFunctionsRegistry.GetAbsPathForWellKnownRFxItem(URI);

    /// <summary>A copy whose arguments can be changed without changing the registry's.</summary>
    public object Clone()
    {
      var clone = (RFxDefinition)MemberwiseClone();
      if (ArgumentsInfo != null)
        clone.ArgumentsInfo = new RFxArgumentsInfo { ArgumentInfos = ArgumentsInfo.ArgumentInfos?.Select(info => (RFxArgumentInfo)info.Clone()).ToArray() };
      return clone;
    }
  }

  public class RFxArgumentsInfo
  {
    [XmlElement("rfxArgumentInfo")]
    public RFxArgumentInfo[] ArgumentInfos { get; set; }
  }

  /// <summary>The editors that take the place of the default editors of some arguments.</summary>
  public class RFxArgumentEditorOverrides
  {
    [XmlAttribute("active")]
    public bool Active { get; set; } = true;

    [XmlElement("rfxArgumentEditorInfo")]
    public RFxArgumentEditorInfo[] ArgumentEditorInfos { get; set; }
  }

  /// <summary>An argument of a raster function: its name, how it is shown and the values it takes.</summary>
  [System.Diagnostics.DebuggerDisplay("{Name}, {DisplayName}")]
  public class RFxArgumentInfo : ICloneable
  {
    [XmlAttribute("name")]
    public string Name { get; set; }

    [XmlAttribute("displayName")]
    public string DisplayName { get; set; }

    [XmlAttribute("description")]
    public string Description { get; set; }

    [XmlAttribute("required")]
    public bool Required { get; set; }

    [XmlAttribute("hidden")]
    public bool Hidden { get; set; }

    [XmlAttribute("readOnly")]
    public bool ReadOnly { get; set; }

    [XmlAttribute("order")]
    public int Order { get; set; }

    [XmlAttribute("rfxArgCategoryRefID")]
    public string RFxCategoryRefID { get; set; }

    [XmlIgnore]
    public ItemCategory Category { get; set; }

    [XmlElement("dataType")]
    public RFxArgumentDataType DataType { get; set; }

    [XmlElement("domain")]
    public RFxArgumentDomain Domain { get; set; }

    /// <summary>The value the argument starts with (its text where the registry gives it).</summary>
    [XmlIgnore]
    public object DefaultValue { get; set; }

    [XmlAttribute("defaultValue")]
    public string DefaultValueText
    {
      get => DefaultValue?.ToString();
      set => DefaultValue = value;
    }

    /// <summary>A copy that the editors' bindings can change without changing the registry's.</summary>
    public object Clone()
    {
      var clone = (RFxArgumentInfo)MemberwiseClone();
      if (DataType != null)
        clone.DataType = new RFxArgumentDataType { TypeID = DataType.TypeID, Attributes = DataType.Attributes };
      if (Domain != null)
        clone.Domain = new RFxArgumentDomain { Type = Domain.Type, Items = Domain.Items?.ToArray() };
      return clone;
    }
  }

  /// <summary>
  /// The type of an argument and its attributes: a list separated by ';' of names, some with a
  /// value in brackets (for example "nullable;rat(Table)").
  /// </summary>
  public class RFxArgumentDataType
  {
    [XmlAttribute("typeID")]
    public string TypeID { get; set; }

    [XmlAttribute("attributes")]
    public string Attributes { get; set; }

    public bool AcceptsScalar() => HasAttribute("acceptsScalar");

    public bool IsNullableNumeric() => HasAttribute("nullable");

    public bool IsInvertedBoolean() => HasAttribute("inverted");

    public bool AllowOnlyPositiveValues() => HasAttribute("positive");

    public bool IsLasDataset() => HasAttribute("lasd");

    /// <summary>The argument that holds the attribute table of this one, empty for none.</summary>
    public string GetRATArgumentName() => GetAttributeValue("rat") ?? string.Empty;

    public bool HasAttribute(string name) => GetAttributes().Any(attribute => string.Equals(attribute.Key, name, StringComparison.OrdinalIgnoreCase));

    /// <summary>The value in brackets of the attribute, null when it is not there.</summary>
    public string GetAttributeValue(string name)
    {
      return GetAttributes().FirstOrDefault(attribute => string.Equals(attribute.Key, name, StringComparison.OrdinalIgnoreCase)).Value;
    }

    private IEnumerable<KeyValuePair<string, string>> GetAttributes()
    {
      if (string.IsNullOrEmpty(Attributes))
        yield break;
      int depth = 0, start = 0;
      for (int i = 0; i <= Attributes.Length; i++)
      {
        char c = i < Attributes.Length ? Attributes[i] : ';';
        if (c == '(')
          depth++;
        else if (c == ')')
          depth--;
        else if (c == ';' && depth == 0)
        {
          var attribute = Attributes.Substring(start, i - start).Trim();
          start = i + 1;
          if (attribute.Length == 0)
            continue;
          int open = attribute.IndexOf('(');
          if (open < 0)
            yield return new KeyValuePair<string, string>(attribute, string.Empty);
          else
            yield return new KeyValuePair<string, string>(attribute.Substring(0, open).Trim(),
              attribute.Substring(open + 1, Math.Max(0, attribute.LastIndexOf(')') - open - 1)));
        }
      }
    }
  }

  /// <summary>The values an argument takes: a list of items, or a range with min and max items.</summary>
  public class RFxArgumentDomain
  {
    [XmlAttribute("type")]
    public string Type { get; set; }

    [XmlElement("item")]
    public RasterEnumItemInfo[] Items { get; set; }

    /// <summary>The items' values by key; a key that stands twice keeps its first value.</summary>
    public IDictionary<string, string> ToDictionary()
    {
      var dictionary = new Dictionary<string, string>();
      foreach (var item in Items ?? new RasterEnumItemInfo[0])
      {
        if (item?.Key != null)
          dictionary.TryAdd(item.Key, item.Value);
      }
      return dictionary;
    }
  }

  /// <summary>An item of an enumeration: the key stored and the value shown.</summary>
  [System.Diagnostics.DebuggerDisplay("{Key}, {Value}")]
  public class RasterEnumItemInfo
  {
    [XmlAttribute("key")]
    public string Key { get; set; }

    [XmlAttribute("value")]
    public string Value { get; set; }

    public override string ToString() => Value;
  }
}
