using System;
using System.Linq;
using System.Xml;

using ArcGIS.Shared.Internal.CIM;
using A = ArcGIS.Core.Internal.CIM;
using N = Newtonsoft.Json.Linq;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A link chart is a diagram that identifies relationships between entities such as people, organizations, or locations.
  /// </summary>
  public abstract class CIMLinkChartBase : CIMDefinition
  {
    #region XML Serialization
    /// <summary>
    /// Called during deserialization.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // These overrides only pass through to the base class. They keep the chart types in the same
      // hierarchy, so subclasses follow the base-first call pattern.
      return base.ReadXmlElement(reader);
    }

    /// <summary>
    /// Called during serialization.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
    }
    #endregion

    #region JSON Serialization
    /// <summary>
    /// Called during serialization.
    /// </summary>
    internal override void Serialize(N.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
    }

    /// <summary>
    /// Called during deserialization.
    /// </summary>
    internal override void Deserialize(N.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
    }
    #endregion

    #region Binary Serialization
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The base class writes no class id of its own; the concrete subclass decides whether one is
      // written.
      base.Serialize(writer, false);
    }
    #endregion
  }

  /// <summary>
  /// A link chart is a diagram that identifies relationships between entities such as people, organizations, or locations.
  /// </summary>
  public class CIMLinkChart : CIMLinkChartBase
  {
    #region Private Members
    // Names used in the XML serialization/deserialization process.
    private const string _xml_element_Entities = "Entities";
    private const string _xml_element_Relationships = "Relationships";
    private const string _xml_element_Layout = "Layout";
    private const string _xml_element_GraphMLURI = "GraphMLURI";
    private const string _xml_element_Expanded = "Expanded";
    private const string _xml_element_Locked = "Locked";
    private const string _xml_element_InteractiveLayoutMode = "InteractiveLayoutMode";
    private const string _xml_element_Viewport = "Viewport";
    private const string _xml_element_FilterByMinLinks = "FilterByMinLinks";
    private const string _xml_element_MinLinks = "MinLinks";
    private const string _xml_element_FilterGroups = "FilterGroups";
    // Names used in the JSON serialization/deserialization process.
    private const string _json_property_entities = "entities";
    private const string _json_property_relationships = "relationships";
    private const string _json_property_layout = "layout";
    private const string _json_property_graphMLURI = "graphMLURI";
    private const string _json_property_expanded = "expanded";
    private const string _json_property_locked = "locked";
    private const string _json_property_interactiveLayoutMode = "interactiveLayoutMode";
    private const string _json_property_viewport = "viewport";
    private const string _json_property_filterByMinLinks = "filterByMinLinks";
    private const string _json_property_minLinks = "minLinks";
    private const string _json_property_filterGroups = "filterGroups";

    private CIMLinkChartEntity[] _entities;
    private CIMLinkChartRelationship[] _relationships;
    private LinkChartLayoutAlgorithm _layout;
    private string _graphMLURI;
    private bool _expanded;
    private bool _locked;
    /// <summary>
    /// InteractiveLayoutMode is the only flag that defaults to true. Its JSON default at
    /// serialization is true to match, so it must change together with this initializer.
    /// </summary>
    private bool _interactiveLayoutMode = true;
    private CIMLinkChartViewport _viewport;
    private bool _filterByMinLinks;
    private int _minLinks;
    private CIMLinkChartFilterGroup[] _filterGroups;
    #endregion

    #region Public Properties
    /// <summary>
    /// Defines the tables and the records within them that are used to populate entities within the link chart.
    /// </summary>
    public CIMLinkChartEntity[] Entities
    {
      get
      {
        return _entities;
      }
      set
      {
        _entities = value;
        // Replacing the array raises the change notification, but editing its elements in place
        // does not.
        RaisePropertyChanged(_xml_element_Entities);
      }
    }

    /// <summary>
    /// Defines the tables and the records within them that are used to populate relationships within the link chart.
    /// </summary>
    public CIMLinkChartRelationship[] Relationships
    {
      get
      {
        return _relationships;
      }
      set
      {
        _relationships = value;
        RaisePropertyChanged(_xml_element_Relationships);
      }
    }

    /// <summary>
    /// Describes which layout algorithm is used.
    /// </summary>
    public LinkChartLayoutAlgorithm Layout
    {
      get
      {
        return _layout;
      }
      set
      {
        _layout = value;
        RaisePropertyChanged(_xml_element_Layout);
      }
    }

    /// <summary>
    /// Gets or sets the location of the link chart graph.
    /// </summary>
    public string GraphMLURI
    {
      get
      {
        return _graphMLURI;
      }
      set
      {
        _graphMLURI = value;
        RaisePropertyChanged(_xml_element_GraphMLURI);
      }
    }

    /// <summary>
    /// Indicates whether the link chart is expanded.
    /// </summary>
    public bool Expanded
    {
      get
      {
        return _expanded;
      }
      set
      {
        _expanded = value;
        RaisePropertyChanged(_xml_element_Expanded);
      }
    }

    /// <summary>
    /// Indicates whether entities are locked.
    /// </summary>
    public bool Locked
    {
      get
      {
        return _locked;
      }
      set
      {
        _locked = value;
        RaisePropertyChanged(_xml_element_Locked);
      }
    }

    /// <summary>
    /// Indicates whether the user can move link chart entities and relationships.
    /// </summary>
    public bool InteractiveLayoutMode
    {
      get
      {
        return _interactiveLayoutMode;
      }
      set
      {
        _interactiveLayoutMode = value;
        RaisePropertyChanged(_xml_element_InteractiveLayoutMode);
      }
    }

    /// <summary>
    /// Gets or sets viewport used for rendering.
    /// </summary>
    public CIMLinkChartViewport Viewport
    {
      get
      {
        return _viewport;
      }
      set
      {
        _viewport = value;
        RaisePropertyChanged(_xml_element_Viewport);
      }
    }

    /// <summary>
    /// Gets or sets whether or not a minimum count of links is configured for entity filtering.
    /// </summary>
    public bool FilterByMinLinks
    {
      get
      {
        return _filterByMinLinks;
      }
      set
      {
        _filterByMinLinks = value;
        RaisePropertyChanged(_xml_element_FilterByMinLinks);
      }
    }

    /// <summary>
    /// Gets or sets the minimum count of links an entity must have in order to be an entity filter candidate.
    /// </summary>
    public int MinLinks
    {
      get
      {
        return _minLinks;
      }
      set
      {
        _minLinks = value;
        // No range is enforced; zero and negative counts are stored as given.
        RaisePropertyChanged(_xml_element_MinLinks);
      }
    }

    /// <summary>
    /// Gets or sets a list of filter groups that exclude records by value from the entity's source table.
    /// </summary>
    public CIMLinkChartFilterGroup[] FilterGroups
    {
      get
      {
        return _filterGroups;
      }
      set
      {
        _filterGroups = value;
        RaisePropertyChanged(_xml_element_FilterGroups);
      }
    }
    #endregion

    #region XML Serialization
    /// <summary>
    /// Called during deserialization.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Elements the base class claims are consumed first; the remaining names are matched against
      // this class's own elements.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Entities)
      {
        _entities = reader.ReadCIMArrayElement<CIMLinkChartEntity>();
        return true;
      }
      else if (reader.Name == _xml_element_Relationships)
      {
        _relationships = reader.ReadCIMArrayElement<CIMLinkChartRelationship>();
        return true;
      }
      else if (reader.Name == _xml_element_Layout)
      {
        _layout = (LinkChartLayoutAlgorithm)reader.ReadBasicElement<LinkChartLayoutAlgorithm>();
        return true;
      }
      else if (reader.Name == _xml_element_GraphMLURI)
      {
        // The element is read as a string and can leave a null or empty path; nothing here
        // validates the location.
        _graphMLURI = (string)reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_Expanded)
      {
        _expanded = (bool)reader.ReadBasicElement<bool>();
        return true;
      }
      else if (reader.Name == _xml_element_Locked)
      {
        _locked = (bool)reader.ReadBasicElement<bool>();
        return true;
      }
      else if (reader.Name == _xml_element_InteractiveLayoutMode)
      {
        _interactiveLayoutMode = (bool)reader.ReadBasicElement<bool>();
        return true;
      }
      else if (reader.Name == _xml_element_Viewport)
      {
        _viewport = (CIMLinkChartViewport)reader.ReadCIMElement<CIMLinkChartViewport>();
        return true;
      }
      else if (reader.Name == _xml_element_FilterByMinLinks)
      {
        _filterByMinLinks = (bool)reader.ReadBasicElement<bool>();
        return true;
      }
      else if (reader.Name == _xml_element_MinLinks)
      {
        _minLinks = (int)reader.ReadBasicElement<int>();
        return true;
      }
      else if (reader.Name == _xml_element_FilterGroups)
      {
        _filterGroups = reader.ReadCIMArrayElement<CIMLinkChartFilterGroup>();
        return true;
      }

      return false;
    }

    /// <summary>
    /// Called during serialization.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // Array and object members pass straight to the writer even when null, so the helper decides
      // how a missing value is written.
      writer.WriteArrayElement<CIMLinkChartEntity>(_xml_element_Entities, _entities);
      writer.WriteArrayElement<CIMLinkChartRelationship>(_xml_element_Relationships, _relationships);
      writer.WriteElement<LinkChartLayoutAlgorithm>(_xml_element_Layout, _layout);
      writer.WriteElement<string>(_xml_element_GraphMLURI, _graphMLURI);
      writer.WriteElement<bool>(_xml_element_Expanded, _expanded);
      writer.WriteElement<bool>(_xml_element_Locked, _locked);
      writer.WriteElement<bool>(_xml_element_InteractiveLayoutMode, _interactiveLayoutMode);
      writer.WriteElement<CIMLinkChartViewport>(_xml_element_Viewport, _viewport);
      writer.WriteElement<bool>(_xml_element_FilterByMinLinks, _filterByMinLinks);
      writer.WriteElement<int>(_xml_element_MinLinks, _minLinks);
      writer.WriteArrayElement<CIMLinkChartFilterGroup>(_xml_element_FilterGroups, _filterGroups);
    }
    #endregion

    #region JSON Serialization
    /// <summary>
    /// Called during serialization.
    /// </summary>
    internal override void Serialize(N.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddCIMObjectArrayProperty<CIMLinkChartEntity>(_json_property_entities, _entities, settings);
      jObject.AddCIMObjectArrayProperty<CIMLinkChartRelationship>(_json_property_relationships, _relationships, settings);
      jObject[_json_property_layout] = _layout.ToString();
      // The third argument here is a flag, not a default value, unlike the typed calls below whose
      // third argument is the value the helper compares against.
      jObject.AddValueProperty(_json_property_graphMLURI, _graphMLURI, true);
      jObject.AddValueProperty(_json_property_expanded, _expanded, false, settings);
      jObject.AddValueProperty(_json_property_locked, _locked, false, settings);
      // The default passed for each value must match the field initializer: true for this flag,
      // false or 0 for the others. Otherwise a value that is omitted on write comes back as a
      // different value on read.
      jObject.AddValueProperty(_json_property_interactiveLayoutMode, _interactiveLayoutMode, true, settings);
      jObject.AddCIMObjectProperty<CIMLinkChartViewport>(_json_property_viewport, _viewport, settings);
      jObject.AddValueProperty(_json_property_filterByMinLinks, _filterByMinLinks, false, settings);
      jObject.AddValueProperty(_json_property_minLinks, _minLinks, 0, settings);
      jObject.AddCIMObjectArrayProperty<CIMLinkChartFilterGroup>(_json_property_filterGroups, _filterGroups, settings);
    }

    /// <summary>
    /// Called during deserialization.
    /// </summary>
    internal override void Deserialize(N.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Each TrySet call changes its field only when the property is present, so absent members
      // keep their constructor defaults.
      jObject.TrySetCIMObjectArrayMember<CIMLinkChartEntity>(_json_property_entities, ref _entities, settings);
      jObject.TrySetCIMObjectArrayMember<CIMLinkChartRelationship>(_json_property_relationships, ref _relationships, settings);
      jObject.TrySetEnumMember<LinkChartLayoutAlgorithm>(_json_property_layout, ref _layout);
      jObject.TrySetSimpleMember<string>(_json_property_graphMLURI, ref _graphMLURI);
      jObject.TrySetSimpleMember<bool>(_json_property_expanded, ref _expanded);
      jObject.TrySetSimpleMember<bool>(_json_property_locked, ref _locked);
      jObject.TrySetSimpleMember<bool>(_json_property_interactiveLayoutMode, ref _interactiveLayoutMode);
      jObject.TrySetCIMObjectMember<CIMLinkChartViewport>(_json_property_viewport, ref _viewport, settings);
      jObject.TrySetSimpleMember<bool>(_json_property_filterByMinLinks, ref _filterByMinLinks);
      jObject.TrySetSimpleMember<int>(_json_property_minLinks, ref _minLinks);
      jObject.TrySetCIMObjectArrayMember<CIMLinkChartFilterGroup>(_json_property_filterGroups, ref _filterGroups, settings);
    }

    /// <summary>
    /// Create a CIM definition object from a JSON string.
    /// </summary>
    /// <param name="json">JSON string to deserialize.</param>
    /// <param name="settings">Deserialization settings.</param>
    /// <returns>Deserialized CIM definition object.</returns>
    /// <remarks>May 2021 - 2.9</remarks>
    public static new CIMLinkChart FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMLinkChart>(json, settings);
    }

    /// <summary>
    /// Convert a CIM definition object to a JSON string.
    /// </summary>
    /// <param name="settings">Serialization settings.</param>
    /// <returns>JSON string representing the CIM object.</returns>
    /// <remarks>May 2021 - 2.9</remarks>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Create a copy of the CIM definition object.
    /// </summary>
    /// <returns>Copied CIM definition object.</returns>
    /// <remarks>May 2021 - 2.9</remarks>
    public new CIMLinkChart Clone()
    {
      return ProJsonUtils.Clone(this);
    }
    #endregion

    #region Binary Serialization
    // Do NOT remove this GUID. Used by Framework objects when (de)serializing.
    internal static Guid CLSID { get; } = new System.Guid(825508648, 12172, 20410, new byte[] { 152, 76, 81, 134, 217, 241, 202, 115 }); // 31344328-2F8C-4FBA-984C-5186D9F1CA73

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // This read order must match Serialize one-to-one; the stream holds no field names, so
      // adding a field anywhere but the end shifts everything after it.
      BinaryUtil.ReadCIMObjectArray<CIMLinkChartEntity>(ref _entities, reader);
      BinaryUtil.ReadCIMObjectArray<CIMLinkChartRelationship>(ref _relationships, reader);
      _layout = (LinkChartLayoutAlgorithm)reader.ReadInt32();
      // The length prefix counts characters, so the same size type must be used on both sides.
      _graphMLURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // Booleans use the variant encoding rather than BinaryWriter's one-byte bool, so the helper
      // pair must be used for both reading and writing.
      _expanded = BinaryUtil.ReadVariantBool(reader);
      _locked = BinaryUtil.ReadVariantBool(reader);
      _interactiveLayoutMode = BinaryUtil.ReadVariantBool(reader);
      // The viewport is read polymorphically; a stored object of another type becomes null through
      // the cast.
      _viewport = BinaryUtil.ReadCIMObject(reader) as CIMLinkChartViewport;
      _filterByMinLinks = BinaryUtil.ReadVariantBool(reader);
      _minLinks = reader.ReadInt32();
      BinaryUtil.ReadCIMObjectArray<CIMLinkChartFilterGroup>(ref _filterGroups, reader);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // A CLSID is written only when this is the outermost call; nested or base calls pass false
      // so the reader is not handed an extra id.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);
      BinaryUtil.WriteCIMObjectArray<CIMLinkChartEntity>(_entities, writer);
      BinaryUtil.WriteCIMObjectArray<CIMLinkChartRelationship>(_relationships, writer);
      writer.Write(Convert.ToInt32(_layout));
      BinaryUtil.WriteString(_graphMLURI, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_expanded, writer);
      BinaryUtil.WriteVariantBool(_locked, writer);
      BinaryUtil.WriteVariantBool(_interactiveLayoutMode, writer);
      BinaryUtil.WriteCIMObject(_viewport, writer);
      BinaryUtil.WriteVariantBool(_filterByMinLinks, writer);
      // MinLinks is written as a raw 32-bit int, matching ReadInt32 on the read side.
      writer.Write((int)_minLinks);
      BinaryUtil.WriteCIMObjectArray<CIMLinkChartFilterGroup>(_filterGroups, writer);
    }
    #endregion
  }
}
