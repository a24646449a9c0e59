/*
 * Defines the shared state of one criterion in a suitability analysis and moves it through XML,
 * JSON and binary forms. That state is its identity, title and value field, weight, enabled and
 * locked flags, direction of influence, and four numeric bounds. The class is abstract and has
 * only a protected constructor, so only derived types create instances. Those types add their own
 * data after these fields. Each serializer calls the CIMObject base first and then handles the
 * eleven fields in one fixed order. Setters raise property-changed notifications; the readers
 * write the backing fields directly and raise none.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;


namespace ArcGIS.Core.CIM
{
  /// <summary>
/// Base class that provides details for a single criterion in a suitability analysis (i.e., the layer, how it is used, its relative importance, etc).
/// </summary>
  public abstract class CIMBASuitabilityAnalysisCriterion : CIMObject
  {

    #region Constructors
    #endregion

    #region XML Properties and Element Names
    /// <summary>
    /// Each constant serves as both the XML tag and the property name given to
    /// RaisePropertyChanged, so changing one renames both.
    /// </summary>
    private const string _xml_element_ID = "ID";
    private const string _xml_element_Title = "Title";
    private const string _xml_element_ValueField = "ValueField";
    private const string _xml_element_Weight = "Weight";
    private const string _xml_element_IsEnabled = "IsEnabled";
    private const string _xml_element_IsLocked = "IsLocked";
    private const string _xml_element_Influence = "Influence";
    private const string _xml_element_Min = "Min";
    private const string _xml_element_Max = "Max";
    private const string _xml_element_IdealValue = "IdealValue";
    private const string _xml_element_TargetValue = "TargetValue";

    private string _iD;
    /// <summary>
    /// Criterion ID
    /// </summary>
    public string ID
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

    private string _title;
    /// <summary>
    /// Criterion title
    /// </summary>
    public string Title
    {
      get
      {
        return _title;
      }
      set
      {
        _title = value;
        RaisePropertyChanged(_xml_element_Title);
      }
    }

    private string _valueField;
    /// <summary>
    /// Criterion analysis field
    /// </summary>
    public string ValueField
    {
      get
      {
        return _valueField;
      }
      set
      {
        _valueField = value;
        RaisePropertyChanged(_xml_element_ValueField);
      }
    }

    /// <summary>
    /// Starts at zero and is stored without range checks. The JSON default 0D matches this starting
    /// value.
    /// </summary>
    private double _weight;
    /// <summary>
    /// Criterion weight
    /// </summary>
    public double Weight
    {
      get
      {
        return _weight;
      }
      set
      {
        _weight = value;
        RaisePropertyChanged(_xml_element_Weight);
      }
    }

    /// <summary>
    /// New criteria start enabled and unlocked. Serialize passes true and false as the JSON
    /// defaults for these two fields, matching these initializers.
    /// </summary>
    private bool _isEnabled = true;
    /// <summary>
    /// Indicates whether this criterion is active within its parent's Analysis
    /// </summary>
    public bool IsEnabled
    {
      get
      {
        return _isEnabled;
      }
      set
      {
        _isEnabled = value;
        RaisePropertyChanged(_xml_element_IsEnabled);
      }
    }

    /// <summary>
    /// The flag is only stored here; this class performs no normalization of weights.
    /// </summary>
    private bool _isLocked = false;
    /// <summary>
    /// IsLocked prevents normalization from changing the criterion's weight.
    /// </summary>
    public bool IsLocked
    {
      get
      {
        return _isLocked;
      }
      set
      {
        _isLocked = value;
        RaisePropertyChanged(_xml_element_IsLocked);
      }
    }

    /// <summary>
    /// Positive is the explicit default, yet the JSON writer still writes the member name every
    /// time.
    /// </summary>
    private BACriterionInfluence _influence = BACriterionInfluence.Positive;
    /// <summary>
    /// Indicates if the criterion contributes negatively or positively to the analysis
    /// </summary>
    public BACriterionInfluence Influence
    {
      get
      {
        return _influence;
      }
      set
      {
        _influence = value;
        RaisePropertyChanged(_xml_element_Influence);
      }
    }

    /// <summary>
    /// Min, Max, IdealValue and TargetValue all start at zero and accept any double. This class
    /// enforces no ordering among them, such as Min not exceeding Max.
    /// </summary>
    private double _min;
    /// <summary>
    /// Minimum value for this criterion's ValueField
    /// </summary>
    public double Min
    {
      get
      {
        return _min;
      }
      set
      {
        _min = value;
        RaisePropertyChanged(_xml_element_Min);
      }
    }

    private double _max;
    /// <summary>
    /// Maximum value for this criterion's ValueField
    /// </summary>
    public double Max
    {
      get
      {
        return _max;
      }
      set
      {
        _max = value;
        RaisePropertyChanged(_xml_element_Max);
      }
    }

    private double _idealValue;
    /// <summary>
    /// Values at this add to the site's score
    /// </summary>
    public double IdealValue
    {
      get
      {
        return _idealValue;
      }
      set
      {
        _idealValue = value;
        RaisePropertyChanged(_xml_element_IdealValue);
      }
    }

    private double _targetValue;
    /// <summary>
    /// Values outside this get no score
    /// </summary>
    public double TargetValue
    {
      get
      {
        return _targetValue;
      }
      set
      {
        _targetValue = value;
        RaisePropertyChanged(_xml_element_TargetValue);
      }
    }
    #endregion

    #region Protected Methods
    /// <summary>
    /// Initializes a new instance of the <see cref="CIMBASuitabilityAnalysisCriterion" /> class.
    /// </summary>
    protected CIMBASuitabilityAnalysisCriterion() {}

    /// <summary>
    /// Reads the XML element.
    /// </summary>
    /// <param name="reader">The XML reader.</param>
    /// <returns>
    ///   <c>true</c> if the current node was handled successfully; otherwise <c>false</c>.
    /// </returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base elements are tried first, and only names the base does not handle reach the
      // comparisons below.
      if (base.ReadXmlElement(reader))
      {
        return true;
      }
      else if (reader.Name == _xml_element_ID)
      {
        // Fields are set directly rather than through the properties, so reading a document raises
        // no change notifications.
        _iD = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_Title)
      {
        _title = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_ValueField)
      {
        _valueField = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_Weight)
      {
        _weight = reader.ReadBasicElement<double>();
        return true;
      }
      else if (reader.Name == _xml_element_IsEnabled)
      {
        _isEnabled = reader.ReadBasicElement<bool>();
        return true;
      }
      else if (reader.Name == _xml_element_IsLocked)
      {
        _isLocked = reader.ReadBasicElement<bool>();
        return true;
      }
      else if (reader.Name == _xml_element_Influence)
      {
        _influence = reader.ReadBasicElement<BACriterionInfluence>();
        return true;
      }
      else if (reader.Name == _xml_element_Min)
      {
        _min = reader.ReadBasicElement<double>();
        return true;
      }
      else if (reader.Name == _xml_element_Max)
      {
        _max = reader.ReadBasicElement<double>();
        return true;
      }
      else if (reader.Name == _xml_element_IdealValue)
      {
        _idealValue = reader.ReadBasicElement<double>();
        return true;
      }
      else if (reader.Name == _xml_element_TargetValue)
      {
        _targetValue = reader.ReadBasicElement<double>();
        return true;
      }
      // False tells the caller that the element belongs neither to this class nor to its base.
      // Derived overrides that call this first can then check their own names.
      return false;
    }

    /// <summary>
    /// Writes the XML elements.
    /// </summary>
    /// <param name="writer">The XML writer.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written first and this class's follow. A derived type that calls this
      // method first therefore gets its own elements after these.
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_ID, _iD, false);
      writer.WriteElement(_xml_element_Title, _title, false);
      writer.WriteElement(_xml_element_ValueField, _valueField, false);
      writer.WriteElement(_xml_element_Weight, _weight, false);
      writer.WriteElement(_xml_element_IsEnabled, _isEnabled, false);
      writer.WriteElement(_xml_element_IsLocked, _isLocked, false);
      writer.WriteElement(_xml_element_Influence, _influence, false);
      writer.WriteElement(_xml_element_Min, _min, false);
      writer.WriteElement(_xml_element_Max, _max, false);
      writer.WriteElement(_xml_element_IdealValue, _idealValue, false);
      writer.WriteElement(_xml_element_TargetValue, _targetValue, false);
    }
    #endregion

    #region JSON Properties and Element Names
    /// <summary>
    /// Serialize and Deserialize both use these constants, so each key is written and looked up
    /// under the same spelling.
    /// </summary>
    private const string _json_property_iD = "iD";
    private const string _json_property_title = "title";
    private const string _json_property_valueField = "valueField";
    private const string _json_property_weight = "weight";
    private const string _json_property_isEnabled = "isEnabled";
    private const string _json_property_isLocked = "isLocked";
    private const string _json_property_influence = "influence";
    private const string _json_property_min = "min";
    private const string _json_property_max = "max";
    private const string _json_property_idealValue = "idealValue";
    private const string _json_property_targetValue = "targetValue";

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_iD, _iD, true);
      jObject.AddValueProperty(_json_property_title, _title, true);
      jObject.AddValueProperty(_json_property_valueField, _valueField, true);
      jObject.AddValueProperty(_json_property_weight, _weight, 0D, settings);
      jObject.AddValueProperty(_json_property_isEnabled, _isEnabled, true, settings);
      jObject.AddValueProperty(_json_property_isLocked, _isLocked, false, settings);
      // Influence is written as its member name every time, with no default check, and is read
      // back by name through TrySetEnumMember.
      jObject[_json_property_influence] = _influence.ToString();
      // The four bounds use 0D as their default, the same value their fields start with.
      jObject.AddValueProperty(_json_property_min, _min, 0D, settings);
      jObject.AddValueProperty(_json_property_max, _max, 0D, settings);
      jObject.AddValueProperty(_json_property_idealValue, _idealValue, 0D, settings);
      jObject.AddValueProperty(_json_property_targetValue, _targetValue, 0D, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      // Base members are applied first, then these in the same order Serialize adds them.
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_iD, ref _iD);
      jObject.TrySetSimpleMember(_json_property_title, ref _title);
      jObject.TrySetSimpleMember(_json_property_valueField, ref _valueField);
      jObject.TrySetSimpleMember(_json_property_weight, ref _weight);
      jObject.TrySetSimpleMember(_json_property_isEnabled, ref _isEnabled);
      jObject.TrySetSimpleMember(_json_property_isLocked, ref _isLocked);
      jObject.TrySetEnumMember(_json_property_influence, ref _influence);
      jObject.TrySetSimpleMember(_json_property_min, ref _min);
      jObject.TrySetSimpleMember(_json_property_max, ref _max);
      jObject.TrySetSimpleMember(_json_property_idealValue, ref _idealValue);
      jObject.TrySetSimpleMember(_json_property_targetValue, ref _targetValue);
    }
    #endregion

    #region JSON Methods
    #endregion

    #region Public Methods
    #endregion

    #region Protected Methods
    #endregion

    #region Private Methods
    #endregion

#region "Binary Reader/Writer"

    /// <summary>
    /// Binary data carries no names, so reads must follow Serialize exactly: three
    /// character-counted strings, the weight, two bools, the influence as Int32, then Min, Max,
    /// IdealValue and TargetValue as doubles. A derived type's fields come after these in the
    /// stream, so any change here shifts everything that type reads after calling this method.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _iD = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _title = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _valueField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _weight = reader.ReadDouble();
      _isEnabled = BinaryUtil.ReadVariantBool(reader, true);
      _isLocked = BinaryUtil.ReadVariantBool(reader, true);
      // The Int32 is cast to BACriterionInfluence without checking that it names a defined member.
      _influence = (BACriterionInfluence)reader.ReadInt32();
      _min = reader.ReadDouble();
      _max = reader.ReadDouble();
      _idealValue = reader.ReadDouble();
      _targetValue = reader.ReadDouble();
    }

    /// <summary>
    /// This abstract class writes no CLSID of its own, whatever writeCLSID says. Any identifier
    /// must be written by the caller before this method runs, and the base call passes false so
    /// none is added below.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_iD, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_title, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_valueField, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(_weight);
      BinaryUtil.WriteVariantBool(_isEnabled, writer);
      BinaryUtil.WriteVariantBool(_isLocked, writer);
      // Convert.ToInt32 stores the enum's underlying number, matching the Int32 cast in
      // Deserialize.
      writer.Write(Convert.ToInt32(_influence));
      writer.Write(_min);
      writer.Write(_max);
      writer.Write(_idealValue);
      writer.Write(_targetValue);
    }

#endregion

  }
}
