/*
 * Abstract base for validation rules, carrying an ID, title, notes, an integer severity starting
 * at 3, a tags string, creation and last-modified timestamps, CreatedBy and LastModifiedBy
 * strings, and an array of participating layer descriptions. Properties wrap the fields and raise
 * a change notification named after the XML element. ReadXmlElement and WriteXmlElements cover the
 * XML form and Serialize and Deserialize the JSON form, each handling CIMObject members first.
 * Being abstract it cannot be instantiated, so unlike the concrete classes alongside it, it
 * defines no FromXml, FromJson, ToXml or ToJson of its own.
 */
using ArcGIS.Shared.Internal.CIM;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  public abstract class CIMValidationRule : CIMObject
  {
    /// <summary>
    /// Element names double as the names passed to RaisePropertyChanged, so renaming one changes
    /// both the XML tag and the notification name.
    /// </summary>
    private const string _xml_element_RuleID = "RuleID";
    private const string _xml_element_Title = "Title";
    private const string _xml_element_Notes = "Notes";
    private const string _xml_element_Severity = "Severity";
    private const string _xml_element_Tags = "Tags";
    private const string _xml_element_CreationDate = "CreationDate";
    private const string _xml_element_CreatedBy = "CreatedBy";
    private const string _xml_element_LastModifiedDate = "LastModifiedDate";
    private const string _xml_element_LastModifiedBy = "LastModifiedBy";
    private const string _xml_element_ParticipatingLayers = "ParticipatingLayers";

    private const string _json_property_ruleID = "ruleID";
    private const string _json_property_title = "title";
    private const string _json_property_notes = "notes";
    private const string _json_property_severity = "severity";
    private const string _json_property_tags = "tags";
    private const string _json_property_creationDate = "creationDate";
    private const string _json_property_createdBy = "createdBy";
    private const string _json_property_lastModifiedDate = "lastModifiedDate";
    private const string _json_property_lastModifiedBy = "lastModifiedBy";
    private const string _json_property_participatingLayers = "participatingLayers";

    /// <summary>
    /// Tags is held as one string, not an array, in both the XML and JSON forms.
    /// </summary>
    private string _ruleID;
    private string _title;
    private string _notes;
    /// <summary>
    /// _severity starts at 3, the only non-default initializer here; Serialize passes the same 3 as
    /// its third argument, and an XML document with no Severity element leaves it at 3.
    /// </summary>
    private int _severity = 3;
    private string _tags;
    /// <summary>
    /// The two TimeInstant fields are read from XML with ReadExternalElement but go through the CIM
    /// object helpers in JSON, so the two formats use different code paths for the same values.
    /// </summary>
    private TimeInstant _creationDate;
    private string _createdBy;
    private TimeInstant _lastModifiedDate;
    private string _lastModifiedBy;
    private Internal.CIM.CIMRuleLayerDescription[] _participatingLayers;

    public string RuleID
    {
      get
      {
        return _ruleID;
      }
      set
      {
        _ruleID = value;
        RaisePropertyChanged(_xml_element_RuleID);
      }
    }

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

    public string Notes
    {
      get
      {
        return _notes;
      }
      set
      {
        _notes = value;
        RaisePropertyChanged(_xml_element_Notes);
      }
    }

    public int Severity
    {
      get
      {
        return _severity;
      }
      set
      {
        _severity = value;
        RaisePropertyChanged(_xml_element_Severity);
      }
    }

    public string Tags
    {
      get
      {
        return _tags;
      }
      set
      {
        _tags = value;
        RaisePropertyChanged(_xml_element_Tags);
      }
    }

    public TimeInstant CreationDate
    {
      get
      {
        return _creationDate;
      }
      set
      {
        _creationDate = value;
        RaisePropertyChanged(_xml_element_CreationDate);
      }
    }

    public string CreatedBy
    {
      get
      {
        return _createdBy;
      }
      set
      {
        _createdBy = value;
        RaisePropertyChanged(_xml_element_CreatedBy);
      }
    }

    public TimeInstant LastModifiedDate
    {
      get
      {
        return _lastModifiedDate;
      }
      set
      {
        _lastModifiedDate = value;
        RaisePropertyChanged(_xml_element_LastModifiedDate);
      }
    }

    public string LastModifiedBy
    {
      get
      {
        return _lastModifiedBy;
      }
      set
      {
        _lastModifiedBy = value;
        RaisePropertyChanged(_xml_element_LastModifiedBy);
      }
    }

    /// <summary>
    /// The setter keeps the caller's array reference; changing its elements afterwards raises no
    /// notification.
    /// </summary>
    public Internal.CIM.CIMRuleLayerDescription[] ParticipatingLayers
    {
      get
      {
        return _participatingLayers;
      }
      set
      {
        _participatingLayers = value;
        RaisePropertyChanged(_xml_element_ParticipatingLayers);
      }
    }

    /// <summary>
    /// Tries the base reader first and returns at once if it consumed the element; otherwise each
    /// of the ten names is compared with ordinal string equality, the first match reads one value
    /// into its field and returns true, and a name matching none returns false. Fields are set
    /// directly, so no change events fire.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_RuleID)
      {
        _ruleID = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_Title)
      {
        _title = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_Notes)
      {
        _notes = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_Severity)
      {
        // Severity is parsed as an int; the reader applies no range check to it.
        _severity = reader.ReadBasicElement<int>();
        return true;
      }

      if (reader.Name == _xml_element_Tags)
      {
        _tags = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_CreationDate)
      {
        _creationDate = reader.ReadExternalElement<TimeInstant>();
        return true;
      }

      if (reader.Name == _xml_element_CreatedBy)
      {
        _createdBy = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_LastModifiedDate)
      {
        _lastModifiedDate = reader.ReadExternalElement<TimeInstant>();
        return true;
      }

      if (reader.Name == _xml_element_LastModifiedBy)
      {
        _lastModifiedBy = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_ParticipatingLayers)
      {
        // The whole ParticipatingLayers element is read as an array of layer descriptions in one
        // call.
        _participatingLayers =
            reader.ReadCIMArrayElement<Internal.CIM.CIMRuleLayerDescription>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements come first, then the ten fields in declaration order; the reader matches by
      // name, so it does not rely on this order.
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_RuleID, _ruleID);
      writer.WriteElement(_xml_element_Title, _title);
      writer.WriteElement(_xml_element_Notes, _notes);
      writer.WriteElement(_xml_element_Severity, _severity);
      writer.WriteElement(_xml_element_Tags, _tags);
      writer.WriteElement(_xml_element_CreationDate, _creationDate);
      writer.WriteElement(_xml_element_CreatedBy, _createdBy);
      writer.WriteElement(_xml_element_LastModifiedDate, _lastModifiedDate);
      writer.WriteElement(_xml_element_LastModifiedBy, _lastModifiedBy);
      writer.WriteArrayElement(_xml_element_ParticipatingLayers, _participatingLayers);
    }

    /// <summary>
    /// Only severity gets a third argument, its initial 3; the strings pass none, and the two dates
    /// and the layer array go through the CIM object helpers along with the settings.
    /// </summary>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject,
        JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_ruleID, _ruleID);
      jObject.AddValueProperty(_json_property_title, _title);
      jObject.AddValueProperty(_json_property_notes, _notes);
      jObject.AddValueProperty(_json_property_severity, _severity, 3);
      jObject.AddValueProperty(_json_property_tags, _tags);
      jObject.AddCIMObjectProperty(_json_property_creationDate, _creationDate, settings);
      jObject.AddValueProperty(_json_property_createdBy, _createdBy);
      jObject.AddCIMObjectProperty(_json_property_lastModifiedDate, _lastModifiedDate, settings);
      jObject.AddValueProperty(_json_property_lastModifiedBy, _lastModifiedBy);
      jObject.AddCIMObjectArrayProperty(_json_property_participatingLayers, _participatingLayers, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject,
        JsonDeserializationSettings settings)
    {
      // Reads base members first, then passes each field by ref to its helper, which writes it
      // without a change notification; a field left unwritten keeps its current value, such as the
      // initial 3 for severity.
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_ruleID, ref _ruleID);
      jObject.TrySetSimpleMember(_json_property_title, ref _title);
      jObject.TrySetSimpleMember(_json_property_notes, ref _notes);
      jObject.TrySetSimpleMember(_json_property_severity, ref _severity);
      jObject.TrySetSimpleMember(_json_property_tags, ref _tags);
      jObject.TrySetCIMObjectMember(_json_property_creationDate, ref _creationDate, settings);
      jObject.TrySetSimpleMember(_json_property_createdBy, ref _createdBy);
      jObject.TrySetCIMObjectMember(_json_property_lastModifiedDate, ref _lastModifiedDate, settings);
      jObject.TrySetSimpleMember(_json_property_lastModifiedBy, ref _lastModifiedBy);
      jObject.TrySetCIMObjectArrayMember(_json_property_participatingLayers, ref _participatingLayers, settings);
    }
  }
}
