using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using System.IO;
using ArcGIS.Shared.Internal.CIM;

using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  ///Configuration of labels for a feature in a layer.
	///Very similar to the properties contained in a label class exposed in the LabelClass Editor dialog.
	///Note: Multiple label classes are considered as different sets of labels generated for different features in the layer. Setting the allow overlaps and collisions properties of the layer to false will cause label overlapping only within each set of labels but not between different sets of labels.
  /// </summary>
  public class CIMLabelClass : CIMObject
  {
    #region XMLMembers
    private const string _xml_element_ExpressionTitle = "ExpressionTitle";
    private const string _xml_element_Expression = "Expression";
    private const string _xml_element_ExpressionEngine = "ExpressionEngine";
    private const string _xml_element_FeaturesToLabel = "FeaturesToLabel";
    private const string _xml_element_MaplexLabelPlacementProperties = "MaplexLabelPlacementProperties";
    private const string _xml_element_MaximumScale = "MaximumScale";
    private const string _xml_element_MinimumScale = "MinimumScale";
    private const string _xml_element_Name = "Name";
    private const string _xml_element_Priority = "Priority";
    private const string _xml_element_StandardLabelPlacementProperties = "StandardLabelPlacementProperties";
    private const string _xml_element_TextSymbol = "TextSymbol";
    private const string _xml_element_UseCodedValue = "UseCodedValue";
    private const string _xml_element_WhereClause = "WhereClause";
    private const string _xml_element_Visibility = "Visibility";
    private const string _xml_element_ID = "ID";

    private string _expressionTitle;
    private string _expression;
    private LabelExpressionEngine _expressionEngine;
    private FeaturesToLabel _featuresToLabel;
    private CIMMaplexLabelPlacementProperties _maplexLabelPlacementProperties;
    private double _maximumScale;
    private double _minimumScale;
    /// <summary>
    /// The field defaults here ("Default", -1, true) must agree with the default arguments given in
    /// the JSON Serialize below, because values equal to those defaults may be left out of the
    /// output.
    /// </summary>
    private string _name = "Default";
    private int _priority = -1;
    private CIMStandardLabelPlacementProperties _standardLabelPlacementProperties;
    private CIMSymbolReference _textSymbol;
    private bool _useCodedValue = true;
    private string _whereClause;
    private bool _visibility;
    private int _iD = -1;

    /// <summary>
    ///The title of the expression.
    /// </summary>
    public string ExpressionTitle
    {
      get
      {
        return _expressionTitle;
      }
      set
      {
        _expressionTitle = value;
        RaisePropertyChanged(_xml_element_ExpressionTitle);
      }
    }

    /// <summary>
    ///The expression.
    /// </summary>
    public string Expression
    {
      get
      {
        return _expression;
      }
      set
      {
        _expression = value;
        RaisePropertyChanged(_xml_element_Expression);
      }
    }

    /// <summary>
    ///The engine used to evaluate the expression.
    /// </summary>
    public LabelExpressionEngine ExpressionEngine
    {
      get
      {
        return _expressionEngine;
      }
      set
      {
        _expressionEngine = value;
        RaisePropertyChanged(_xml_element_ExpressionEngine);
      }
    }

    /// <summary>
    ///Label the selected features.
    /// </summary>
    public FeaturesToLabel FeaturesToLabel
    {
      get
      {
        return _featuresToLabel;
      }
      set
      {
        _featuresToLabel = value;
        RaisePropertyChanged(_xml_element_FeaturesToLabel);
      }
    }

    /// <summary>
    ///Label placement (Maplex) properties.
    /// </summary>
    public CIMMaplexLabelPlacementProperties MaplexLabelPlacementProperties
    {
      get
      {
        return _maplexLabelPlacementProperties;
      }
      set
      {
        _maplexLabelPlacementProperties = value;
        RaisePropertyChanged(_xml_element_MaplexLabelPlacementProperties);
      }
    }

    /// <summary>
    ///Maximum scale the labels will appear.
    /// </summary>
    public double MaximumScale
    {
      get
      {
        return _maximumScale;
      }
      set
      {
        _maximumScale = value;
        RaisePropertyChanged(_xml_element_MaximumScale);
      }
    }

    /// <summary>
    ///Minimum scale the labels will appear. At 0 there is no minimum and the labels will appear at all scale levels.
    /// </summary>
    public double MinimumScale
    {
      get
      {
        return _minimumScale;
      }
      set
      {
        _minimumScale = value;
        RaisePropertyChanged(_xml_element_MinimumScale);
      }
    }

    /// <summary>
    ///Name of the label class.
    /// </summary>
    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        _name = value;
        RaisePropertyChanged(_xml_element_Name);
      }
    }

    /// <summary>
    ///Use transparency variations to resolve label clutter. Higher values are more likely to be displayed.
    /// </summary>
    public int Priority
    {
      get
      {
        return _priority;
      }
      set
      {
        _priority = value;
        RaisePropertyChanged(_xml_element_Priority);
      }
    }

    /// <summary>
    ///Standard label (classic) properties.
    /// </summary>
    public CIMStandardLabelPlacementProperties StandardLabelPlacementProperties
    {
      get
      {
        return _standardLabelPlacementProperties;
      }
      set
      {
        _standardLabelPlacementProperties = value;
        RaisePropertyChanged(_xml_element_StandardLabelPlacementProperties);
      }
    }

    /// <summary>
    ///Symbol reference holding a text symbol.
    /// </summary>
    public CIMSymbolReference TextSymbol
    {
      get
      {
        return _textSymbol;
      }
      set
      {
        _textSymbol = value;
        RaisePropertyChanged(_xml_element_TextSymbol);
      }
    }

    /// <summary>
    ///Use coded value instead of only the stored value.
    /// </summary>
    public bool UseCodedValue
    {
      get
      {
        return _useCodedValue;
      }
      set
      {
        _useCodedValue = value;
        RaisePropertyChanged(_xml_element_UseCodedValue);
      }
    }

    /// <summary>
    ///Where clause.
    /// </summary>
    public string WhereClause
    {
      get
      {
        return _whereClause;
      }
      set
      {
        _whereClause = value;
        RaisePropertyChanged(_xml_element_WhereClause);
      }
    }

    /// <summary>
    /// In Map TOC visibility. Not used.
    /// </summary>
    public bool Visibility
    {
      get
      {
        return _visibility;
      }
      set
      {
        _visibility = value;
        RaisePropertyChanged(_xml_element_Visibility);
      }
    }

    /// <summary>
    /// In Map TOC ID. Not used.
    /// </summary>
    public int ID
    {
      get
      {
        return _iD;
      }
      set
      {
        _iD = value;
        RaisePropertyChanged(_xml_element_ID);
      }
    }
    #endregion

    /// <summary>
    /// Binary type tag written ahead of the fields when writeCLSID is true, so a reader can pick
    /// this type. Changing it breaks reading of data that was already stored.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(1152860760u, 51892, 17448, 132, 141, 154, 65, 224, 64, 255, 27);

    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_ExpressionTitle)
      {
        _expressionTitle = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_Expression)
      {
        _expression = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_ExpressionEngine)
      {
        _expressionEngine = reader.ReadBasicElement<LabelExpressionEngine>();
        return true;
      }

      if (reader.Name == _xml_element_FeaturesToLabel)
      {
        _featuresToLabel = reader.ReadBasicElement<FeaturesToLabel>();
        return true;
      }

      if (reader.Name == _xml_element_MaplexLabelPlacementProperties)
      {
        _maplexLabelPlacementProperties = reader.ReadCIMElement<CIMMaplexLabelPlacementProperties>();
        return true;
      }

      if (reader.Name == _xml_element_MaximumScale)
      {
        _maximumScale = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_MinimumScale)
      {
        _minimumScale = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_Name)
      {
        _name = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_Priority)
      {
        _priority = reader.ReadBasicElement<int>();
        return true;
      }

      if (reader.Name == _xml_element_StandardLabelPlacementProperties)
      {
        _standardLabelPlacementProperties = reader.ReadCIMElement<CIMStandardLabelPlacementProperties>();
        return true;
      }

      if (reader.Name == _xml_element_TextSymbol)
      {
        _textSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      if (reader.Name == _xml_element_UseCodedValue)
      {
        _useCodedValue = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_WhereClause)
      {
        _whereClause = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_Visibility)
      {
        _visibility = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_ID)
      {
        _iD = reader.ReadBasicElement<int>();
        return true;
      }
      return false;
    }

    /// <summary>
    /// The elements are always written in a fixed order, while ReadXmlElement matches them by name,
    /// so their order in the XML does not affect reading.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_ExpressionTitle, _expressionTitle, false);
      writer.WriteElement(_xml_element_Expression, _expression, false);
      writer.WriteElement(_xml_element_ExpressionEngine, _expressionEngine, false);
      writer.WriteElement(_xml_element_FeaturesToLabel, _featuresToLabel, false);
      writer.WriteElement(_xml_element_MaplexLabelPlacementProperties, _maplexLabelPlacementProperties, false);
      writer.WriteElement(_xml_element_MaximumScale, _maximumScale, false);
      writer.WriteElement(_xml_element_MinimumScale, _minimumScale, false);
      writer.WriteElement(_xml_element_Name, _name, false);
      writer.WriteElement(_xml_element_Priority, _priority, false);
      writer.WriteElement(_xml_element_StandardLabelPlacementProperties, _standardLabelPlacementProperties, false);
      writer.WriteElement(_xml_element_TextSymbol, _textSymbol, false);
      writer.WriteElement(_xml_element_UseCodedValue, _useCodedValue, false);
      writer.WriteElement(_xml_element_WhereClause, _whereClause, false);
      writer.WriteElement(_xml_element_Visibility, _visibility, false);
      writer.WriteElement(_xml_element_ID, _iD, false);
    }

    #region Json members
    private const string _json_property_expressionTitle = "expressionTitle";
    private const string _json_property_expression = "expression";
    private const string _json_property_expressionEngine = "expressionEngine";
    private const string _json_property_featuresToLabel = "featuresToLabel";
    private const string _json_property_maplexLabelPlacementProperties = "maplexLabelPlacementProperties";
    private const string _json_property_maximumScale = "maximumScale";
    private const string _json_property_minimumScale = "minimumScale";
    private const string _json_property_name = "name";
    private const string _json_property_priority = "priority";
    private const string _json_property_standardLabelPlacementProperties = "standardLabelPlacementProperties";
    private const string _json_property_textSymbol = "textSymbol";
    private const string _json_property_useCodedValue = "useCodedValue";
    private const string _json_property_whereClause = "whereClause";
    private const string _json_property_visibility = "visibility";
    private const string _json_property_iD = "iD";

    #endregion
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The string members are passed true instead of a default value and no settings object,
      // which handles them differently from the value members that are compared against a default.
      jObject.AddValueProperty(_json_property_expressionTitle, _expressionTitle, true);
      jObject.AddValueProperty(_json_property_expression, _expression, true);
      // Enums are always written as their names, never omitted, and they are read back by name
      // through TrySetEnumMember. Renaming an enum member therefore breaks JSON that was already
      // stored.
      jObject[_json_property_expressionEngine] = _expressionEngine.ToString();
      jObject[_json_property_featuresToLabel] = _featuresToLabel.ToString();
      jObject.AddCIMObjectProperty(_json_property_maplexLabelPlacementProperties, _maplexLabelPlacementProperties, settings);
      // A scale of 0.0 counts as the default and may be left out. On read, a missing scale keeps
      // the field's initial 0, which is the same value, so the round trip still holds.
      jObject.AddValueProperty(_json_property_maximumScale, _maximumScale, 0.0, settings);
      jObject.AddValueProperty(_json_property_minimumScale, _minimumScale, 0.0, settings);
      jObject.AddValueProperty(_json_property_name, _name, true);
      // Priority and ID both use -1 as the default, matching their field initialisers.
      jObject.AddValueProperty(_json_property_priority, _priority, -1, settings);
      jObject.AddCIMObjectProperty(_json_property_standardLabelPlacementProperties, _standardLabelPlacementProperties, settings);
      jObject.AddCIMObjectProperty(_json_property_textSymbol, _textSymbol, settings);
      jObject.AddValueProperty(_json_property_useCodedValue, _useCodedValue, true, settings);
      jObject.AddValueProperty(_json_property_whereClause, _whereClause, true);
      jObject.AddValueProperty(_json_property_visibility, _visibility, false, settings);
      jObject.AddValueProperty(_json_property_iD, _iD, -1, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_expressionTitle, ref _expressionTitle);
      jObject.TrySetSimpleMember(_json_property_expression, ref _expression);
      jObject.TrySetEnumMember(_json_property_expressionEngine, ref _expressionEngine);
      jObject.TrySetEnumMember(_json_property_featuresToLabel, ref _featuresToLabel);
      jObject.TrySetCIMObjectMember(_json_property_maplexLabelPlacementProperties, ref _maplexLabelPlacementProperties, settings);
      jObject.TrySetSimpleMember(_json_property_maximumScale, ref _maximumScale);
      jObject.TrySetSimpleMember(_json_property_minimumScale, ref _minimumScale);
      jObject.TrySetSimpleMember(_json_property_name, ref _name);
      jObject.TrySetSimpleMember(_json_property_priority, ref _priority);
      jObject.TrySetCIMObjectMember(_json_property_standardLabelPlacementProperties, ref _standardLabelPlacementProperties, settings);
      jObject.TrySetCIMObjectMember(_json_property_textSymbol, ref _textSymbol, settings);
      jObject.TrySetSimpleMember(_json_property_useCodedValue, ref _useCodedValue);
      jObject.TrySetSimpleMember(_json_property_whereClause, ref _whereClause);
      jObject.TrySetSimpleMember(_json_property_visibility, ref _visibility);
      jObject.TrySetSimpleMember(_json_property_iD, ref _iD);
    }

    ///<summary>
    ///Loads the contents of a <see cref="CIMLabelClass" /> from a json string.
    ///</summary>
    ///<param name="json">The Json string that will be deserialized to form the <see cref="CIMLabelClass" /></param>
    ///<param name="settings">An optional <see cref="JsonDeserializationSettings"/> argument to control the 
    ///deserialization process.
    ///<para/>If this argument is not specified, a default <see cref="JsonDeserializationSettings"/> 
    ///will be used.
    ///Some such settings include: version, context and a value indicating whether or not to throw exceptions.
    ///throwing. Refer to the <see cref="JsonDeserializationSettings"/> class for more details.
    ///<para/></param>
    ///<returns>
    ///The <see cref="CIMLabelClass" />
    ///</returns>
    ///<exception cref="ArgumentException">Throws if the input string does not represent a serialized <see cref="CIMLabelClass" />.</exception>
    public new static CIMLabelClass FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // Dispatches to the shared JSON loader with this type as the target. When settings is null,
      // the loader uses default settings.
      return JsonUtils.FromJson<CIMLabelClass>(json, settings);
    }
    
    ///<summary>
    /// Represents the state of this <see cref="CIMLabelClass" /> as a Json string.
    ///</summary>
    ///<param name="settings">An optional <see cref="JsonSerializationSettings"/> argument to control the 
    ///serialization process. If this parameter is not specified, a default <see cref="JsonSerializationSettings"/> 
    ///will be used.
    ///Some such settings may include version, context and a value indicating whether or not to throw exceptions
    ///throwing. Refer to the <see cref="JsonSerializationSettings"/> class for more details.
    ///</param>
    ///<returns>
    /// A serialized json string representing this <see cref="CIMLabelClass" /> instance. 
    ///</returns>
    ///<remarks>
    ///ToJson will throw an exception under such circumstances - serious error, serialization restriction violated 
    /// and version not applicable.
    ///</remarks>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    ///  Creates a deep copy of a <see cref="CIMLabelClass" /> object.
    /// </summary>
    /// <returns>
    /// The newly cloned object.
    /// </returns>
    new public CIMLabelClass Clone()
    {
      // The deep copy goes through ProJsonUtils, so any member that the JSON Serialize and
      // Deserialize do not carry is not copied.
      return ProJsonUtils.Clone<CIMLabelClass>(this);
    }
    #region Binary Members
    /// <summary>
    /// The fields are read strictly in the order that Serialize writes them. Strings carry a
    /// character-count prefix, and enums are read as plain Int32 and cast with no range check.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _expressionTitle = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _expression = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _expressionEngine = (LabelExpressionEngine)reader.ReadInt32();
      _featuresToLabel = (FeaturesToLabel)reader.ReadInt32();
      // The nested object is cast with "as", so data holding a different object type gives null
      // here instead of throwing.
      _maplexLabelPlacementProperties = reader.ReadCIMObject() as CIMMaplexLabelPlacementProperties;
      _maximumScale = reader.ReadDouble();
      _minimumScale = reader.ReadDouble();
      _name = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _priority = reader.ReadInt32();
      _standardLabelPlacementProperties = reader.ReadCIMObject() as CIMStandardLabelPlacementProperties;
      _textSymbol = reader.ReadCIMObject() as CIMSymbolReference;
      _useCodedValue = reader.ReadVariantBool();
      _whereClause = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _visibility = reader.ReadVariantBool();
      _iD = reader.ReadInt32();
    }

    /// <summary>
    /// The CLSID is written only when a caller asks for it. Nested or base calls pass false, so the
    /// tag appears once, ahead of the whole object's fields.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        writer.WriteGuid(CLSID);
      // The base fields come right after the optional CLSID and before this class's own fields.
      // Deserialize expects exactly this layout.
      base.Serialize(writer, false);
      writer.WriteString(_expressionTitle, BinaryUtil.StringSizeType.CharacterCount);
      writer.WriteString(_expression, BinaryUtil.StringSizeType.CharacterCount);
      // Enums are stored by their numeric value, so reordering or renumbering an enum changes the
      // meaning of data already stored.
      writer.Write(Convert.ToInt32(_expressionEngine));
      writer.Write(Convert.ToInt32(_featuresToLabel));
      writer.WriteCIMObject(_maplexLabelPlacementProperties);
      writer.Write(_maximumScale);
      writer.Write(_minimumScale);
      writer.WriteString(_name, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(_priority);
      writer.WriteCIMObject(_standardLabelPlacementProperties);
      writer.WriteCIMObject(_textSymbol);
      writer.WriteVariantBool(_useCodedValue);
      writer.WriteString(_whereClause, BinaryUtil.StringSizeType.CharacterCount);
      writer.WriteVariantBool(_visibility);
      writer.Write(_iD);
    }
    #endregion
  }
}
