/*
 * An abstract legend entry stores display settings: symbol references for headings, labels,
 * descriptions and layer names, along with indents, patch size, visibility flags, count formatting
 * and an integer group filter. Each setting is a property whose setter stores the value and raises
 * a change notification named after the matching XML element constant. The same fields round-trip
 * through three formats: XML element by element, a Newtonsoft JObject, and a positional binary
 * stream. Every read and write override calls the base class first, so the inherited members
 * always come before these fields. In the binary form, field order is the only thing that ties the
 * reader to the writer.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;
namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Abstract base for legend items. The protected constructor means only derived types can be
  /// created, and they inherit every setting and serialization path defined here.
  /// </summary>
  public abstract class CIMLegendItem : CIMObject
  {
    #region Fields

    /// <summary>
    /// XML element names used by ReadXmlElement and WriteXmlElements. Each one equals its
    /// property's name, and the setters pass it to RaisePropertyChanged, so change listeners see
    /// the property name.
    /// </summary>
    private const string _xml_element_Name = "Name";
    private const string _xml_element_NewColumn = "NewColumn";
    private const string _xml_element_LayerNameSymbol = "LayerNameSymbol";
    private const string _xml_element_ManualColumn = "ManualColumn";
    private const string _xml_element_KeepTogetherOption = "KeepTogetherOption";
    private const string _xml_element_ShowLayerName = "ShowLayerName";
    private const string _xml_element_ShowHeading = "ShowHeading";
    private const string _xml_element_HeadingSymbol = "HeadingSymbol";
    private const string _xml_element_ShowLabels = "ShowLabels";
    private const string _xml_element_Layer = "Layer";
    private const string _xml_element_ShowDescription = "ShowDescription";
    private const string _xml_element_LabelSymbol = "LabelSymbol";
    private const string _xml_element_DescriptionSymbol = "DescriptionSymbol";
    private const string _xml_element_PatchWidth = "PatchWidth";
    private const string _xml_element_PatchHeight = "PatchHeight";
    private const string _xml_element_AutoVisibility = "AutoVisibility";
    private const string _xml_element_UseMapSeriesShape = "UseMapSeriesShape";
    private const string _xml_element_ClassIndent = "ClassIndent";
    private const string _xml_element_HeadingIndent = "HeadingIndent";
    private const string _xml_element_LayerNameIndent = "LayerNameIndent";
    private const string _xml_element_ShowGroupLayerName = "ShowGroupLayerName";
    private const string _xml_element_GroupLayerNameSymbol = "GroupLayerNameSymbol";
    private const string _xml_element_ScaleToPatch = "ScaleToPatch";
    private const string _xml_element_ShowCounts = "ShowCounts";
    private const string _xml_element_CountFormat = "CountFormat";
    private const string _xml_element_CountPrefix = "CountPrefix";
    private const string _xml_element_CountSuffix = "CountSuffix";
    private const string _xml_element_IsVisible = "IsVisible";
    private const string _xml_element_GroupFilter = "GroupFilter";

    /// <summary>
    /// JSON property names are the camel-case forms of the XML names. Serialize and Deserialize
    /// must use the same constant for a field, or that value will not survive a round trip.
    /// </summary>
    private const string _json_property_name = "name";
    private const string _json_property_newColumn = "newColumn";
    private const string _json_property_layerNameSymbol = "layerNameSymbol";
    private const string _json_property_manualColumn = "manualColumn";
    private const string _json_property_keepTogetherOption = "keepTogetherOption";
    private const string _json_property_showLayerName = "showLayerName";
    private const string _json_property_showHeading = "showHeading";
    private const string _json_property_headingSymbol = "headingSymbol";
    private const string _json_property_showLabels = "showLabels";
    private const string _json_property_layer = "layer";
    private const string _json_property_showDescription = "showDescription";
    private const string _json_property_labelSymbol = "labelSymbol";
    private const string _json_property_descriptionSymbol = "descriptionSymbol";
    private const string _json_property_patchWidth = "patchWidth";
    private const string _json_property_patchHeight = "patchHeight";
    private const string _json_property_autoVisibility = "autoVisibility";
    private const string _json_property_useMapSeriesShape = "useMapSeriesShape";
    private const string _json_property_classIndent = "classIndent";
    private const string _json_property_headingIndent = "headingIndent";
    private const string _json_property_layerNameIndent = "layerNameIndent";
    private const string _json_property_showGroupLayerName = "showGroupLayerName";
    private const string _json_property_groupLayerNameSymbol = "groupLayerNameSymbol";
    private const string _json_property_scaleToPatch = "scaleToPatch";
    private const string _json_property_showCounts = "showCounts";
    private const string _json_property_countFormat = "countFormat";
    private const string _json_property_countPrefix = "countPrefix";
    private const string _json_property_countSuffix = "countSuffix";
    private const string _json_property_isVisible = "isVisible";
    private const string _json_property_groupFilter = "groupFilter";

    /// <summary>
    /// Backing fields. The initializers are the values a fresh instance has before any
    /// deserialization. Because the JSON and XML readers leave a field alone when its key or
    /// element is absent, an item that omits a setting keeps the value shown here.
    /// </summary>
    private string _name;
    private bool _newColumn;
    private CIMSymbolReference _layerNameSymbol;
    /// <summary>
    /// Defaults to 1, not 0. Serialize passes the same 1 as the default argument to
    /// AddValueProperty, so both places must change together.
    /// </summary>
    private int _manualColumn = 1;
    /// <summary>
    /// No initializer, so this starts as the enum member whose underlying value is 0.
    /// </summary>
    private LegendKeepTogetherOption _keepTogetherOption;
    private bool _showLayerName;
    /// <summary>
    /// Defaults to true. The JSON Serialize call for showHeading passes true as its default as
    /// well.
    /// </summary>
    private bool _showHeading = true;
    private CIMSymbolReference _headingSymbol;
    private bool _showLabels = true;
    private string _layer;
    private bool _showDescription = true;
    private CIMSymbolReference _labelSymbol;
    private CIMSymbolReference _descriptionSymbol;
    private double _patchWidth;
    private double _patchHeight;
    /// <summary>
    /// Starts true, like showHeading, showLabels, showDescription, showGroupLayerName and
    /// isVisible. Each of these passes true as the default in Serialize, while the other booleans
    /// pass false.
    /// </summary>
    private bool _autoVisibility = true;
    private bool _useMapSeriesShape;
    private double _classIndent;
    private double _headingIndent;
    private double _layerNameIndent;
    private bool _showGroupLayerName = true;
    private CIMSymbolReference _groupLayerNameSymbol;
    private bool _scaleToPatch;
    private bool _showCounts;
    private CIMNumberFormat _countFormat;
    private string _countPrefix;
    private string _countSuffix;
    private bool _isVisible = true;
    /// <summary>
    /// Null until it is assigned or read. The binary, XML and JSON writers each hand this reference
    /// to an array helper, whatever it holds.
    /// </summary>
    private int[] _groupFilter;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Leaves all fields at their initializers. The deserializers then overwrite them field by
    /// field.
    /// </summary>
    protected CIMLegendItem() { }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Every setter below follows the same pattern. It assigns the value unconditionally and raises
    /// the change event even when the new value equals the old one, so setting Name to its current
    /// value still notifies listeners.
    /// </summary>
    public string Name
    {
      get { return _name; }
      set
      {
        _name = value;
        RaisePropertyChanged(_xml_element_Name);
      }
    }

    public bool NewColumn
    {
      get { return _newColumn; }
      set
      {
        _newColumn = value;
        RaisePropertyChanged(_xml_element_NewColumn);
      }
    }

    public CIMSymbolReference LayerNameSymbol
    {
      get { return _layerNameSymbol; }
      set
      {
        _layerNameSymbol = value;
        RaisePropertyChanged(_xml_element_LayerNameSymbol);
      }
    }

    /// <summary>
    /// Stored and serialized as a raw int with no range check. The default of 1 shows up again as
    /// the JSON default argument.
    /// </summary>
    public int ManualColumn
    {
      get { return _manualColumn; }
      set
      {
        _manualColumn = value;
        RaisePropertyChanged(_xml_element_ManualColumn);
      }
    }

    public LegendKeepTogetherOption KeepTogetherOption
    {
      get { return _keepTogetherOption; }
      set
      {
        _keepTogetherOption = value;
        RaisePropertyChanged(_xml_element_KeepTogetherOption);
      }
    }

    public bool ShowLayerName
    {
      get { return _showLayerName; }
      set
      {
        _showLayerName = value;
        RaisePropertyChanged(_xml_element_ShowLayerName);
      }
    }

    public bool ShowHeading
    {
      get { return _showHeading; }
      set
      {
        _showHeading = value;
        RaisePropertyChanged(_xml_element_ShowHeading);
      }
    }

    public CIMSymbolReference HeadingSymbol
    {
      get { return _headingSymbol; }
      set
      {
        _headingSymbol = value;
        RaisePropertyChanged(_xml_element_HeadingSymbol);
      }
    }

    public bool ShowLabels
    {
      get { return _showLabels; }
      set
      {
        _showLabels = value;
        RaisePropertyChanged(_xml_element_ShowLabels);
      }
    }

    /// <summary>
    /// A plain string held as given. Nothing in this class resolves it against any other object.
    /// </summary>
    public string Layer
    {
      get { return _layer; }
      set
      {
        _layer = value;
        RaisePropertyChanged(_xml_element_Layer);
      }
    }

    public bool ShowDescription
    {
      get { return _showDescription; }
      set
      {
        _showDescription = value;
        RaisePropertyChanged(_xml_element_ShowDescription);
      }
    }

    public CIMSymbolReference LabelSymbol
    {
      get { return _labelSymbol; }
      set
      {
        _labelSymbol = value;
        RaisePropertyChanged(_xml_element_LabelSymbol);
      }
    }

    public CIMSymbolReference DescriptionSymbol
    {
      get { return _descriptionSymbol; }
      set
      {
        _descriptionSymbol = value;
        RaisePropertyChanged(_xml_element_DescriptionSymbol);
      }
    }

    /// <summary>
    /// PatchWidth, PatchHeight and the three indent values are raw doubles. In the binary stream
    /// each takes eight bytes, and JSON compares them against a 0d default.
    /// </summary>
    public double PatchWidth
    {
      get { return _patchWidth; }
      set
      {
        _patchWidth = value;
        RaisePropertyChanged(_xml_element_PatchWidth);
      }
    }

    public double PatchHeight
    {
      get { return _patchHeight; }
      set
      {
        _patchHeight = value;
        RaisePropertyChanged(_xml_element_PatchHeight);
      }
    }

    public bool AutoVisibility
    {
      get { return _autoVisibility; }
      set
      {
        _autoVisibility = value;
        RaisePropertyChanged(_xml_element_AutoVisibility);
      }
    }

    public bool UseMapSeriesShape
    {
      get { return _useMapSeriesShape; }
      set
      {
        _useMapSeriesShape = value;
        RaisePropertyChanged(_xml_element_UseMapSeriesShape);
      }
    }

    public double ClassIndent
    {
      get { return _classIndent; }
      set
      {
        _classIndent = value;
        RaisePropertyChanged(_xml_element_ClassIndent);
      }
    }

    public double HeadingIndent
    {
      get { return _headingIndent; }
      set
      {
        _headingIndent = value;
        RaisePropertyChanged(_xml_element_HeadingIndent);
      }
    }

    public double LayerNameIndent
    {
      get { return _layerNameIndent; }
      set
      {
        _layerNameIndent = value;
        RaisePropertyChanged(_xml_element_LayerNameIndent);
      }
    }

    public bool ShowGroupLayerName
    {
      get { return _showGroupLayerName; }
      set
      {
        _showGroupLayerName = value;
        RaisePropertyChanged(_xml_element_ShowGroupLayerName);
      }
    }

    public CIMSymbolReference GroupLayerNameSymbol
    {
      get { return _groupLayerNameSymbol; }
      set
      {
        _groupLayerNameSymbol = value;
        RaisePropertyChanged(_xml_element_GroupLayerNameSymbol);
      }
    }

    public bool ScaleToPatch
    {
      get { return _scaleToPatch; }
      set
      {
        _scaleToPatch = value;
        RaisePropertyChanged(_xml_element_ScaleToPatch);
      }
    }

    public bool ShowCounts
    {
      get { return _showCounts; }
      set
      {
        _showCounts = value;
        RaisePropertyChanged(_xml_element_ShowCounts);
      }
    }

    public CIMNumberFormat CountFormat
    {
      get { return _countFormat; }
      set
      {
        _countFormat = value;
        RaisePropertyChanged(_xml_element_CountFormat);
      }
    }

    public string CountPrefix
    {
      get { return _countPrefix; }
      set
      {
        _countPrefix = value;
        RaisePropertyChanged(_xml_element_CountPrefix);
      }
    }

    public string CountSuffix
    {
      get { return _countSuffix; }
      set
      {
        _countSuffix = value;
        RaisePropertyChanged(_xml_element_CountSuffix);
      }
    }

    public bool IsVisible
    {
      get { return _isVisible; }
      set
      {
        _isVisible = value;
        RaisePropertyChanged(_xml_element_IsVisible);
      }
    }

    /// <summary>
    /// The getter returns the stored array reference and the setter stores the caller's reference.
    /// Changing an element of that array afterwards changes this item's value but raises no change
    /// notification.
    /// </summary>
    public int[] GroupFilter
    {
      get { return _groupFilter; }
      set
      {
        _groupFilter = value;
        RaisePropertyChanged(_xml_element_GroupFilter);
      }
    }

    #endregion Properties

    #region Protected Methods

    /// <summary>
    /// Consumes one XML element if it belongs to this item. The base class gets the first chance.
    /// Then the reader's current element name is compared against each constant and the matching
    /// field is filled. Returning true tells the caller the element was handled, and returning
    /// false lets it deal with unknown elements. Fields are assigned directly, so reading XML
    /// raises no property-change events. Elements can come in any order, and one that appears twice
    /// overwrites the earlier value.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      // String equality here is ordinal and case-sensitive, so an element spelled "name" would not
      // match and would fall through to return false.
      if (reader.Name == _xml_element_Name)
      {
        _name = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_NewColumn)
      {
        _newColumn = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_LayerNameSymbol)
      {
        // Nested CIM objects such as symbol references are read through ReadCIMElement, while
        // scalars, strings and enums go through ReadBasicElement.
        _layerNameSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      if (reader.Name == _xml_element_ManualColumn)
      {
        _manualColumn = reader.ReadBasicElement<int>();
        return true;
      }

      if (reader.Name == _xml_element_KeepTogetherOption)
      {
        // The enum is parsed by ReadBasicElement and must be consistent with how WriteElement
        // writes it in WriteXmlElements.
        _keepTogetherOption = reader.ReadBasicElement<LegendKeepTogetherOption>();
        return true;
      }

      if (reader.Name == _xml_element_ShowLayerName)
      {
        _showLayerName = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_ShowHeading)
      {
        _showHeading = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_HeadingSymbol)
      {
        _headingSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      if (reader.Name == _xml_element_ShowLabels)
      {
        _showLabels = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_Layer)
      {
        _layer = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_ShowDescription)
      {
        _showDescription = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_LabelSymbol)
      {
        _labelSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      if (reader.Name == _xml_element_DescriptionSymbol)
      {
        _descriptionSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      if (reader.Name == _xml_element_PatchWidth)
      {
        _patchWidth = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_PatchHeight)
      {
        _patchHeight = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_AutoVisibility)
      {
        _autoVisibility = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_UseMapSeriesShape)
      {
        _useMapSeriesShape = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_ClassIndent)
      {
        _classIndent = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_HeadingIndent)
      {
        _headingIndent = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_LayerNameIndent)
      {
        _layerNameIndent = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_ShowGroupLayerName)
      {
        _showGroupLayerName = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_GroupLayerNameSymbol)
      {
        _groupLayerNameSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      if (reader.Name == _xml_element_ScaleToPatch)
      {
        _scaleToPatch = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_ShowCounts)
      {
        _showCounts = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_CountFormat)
      {
        _countFormat = reader.ReadCIMElement<CIMNumberFormat>();
        return true;
      }

      if (reader.Name == _xml_element_CountPrefix)
      {
        _countPrefix = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_CountSuffix)
      {
        _countSuffix = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_IsVisible)
      {
        _isVisible = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_GroupFilter)
      {
        // The only array-valued field, read with the simple-array helper to match
        // WriteArrayElement on the write side.
        _groupFilter = reader.ReadCIMSimpleArrayElement<int>();
        return true;
      }

      // None of this type's element names matched, so the element is left for the caller.
      return false;
    }

    /// <summary>
    /// Writes the base elements first, then all of this item's elements in a fixed order that
    /// mirrors the field declarations. The reader matches by name, so the order here is not needed
    /// for XML reading, but it keeps output stable.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_Name, _name);
      writer.WriteElement(_xml_element_NewColumn, _newColumn);
      writer.WriteElement(_xml_element_LayerNameSymbol, _layerNameSymbol);
      writer.WriteElement(_xml_element_ManualColumn, _manualColumn);
      writer.WriteElement(_xml_element_KeepTogetherOption, _keepTogetherOption);
      writer.WriteElement(_xml_element_ShowLayerName, _showLayerName);
      writer.WriteElement(_xml_element_ShowHeading, _showHeading);
      writer.WriteElement(_xml_element_HeadingSymbol, _headingSymbol);
      writer.WriteElement(_xml_element_ShowLabels, _showLabels);
      writer.WriteElement(_xml_element_Layer, _layer);
      writer.WriteElement(_xml_element_ShowDescription, _showDescription);
      writer.WriteElement(_xml_element_LabelSymbol, _labelSymbol);
      writer.WriteElement(_xml_element_DescriptionSymbol, _descriptionSymbol);
      writer.WriteElement(_xml_element_PatchWidth, _patchWidth);
      writer.WriteElement(_xml_element_PatchHeight, _patchHeight);
      writer.WriteElement(_xml_element_AutoVisibility, _autoVisibility);
      writer.WriteElement(_xml_element_UseMapSeriesShape, _useMapSeriesShape);
      writer.WriteElement(_xml_element_ClassIndent, _classIndent);
      writer.WriteElement(_xml_element_HeadingIndent, _headingIndent);
      writer.WriteElement(_xml_element_LayerNameIndent, _layerNameIndent);
      writer.WriteElement(_xml_element_ShowGroupLayerName, _showGroupLayerName);
      writer.WriteElement(_xml_element_GroupLayerNameSymbol, _groupLayerNameSymbol);
      writer.WriteElement(_xml_element_ScaleToPatch, _scaleToPatch);
      writer.WriteElement(_xml_element_ShowCounts, _showCounts);
      writer.WriteElement(_xml_element_CountFormat, _countFormat);
      writer.WriteElement(_xml_element_CountPrefix, _countPrefix);
      writer.WriteElement(_xml_element_CountSuffix, _countSuffix);
      writer.WriteElement(_xml_element_IsVisible, _isVisible);
      // Written with WriteArrayElement instead of WriteElement because the value is an int array.
      writer.WriteArrayElement(_xml_element_GroupFilter, _groupFilter);
    }

    #endregion Protected Methods

    #region Serialization

    /// <summary>
    /// Adds this item's JSON properties after the base ones. String values are added with a true
    /// flag and no default. Value types are added with an explicit default equal to the field
    /// initializer plus the serialization settings. Symbol and number-format objects go through
    /// AddCIMObjectProperty with the same settings.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // Strings take a boolean argument instead of a default value. Name, layer, countPrefix and
      // countSuffix all pass true.
      jObject.AddValueProperty(_json_property_name, _name, true);
      jObject.AddValueProperty(_json_property_newColumn, _newColumn, false, settings);
      jObject.AddCIMObjectProperty(_json_property_layerNameSymbol, _layerNameSymbol, settings);
      jObject.AddValueProperty(_json_property_manualColumn, _manualColumn, 1, settings);
      // Always written as the enum's ToString text, bypassing AddValueProperty and the settings.
      // An undefined underlying value such as 99 would be written as the string "99". Deserialize
      // reads this key back with TrySetEnumMember.
      jObject[_json_property_keepTogetherOption] = _keepTogetherOption.ToString();
      jObject.AddValueProperty(_json_property_showLayerName, _showLayerName, false, settings);
      jObject.AddValueProperty(_json_property_showHeading, _showHeading, true, settings);
      jObject.AddCIMObjectProperty(_json_property_headingSymbol, _headingSymbol, settings);
      jObject.AddValueProperty(_json_property_showLabels, _showLabels, true, settings);
      jObject.AddValueProperty(_json_property_layer, _layer, true);
      jObject.AddValueProperty(_json_property_showDescription, _showDescription, true, settings);
      jObject.AddCIMObjectProperty(_json_property_labelSymbol, _labelSymbol, settings);
      jObject.AddCIMObjectProperty(_json_property_descriptionSymbol, _descriptionSymbol, settings);
      jObject.AddValueProperty(_json_property_patchWidth, _patchWidth, 0d, settings);
      jObject.AddValueProperty(_json_property_patchHeight, _patchHeight, 0d, settings);
      jObject.AddValueProperty(_json_property_autoVisibility, _autoVisibility, true, settings);
      jObject.AddValueProperty(_json_property_useMapSeriesShape, _useMapSeriesShape, false, settings);
      jObject.AddValueProperty(_json_property_classIndent, _classIndent, 0d, settings);
      jObject.AddValueProperty(_json_property_headingIndent, _headingIndent, 0d, settings);
      jObject.AddValueProperty(_json_property_layerNameIndent, _layerNameIndent, 0d, settings);
      jObject.AddValueProperty(_json_property_showGroupLayerName, _showGroupLayerName, true, settings);
      jObject.AddCIMObjectProperty(_json_property_groupLayerNameSymbol, _groupLayerNameSymbol, settings);
      jObject.AddValueProperty(_json_property_scaleToPatch, _scaleToPatch, false, settings);
      jObject.AddValueProperty(_json_property_showCounts, _showCounts, false, settings);
      jObject.AddCIMObjectProperty(_json_property_countFormat, _countFormat, settings);
      jObject.AddValueProperty(_json_property_countPrefix, _countPrefix, true);
      jObject.AddValueProperty(_json_property_countSuffix, _countSuffix, true);
      jObject.AddValueProperty(_json_property_isVisible, _isVisible, true, settings);
      // The group filter goes through AddSimpleArrayProperty with no default or settings argument.
      jObject.AddSimpleArrayProperty(_json_property_groupFilter, _groupFilter);
    }

    /// <summary>
    /// Reads JSON into the fields after the base class has read its part. Each TrySet call takes a
    /// ref to the backing field, so an absent key leaves the current value unchanged, such as
    /// manualColumn staying 1 on a new instance. Like the XML reader, this bypasses the setters and
    /// raises no property-change events.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember(_json_property_name, ref _name);
      jObject.TrySetSimpleMember(_json_property_newColumn, ref _newColumn);
      // Nested objects are rebuilt through TrySetCIMObjectMember with the deserialization
      // settings. Simple values only need the key and the field.
      jObject.TrySetCIMObjectMember(_json_property_layerNameSymbol, ref _layerNameSymbol, settings);
      jObject.TrySetSimpleMember(_json_property_manualColumn, ref _manualColumn);
      // Matches the enum text written by Serialize, so the enum is stored by name in JSON.
      jObject.TrySetEnumMember(_json_property_keepTogetherOption, ref _keepTogetherOption);
      jObject.TrySetSimpleMember(_json_property_showLayerName, ref _showLayerName);
      jObject.TrySetSimpleMember(_json_property_showHeading, ref _showHeading);
      jObject.TrySetCIMObjectMember(_json_property_headingSymbol, ref _headingSymbol, settings);
      jObject.TrySetSimpleMember(_json_property_showLabels, ref _showLabels);
      jObject.TrySetSimpleMember(_json_property_layer, ref _layer);
      jObject.TrySetSimpleMember(_json_property_showDescription, ref _showDescription);
      jObject.TrySetCIMObjectMember(_json_property_labelSymbol, ref _labelSymbol, settings);
      jObject.TrySetCIMObjectMember(_json_property_descriptionSymbol, ref _descriptionSymbol, settings);
      jObject.TrySetSimpleMember(_json_property_patchWidth, ref _patchWidth);
      jObject.TrySetSimpleMember(_json_property_patchHeight, ref _patchHeight);
      jObject.TrySetSimpleMember(_json_property_autoVisibility, ref _autoVisibility);
      jObject.TrySetSimpleMember(_json_property_useMapSeriesShape, ref _useMapSeriesShape);
      jObject.TrySetSimpleMember(_json_property_classIndent, ref _classIndent);
      jObject.TrySetSimpleMember(_json_property_headingIndent, ref _headingIndent);
      jObject.TrySetSimpleMember(_json_property_layerNameIndent, ref _layerNameIndent);
      jObject.TrySetSimpleMember(_json_property_showGroupLayerName, ref _showGroupLayerName);
      jObject.TrySetCIMObjectMember(_json_property_groupLayerNameSymbol, ref _groupLayerNameSymbol, settings);
      jObject.TrySetSimpleMember(_json_property_scaleToPatch, ref _scaleToPatch);
      jObject.TrySetSimpleMember(_json_property_showCounts, ref _showCounts);
      jObject.TrySetCIMObjectMember(_json_property_countFormat, ref _countFormat, settings);
      jObject.TrySetSimpleMember(_json_property_countPrefix, ref _countPrefix);
      jObject.TrySetSimpleMember(_json_property_countSuffix, ref _countSuffix);
      jObject.TrySetSimpleMember(_json_property_isVisible, ref _isVisible);
      // Pairs with AddSimpleArrayProperty. The field stays at its current value, null on a fresh
      // instance, when the key is missing.
      jObject.TrySetSimpleArrayMember(_json_property_groupFilter, ref _groupFilter);
    }

    /// <summary>
    /// Reads the binary form positionally, with no names or tags. The sequence must match
    /// Serialize(BinaryWriter) field for field. If one read is added, removed or reordered, every
    /// later field is decoded from the wrong bytes. The base content comes first, then these fields
    /// in declaration order.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // Strings are length-prefixed using a character count, which pairs with the CharacterCount
      // size type passed to WriteString.
      _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // Booleans use the variant-bool helper, never BinaryReader.ReadBoolean. This pairs with
      // WriteVariantBool on the write side.
      _newColumn = BinaryUtil.ReadVariantBool(reader, true);
      // ReadCIMObject returns a general CIM object. The as cast gives null if the stream holds
      // null or an object of another type, so this field can be null after reading.
      _layerNameSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      // A plain four-byte little-endian int read by BinaryReader, written back with
      // writer.Write(int).
      _manualColumn = reader.ReadInt32();
      // The enum is read as its underlying Int32 and cast. Any integer is accepted, including one
      // that matches no named member.
      _keepTogetherOption = (LegendKeepTogetherOption) reader.ReadInt32();
      _showLayerName = BinaryUtil.ReadVariantBool(reader, true);
      _showHeading = BinaryUtil.ReadVariantBool(reader, true);
      _headingSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _showLabels = BinaryUtil.ReadVariantBool(reader, true);
      _layer = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _showDescription = BinaryUtil.ReadVariantBool(reader, true);
      _labelSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _descriptionSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      // Each double takes eight bytes. PatchWidth and PatchHeight are adjacent here, and later
      // ClassIndent, HeadingIndent and LayerNameIndent make three consecutive doubles.
      _patchWidth = reader.ReadDouble();
      _patchHeight = reader.ReadDouble();
      _autoVisibility = BinaryUtil.ReadVariantBool(reader, true);
      _useMapSeriesShape = BinaryUtil.ReadVariantBool(reader, true);
      _classIndent = reader.ReadDouble();
      _headingIndent = reader.ReadDouble();
      _layerNameIndent = reader.ReadDouble();
      _showGroupLayerName = BinaryUtil.ReadVariantBool(reader, true);
      _groupLayerNameSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _scaleToPatch = BinaryUtil.ReadVariantBool(reader, true);
      _showCounts = BinaryUtil.ReadVariantBool(reader, true);
      // The number format uses the same read-and-cast pattern as the symbol references, so a
      // mismatched or missing object leaves the field null.
      _countFormat = BinaryUtil.ReadCIMObject(reader) as CIMNumberFormat;
      _countPrefix = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _countSuffix = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _isVisible = BinaryUtil.ReadVariantBool(reader, true);
      // Last field in the stream, so a derived type's own binary content would come after it.
      _groupFilter = BinaryUtil.ReadIntArray(reader);
    }

    /// <summary>
    /// Writes the base content, then this item's fields, in exactly the order
    /// Deserialize(BinaryReader) reads them. The base call always passes false for writeCLSID.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      base.Serialize(writer, false);

      // Mirrors ReadString with the CharacterCount size type. Changing the size type on only one
      // side would misread every later field.
      BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_newColumn, writer);
      BinaryUtil.WriteCIMObject(_layerNameSymbol, writer);
      // Written as a raw Int32 to match reader.ReadInt32. A field of any other width would shift
      // the offsets that follow.
      writer.Write(_manualColumn);
      // Convert.ToInt32 yields the enum's underlying integer, which Deserialize casts back. For an
      // enum value of 2, the four bytes hold 2.
      writer.Write(Convert.ToInt32(_keepTogetherOption));
      BinaryUtil.WriteVariantBool(_showLayerName, writer);
      BinaryUtil.WriteVariantBool(_showHeading, writer);
      BinaryUtil.WriteCIMObject(_headingSymbol, writer);
      BinaryUtil.WriteVariantBool(_showLabels, writer);
      BinaryUtil.WriteString(_layer, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_showDescription, writer);
      BinaryUtil.WriteCIMObject(_labelSymbol, writer);
      BinaryUtil.WriteCIMObject(_descriptionSymbol, writer);
      // Two doubles, 16 bytes in all, matching the consecutive ReadDouble calls for PatchWidth and
      // PatchHeight.
      writer.Write(_patchWidth);
      writer.Write(_patchHeight);
      BinaryUtil.WriteVariantBool(_autoVisibility, writer);
      BinaryUtil.WriteVariantBool(_useMapSeriesShape, writer);
      writer.Write(_classIndent);
      writer.Write(_headingIndent);
      writer.Write(_layerNameIndent);
      BinaryUtil.WriteVariantBool(_showGroupLayerName, writer);
      // Each CIM object, including null references, goes through WriteCIMObject, which
      // ReadCIMObject reverses when reading.
      BinaryUtil.WriteCIMObject(_groupLayerNameSymbol, writer);
      BinaryUtil.WriteVariantBool(_scaleToPatch, writer);
      BinaryUtil.WriteVariantBool(_showCounts, writer);
      BinaryUtil.WriteCIMObject(_countFormat, writer);
      BinaryUtil.WriteString(_countPrefix, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_countSuffix, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_isVisible, writer);
      // Pairs with BinaryUtil.ReadIntArray. It is the final write, so any new field belongs after
      // it on both sides.
      BinaryUtil.WriteSimpleArray(_groupFilter, writer);
    }

    #endregion Serialization
  }
}
