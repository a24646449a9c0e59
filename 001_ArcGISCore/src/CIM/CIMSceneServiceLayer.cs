using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  [System.CodeDom.Compiler.GeneratedCodeAttribute("CIMClassGenerator", "1.0.0.0"), System.SerializableAttribute(), System.Runtime.Serialization.DataContractAttribute(IsReference=true), System.Xml.Serialization.XmlIncludeAttribute(typeof(global::ArcGIS.Core.CIM.CIMIsosurfaceGroupContainer))]
  public class CIMIsosurfaceGroupContainer : global::ArcGIS.Core.CIM.CIMObject
  {
    #region Fields
    // XML element names
    private const string _xml_element_Groups = @"Groups";
    private const string _xml_element_Visible = @"Visible";
    private const string _xml_element_Expanded = @"Expanded";
    // JSON property names
    private const string _json_property_groups = @"groups";
    private const string _json_property_visible = @"visible";
    private const string _json_property_expanded = @"expanded";
    // field variables
    private global::ArcGIS.Core.CIM.CIMIsosurfaceGroup[] _groups;
    private bool _visible = true;
    private bool _expanded;
    #endregion

    #region Properties
    /// <summary>
    /// Gets or sets an array of isosurface groups.
    /// </summary>
    public global::ArcGIS.Core.CIM.CIMIsosurfaceGroup[] Groups
    {
      get { return _groups; }
      set { _groups = value; RaisePropertyChanged(_xml_element_Groups); }
    }

    /// <summary>
    /// Gets or sets a boolean indicating whether the group is visible.
    /// </summary>
    public bool Visible
    {
      get { return _visible; }
      set { _visible = value; RaisePropertyChanged(_xml_element_Visible); }
    }

    /// <summary>
    /// Gets or sets indicating whether the group is expanded.
    /// </summary>
    public bool Expanded
    {
      get { return _expanded; }
      set { _expanded = value; RaisePropertyChanged(_xml_element_Expanded); }
    }
    #endregion

    #region XML Deserialization

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Groups)
      {
        _groups = reader.ReadCIMArrayElement<global::ArcGIS.Core.CIM.CIMIsosurfaceGroup>();
        return true;
      }

      if (reader.Name == _xml_element_Visible)
      {
        _visible = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_Expanded)
      {
        _expanded = reader.ReadBasicElement<bool>();
        return true;
      }

      return false;
    }

    #endregion

    #region XML Serialization

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteArrayElement(_xml_element_Groups, _groups);
      writer.WriteElement(_xml_element_Visible, _visible);
      writer.WriteElement(_xml_element_Expanded, _expanded);
    }

    /// <summary>
    /// Creates an object of type CIMIsosurfaceGroupContainer from an XML string.
    /// </summary>
    /// <param name="xml">Xml in a string.</param>
    /// <returns>CIMIsosurfaceGroupContainer</returns>
    public static CIMIsosurfaceGroupContainer FromXml(string xml) 
    {
      return XmlReaderExtensions.FromXml<CIMIsosurfaceGroupContainer>(xml);
    }

    /// <summary>
    /// Serializes the object to XML in a string.
    /// </summary>
    /// <returns>Xml in a string.</returns>
    public override string ToXml() 
    {
      return this.ToXml<CIMIsosurfaceGroupContainer>();
    }

    #endregion

    #region JSON Serialization

    /// <summary>
    /// Serializes the CIMIsosurfaceGroupContainer instance to a JSON object.
    /// </summary>
    /// <param name="jObject">The target <see cref="Newtonsoft.Json.Linq.JObject"/> for the CIMIsosurfaceGroupContainer instance to be serialized into.</param>
    /// <param name="settings">The <see cref="JsonSerializationSettings"/> object controlling serialization behavior.</param>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddCIMObjectArrayProperty(_json_property_groups, _groups, settings);
      jObject.AddValueProperty(_json_property_visible, _visible, true);
      jObject.AddValueProperty(_json_property_expanded, _expanded, false);
    }

    /// <summary>
    /// Deserializes a JObject to a CIMIsosurfaceGroupContainer.
    /// </summary>
    /// <param name="jObject">The source <see cref="Newtonsoft.Json.Linq.JObject"/> to be deserialized.</param>
    /// <param name="settings">The <see cref="JsonDeserializationSettings"/> object controlling deserialization behavior.</param>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetCIMObjectArrayMember<CIMIsosurfaceGroup>(_json_property_groups, ref _groups, settings);
      jObject.TrySetSimpleMember<bool>(_json_property_visible, ref _visible);
      jObject.TrySetSimpleMember<bool>(_json_property_expanded, ref _expanded);
    }

    /// <summary>
    /// Creates an object of type CIMIsosurfaceGroupContainer from a JSON string.
    /// </summary>
    /// <param name="json">JSON in a string.</param>
    /// <param name="settings">The <see cref="JsonDeserializationSettings"/> object controlling deserialization behavior.</param>
    /// <returns>CIMIsosurfaceGroupContainer</returns>
    public static CIMIsosurfaceGroupContainer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMIsosurfaceGroupContainer>(json, settings);
    }

    /// <summary>
    /// Creates a JSON string representing the CIMIsosurfaceGroupContainer instance using the specified <see cref="JsonSerializationSettings"/>.
    /// </summary>
    /// <returns>A JSON string representation of the CIMIsosurfaceGroupContainer instance.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    #endregion
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("CIMClassGenerator", "1.0.0.0"), System.SerializableAttribute(), System.Runtime.Serialization.DataContractAttribute(IsReference=true), System.Xml.Serialization.XmlIncludeAttribute(typeof(global::ArcGIS.Core.CIM.CIMSceneServiceLayer))]
  public class CIMSceneServiceLayer : global::ArcGIS.Core.CIM.CIMBaseLayer
  {
    #region Fields
    // XML element names
    private const string _xml_element_ServiceConnection = @"ServiceConnection";
    private const string _xml_element_Snappable = @"Snappable";
    private const string _xml_element_Renderer = @"Renderer";
    private const string _xml_element_FeatureElevationExpression = @"FeatureElevationExpression";
    private const string _xml_element_LabelClasses = @"LabelClasses";
    private const string _xml_element_LabelVisibility = @"LabelVisibility";
    private const string _xml_element_DataConnection = @"DataConnection";
    private const string _xml_element_UseRealWorldSymbolSizes = @"UseRealWorldSymbolSizes";
    private const string _xml_element_ExclusionSet = @"ExclusionSet";
    private const string _xml_element_DefinitionExpression = @"DefinitionExpression";
    private const string _xml_element_DefinitionExpressionName = @"DefinitionExpressionName";
    private const string _xml_element_DefinitionFilterChoices = @"DefinitionFilterChoices";
    private const string _xml_element_AssociatedFeatureLayerURI = @"AssociatedFeatureLayerURI";
    private const string _xml_element_SceneServiceLayerType = @"SceneServiceLayerType";
    private const string _xml_element_Selectable = @"Selectable";
    private const string _xml_element_SelectionSetURI = @"SelectionSetURI";
    private const string _xml_element_ModificationLayerURI = @"ModificationLayerURI";
    private const string _xml_element_ModificationLayerEnabled = @"ModificationLayerEnabled";
    private const string _xml_element_UsePredefinedMaxScreenThreshold = @"UsePredefinedMaxScreenThreshold";
    // JSON property names
    private const string _json_property_serviceConnection = @"serviceConnection";
    private const string _json_property_snappable = @"snappable";
    private const string _json_property_renderer = @"renderer";
    private const string _json_property_featureElevationExpression = @"featureElevationExpression";
    private const string _json_property_labelClasses = @"labelClasses";
    private const string _json_property_labelVisibility = @"labelVisibility";
    private const string _json_property_dataConnection = @"dataConnection";
    private const string _json_property_useRealWorldSymbolSizes = @"useRealWorldSymbolSizes";
    private const string _json_property_exclusionSet = @"exclusionSet";
    private const string _json_property_definitionExpression = @"definitionExpression";
    private const string _json_property_definitionExpressionName = @"definitionExpressionName";
    private const string _json_property_definitionFilterChoices = @"definitionFilterChoices";
    private const string _json_property_associatedFeatureLayerURI = @"associatedFeatureLayerURI";
    private const string _json_property_sceneServiceLayerType = @"sceneServiceLayerType";
    private const string _json_property_selectable = @"selectable";
    private const string _json_property_selectionSetURI = @"selectionSetURI";
    private const string _json_property_modificationLayerURI = @"modificationLayerURI";
    private const string _json_property_modificationLayerEnabled = @"modificationLayerEnabled";
    private const string _json_property_usePredefinedMaxScreenThreshold = @"usePredefinedMaxScreenThreshold";
    // field variables
    private global::ArcGIS.Core.CIM.CIMAGSServiceConnection _serviceConnection;
    private bool _snappable = true;
    private global::ArcGIS.Core.CIM.CIMRenderer _renderer;
    private string _featureElevationExpression;
    private global::ArcGIS.Core.CIM.CIMLabelClass[] _labelClasses;
    private bool _labelVisibility;
    private global::ArcGIS.Core.CIM.CIMSceneDataConnection _dataConnection;
    private bool _useRealWorldSymbolSizes;
    private long[] _exclusionSet;
    private string _definitionExpression;
    private string _definitionExpressionName;
    private global::ArcGIS.Core.CIM.CIMDefinitionFilter[] _definitionFilterChoices;
    private string _associatedFeatureLayerURI;
    private global::ArcGIS.Core.CIM.SceneServiceLayerType _sceneServiceLayerType = global::ArcGIS.Core.CIM.SceneServiceLayerType.Point;
    private bool _selectable = true;
    private string _selectionSetURI;
    private string _modificationLayerURI;
    private bool _modificationLayerEnabled = true;
    private bool _usePredefinedMaxScreenThreshold = true;
    #endregion

    #region Properties
    /// <summary>
    /// Gets or sets a service connection.
    /// </summary>
    public global::ArcGIS.Core.CIM.CIMAGSServiceConnection ServiceConnection
    {
      get { return _serviceConnection; }
      set { _serviceConnection = value; RaisePropertyChanged(_xml_element_ServiceConnection); }
    }

    /// <summary>
    /// Gets or sets if the service is snappable.
    /// </summary>
    public bool Snappable
    {
      get { return _snappable; }
      set { _snappable = value; RaisePropertyChanged(_xml_element_Snappable); }
    }

    /// <summary>
    /// Gets or sets the renderer.
    /// </summary>
    public global::ArcGIS.Core.CIM.CIMRenderer Renderer
    {
      get { return _renderer; }
      set { _renderer = value; RaisePropertyChanged(_xml_element_Renderer); }
    }

    /// <summary>
    /// Gets or sets the feature elevation expression.
    /// </summary>
    public string FeatureElevationExpression
    {
      get { return _featureElevationExpression; }
      set { _featureElevationExpression = value; RaisePropertyChanged(_xml_element_FeatureElevationExpression); }
    }

    /// <summary>
    /// Gets or sets a collection of label classes.
    /// </summary>
    public global::ArcGIS.Core.CIM.CIMLabelClass[] LabelClasses
	  {
	      get { return _labelClasses; }
	      set { _labelClasses = value; RaisePropertyChanged(_xml_element_LabelClasses); }
    }

    /// <summary>
    /// Gets or sets the label visibility.
    /// </summary>
    public bool LabelVisibility
    {
      get { return _labelVisibility; }
      set { _labelVisibility = value; RaisePropertyChanged(_xml_element_LabelVisibility); }
    }

    /// <summary>
    /// Gets or sets the data connection.
    /// </summary>
    public global::ArcGIS.Core.CIM.CIMSceneDataConnection DataConnection
    {
      get { return _dataConnection; }
      set { _dataConnection = value; RaisePropertyChanged(_xml_element_DataConnection); }
    }

    /// <summary>
    /// Gets or sets indicating whether to use real-world symbol sizes.
    /// </summary>
    public bool UseRealWorldSymbolSizes
    {
      get { return _useRealWorldSymbolSizes; }
      set { _useRealWorldSymbolSizes = value; RaisePropertyChanged(_xml_element_UseRealWorldSymbolSizes); }
    }

    /// <summary>
    /// Gets or sets the set of IDs to exclude from display.
    /// </summary>
    public long[] ExclusionSet
    {
      get { return _exclusionSet; }
      set { _exclusionSet = value; RaisePropertyChanged(_xml_element_ExclusionSet); }
    }

    /// <summary>
    /// Gets or sets the definition expression.
    /// </summary>
    public string DefinitionExpression
	  {
	      get { return _definitionExpression; }
	      set { _definitionExpression = value; RaisePropertyChanged(_xml_element_DefinitionExpression); }
    }

    /// <summary>
    /// Gets or sets the definition expression name.
    /// </summary>
    public string DefinitionExpressionName
    {
      get { return _definitionExpressionName; }
      set { _definitionExpressionName = value; RaisePropertyChanged(_xml_element_DefinitionExpressionName); }
    }

    /// <summary>
    /// Gets or sets a collection of definition filter choices.
    /// </summary>
    public global::ArcGIS.Core.CIM.CIMDefinitionFilter[] DefinitionFilterChoices
    {
      get { return _definitionFilterChoices; }
      set { _definitionFilterChoices = value; RaisePropertyChanged(_xml_element_DefinitionFilterChoices); }
    }

    /// <summary>
    /// Gets or sets the URI of the associated feature layer.
    /// </summary>
    public string AssociatedFeatureLayerURI
    {
      get { return _associatedFeatureLayerURI; }
      set { _associatedFeatureLayerURI = value; RaisePropertyChanged(_xml_element_AssociatedFeatureLayerURI); }
    }

    /// <summary>
    /// Gets or sets the scene service layer type.
    /// </summary>
    public global::ArcGIS.Core.CIM.SceneServiceLayerType SceneServiceLayerType
    {
      get { return _sceneServiceLayerType; }
      set { _sceneServiceLayerType = value; RaisePropertyChanged(_xml_element_SceneServiceLayerType); }
    }

    /// <summary>
    /// Gets or sets the selectable.
    /// </summary>
    public bool Selectable
    {
      get { return _selectable; }
      set { _selectable = value; RaisePropertyChanged(_xml_element_Selectable); }
    }

    /// <summary>
    /// Gets or sets the selection set URI.
    /// </summary>
    public string SelectionSetURI
    {
      get { return _selectionSetURI; }
      set { _selectionSetURI = value; RaisePropertyChanged(_xml_element_SelectionSetURI); }
    }

    /// <summary>
    /// Gets or sets the URI of the modification layer.
    /// </summary>
    public string ModificationLayerURI
    {
      get { return _modificationLayerURI; }
      set { _modificationLayerURI = value; RaisePropertyChanged(_xml_element_ModificationLayerURI); }
    }

    /// <summary>
    /// Gets or sets indicating whether the modification layer is enabled.
    /// </summary>
    public bool ModificationLayerEnabled
    {
      get { return _modificationLayerEnabled; }
      set { _modificationLayerEnabled = value; RaisePropertyChanged(_xml_element_ModificationLayerEnabled); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to use predefined maximum screen threshold.
    /// </summary>
    public bool UsePredefinedMaxScreenThreshold
    {
      get { return _usePredefinedMaxScreenThreshold; }
      set { _usePredefinedMaxScreenThreshold = value; RaisePropertyChanged(_xml_element_UsePredefinedMaxScreenThreshold); }
    }
    #endregion

    #region XML Deserialization

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_ServiceConnection)
      {
        _serviceConnection = reader.ReadCIMElement<global::ArcGIS.Core.CIM.CIMAGSServiceConnection>();
        return true;
      }

      if (reader.Name == _xml_element_Snappable)
      {
        _snappable = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_Renderer)
      {
        _renderer = reader.ReadCIMElement<global::ArcGIS.Core.CIM.CIMRenderer>();
        return true;
      }

      if (reader.Name == _xml_element_FeatureElevationExpression)
      {
        _featureElevationExpression = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_LabelClasses)
      {
        _labelClasses = reader.ReadCIMArrayElement<global::ArcGIS.Core.CIM.CIMLabelClass>();
        return true;
      }

      if (reader.Name == _xml_element_LabelVisibility)
      {
        _labelVisibility = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_DataConnection)
      {
        _dataConnection = reader.ReadCIMElement<global::ArcGIS.Core.CIM.CIMSceneDataConnection>();
        return true;
      }

      if (reader.Name == _xml_element_UseRealWorldSymbolSizes)
      {
        _useRealWorldSymbolSizes = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_ExclusionSet)
      {
        _exclusionSet = reader.ReadCIMSimpleArrayElement<long>();
        return true;
      }

      if (reader.Name == _xml_element_DefinitionExpression)
      {
        _definitionExpression = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_DefinitionExpressionName)
      {
        _definitionExpressionName = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_DefinitionFilterChoices)
      {
        _definitionFilterChoices = reader.ReadCIMArrayElement<global::ArcGIS.Core.CIM.CIMDefinitionFilter>();
        return true;
      }

      if (reader.Name == _xml_element_AssociatedFeatureLayerURI)
      {
        _associatedFeatureLayerURI = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_SceneServiceLayerType)
      {
        _sceneServiceLayerType = reader.ReadBasicElement<global::ArcGIS.Core.CIM.SceneServiceLayerType>();
        return true;
      }

      if (reader.Name == _xml_element_Selectable)
      {
        _selectable = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_SelectionSetURI)
      {
        _selectionSetURI = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_ModificationLayerURI)
      {
        _modificationLayerURI = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_ModificationLayerEnabled)
      {
        _modificationLayerEnabled = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_UsePredefinedMaxScreenThreshold)
      {
        _usePredefinedMaxScreenThreshold = reader.ReadBasicElement<bool>();
        return true;
      }

      return false;
    }

    #endregion

    #region XML Serialization

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_ServiceConnection, _serviceConnection);
      writer.WriteElement(_xml_element_Snappable, _snappable);
      writer.WriteElement(_xml_element_Renderer, _renderer);
      writer.WriteElement(_xml_element_FeatureElevationExpression, _featureElevationExpression);
      writer.WriteArrayElement(_xml_element_LabelClasses, _labelClasses);
      writer.WriteElement(_xml_element_LabelVisibility, _labelVisibility);
      writer.WriteElement(_xml_element_DataConnection, _dataConnection);
      writer.WriteElement(_xml_element_UseRealWorldSymbolSizes, _useRealWorldSymbolSizes);
      writer.WriteArrayElement(_xml_element_ExclusionSet, _exclusionSet);
      writer.WriteElement(_xml_element_DefinitionExpression, _definitionExpression);
      writer.WriteElement(_xml_element_DefinitionExpressionName, _definitionExpressionName);
      writer.WriteArrayElement(_xml_element_DefinitionFilterChoices, _definitionFilterChoices);
      writer.WriteElement(_xml_element_AssociatedFeatureLayerURI, _associatedFeatureLayerURI);
      writer.WriteElement(_xml_element_SceneServiceLayerType, _sceneServiceLayerType);
      writer.WriteElement(_xml_element_Selectable, _selectable);
      writer.WriteElement(_xml_element_SelectionSetURI, _selectionSetURI);
      writer.WriteElement(_xml_element_ModificationLayerURI, _modificationLayerURI);
      writer.WriteElement(_xml_element_ModificationLayerEnabled, _modificationLayerEnabled);
      writer.WriteElement(_xml_element_UsePredefinedMaxScreenThreshold, _usePredefinedMaxScreenThreshold);
    }

    /// <summary>
    /// Creates an object of type CIMSceneServiceLayer from an XML string.
    /// </summary>
    /// <param name="xml">Xml in a string.</param>
    /// <returns>CIMSceneServiceLayer</returns>
    public static CIMSceneServiceLayer FromXml(string xml) 
    {
      return XmlReaderExtensions.FromXml<CIMSceneServiceLayer>(xml);
    }

    /// <summary>
    /// Serializes the object to XML in a string.
    /// </summary>
    /// <returns>Xml in a string.</returns>
    public override string ToXml() 
    {
      return this.ToXml<CIMSceneServiceLayer>();
    }

    #endregion

    #region JSON Serialization

    /// <summary>
    /// Serializes the CIMSceneServiceLayer instance to a JSON object.
    /// </summary>
    /// <param name="jObject">The target <see cref="Newtonsoft.Json.Linq.JObject"/> for the CIMSceneServiceLayer instance to be serialized into.</param>
    /// <param name="settings">The <see cref="JsonSerializationSettings"/> object controlling serialization behavior.</param>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddCIMObjectProperty(_json_property_serviceConnection, _serviceConnection, settings);
      jObject.AddValueProperty(_json_property_snappable, _snappable, true);
      jObject.AddCIMObjectProperty(_json_property_renderer, _renderer, settings);
      jObject.AddValueProperty(_json_property_featureElevationExpression, _featureElevationExpression, true);
      jObject.AddCIMObjectArrayProperty(_json_property_labelClasses, _labelClasses, settings);
      jObject.AddValueProperty(_json_property_labelVisibility, _labelVisibility, false);
      jObject.AddCIMObjectProperty(_json_property_dataConnection, _dataConnection, settings);
      jObject.AddValueProperty(_json_property_useRealWorldSymbolSizes, _useRealWorldSymbolSizes, false);
      jObject.AddSimpleArrayProperty(_json_property_exclusionSet, _exclusionSet);
      jObject.AddValueProperty(_json_property_definitionExpression, _definitionExpression, true);
      jObject.AddValueProperty(_json_property_definitionExpressionName, _definitionExpressionName, true);
      jObject.AddCIMObjectArrayProperty(_json_property_definitionFilterChoices, _definitionFilterChoices, settings);
      jObject.AddValueProperty(_json_property_associatedFeatureLayerURI, _associatedFeatureLayerURI, true);
      jObject[_json_property_sceneServiceLayerType] = _sceneServiceLayerType.ToString();
      jObject.AddValueProperty(_json_property_selectable, _selectable, true);
      jObject.AddValueProperty(_json_property_selectionSetURI, _selectionSetURI, true);
      jObject.AddValueProperty(_json_property_modificationLayerURI, _modificationLayerURI, true);
      jObject.AddValueProperty(_json_property_modificationLayerEnabled, _modificationLayerEnabled, true);
      jObject.AddValueProperty(_json_property_usePredefinedMaxScreenThreshold, _usePredefinedMaxScreenThreshold, true);
      }

    /// <summary>
    /// Deserializes a JObject to a CIMSceneServiceLayer.
    /// </summary>
    /// <param name="jObject">The source <see cref="Newtonsoft.Json.Linq.JObject"/> to be deserialized.</param>
    /// <param name="settings">The <see cref="JsonDeserializationSettings"/> object controlling deserialization behavior.</param>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetCIMObjectMember<CIMAGSServiceConnection>(_json_property_serviceConnection, ref _serviceConnection, settings);
      jObject.TrySetSimpleMember<bool>(_json_property_snappable, ref _snappable);
      jObject.TrySetCIMObjectMember<CIMRenderer>(_json_property_renderer, ref _renderer, settings);
      jObject.TrySetSimpleMember<string>(_json_property_featureElevationExpression, ref _featureElevationExpression);
      jObject.TrySetCIMObjectArrayMember<CIMLabelClass>(_json_property_labelClasses, ref _labelClasses, settings);
      jObject.TrySetSimpleMember<bool>(_json_property_labelVisibility, ref _labelVisibility);
      jObject.TrySetCIMObjectMember<CIMSceneDataConnection>(_json_property_dataConnection, ref _dataConnection, settings);
      jObject.TrySetSimpleMember<bool>(_json_property_useRealWorldSymbolSizes, ref _useRealWorldSymbolSizes);
      jObject.TrySetSimpleArrayMember<long>(_json_property_exclusionSet, ref _exclusionSet);
      jObject.TrySetSimpleMember<string>(_json_property_definitionExpression, ref _definitionExpression);
      jObject.TrySetSimpleMember<string>(_json_property_definitionExpressionName, ref _definitionExpressionName);
      jObject.TrySetCIMObjectArrayMember<CIMDefinitionFilter>(_json_property_definitionFilterChoices, ref _definitionFilterChoices, settings);
      jObject.TrySetSimpleMember<string>(_json_property_associatedFeatureLayerURI, ref _associatedFeatureLayerURI);
      jObject.TrySetEnumMember<SceneServiceLayerType>(_json_property_sceneServiceLayerType, ref _sceneServiceLayerType);
      jObject.TrySetSimpleMember<bool>(_json_property_selectable, ref _selectable);
      jObject.TrySetSimpleMember<string>(_json_property_selectionSetURI, ref _selectionSetURI);
      jObject.TrySetSimpleMember<string>(_json_property_modificationLayerURI, ref _modificationLayerURI);
      jObject.TrySetSimpleMember<bool>(_json_property_modificationLayerEnabled, ref _modificationLayerEnabled);
      jObject.TrySetSimpleMember<bool>(_json_property_usePredefinedMaxScreenThreshold, ref _usePredefinedMaxScreenThreshold);
      }

    /// <summary>
    /// Creates an object of type CIMSceneServiceLayer from a JSON string.
    /// </summary>
    /// <param name="json">JSON in a string.</param>
    /// <param name="settings">The <see cref="JsonDeserializationSettings"/> object controlling deserialization behavior.</param>
    /// <returns>CIMSceneServiceLayer</returns>
    public static CIMSceneServiceLayer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMSceneServiceLayer>(json, settings);
    }

    /// <summary>
    /// Creates a JSON string representing the CIMSceneServiceLayer instance using the specified <see cref="JsonSerializationSettings"/>.
    /// </summary>
    /// <returns>A JSON string representation of the CIMSceneServiceLayer instance.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    #endregion
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("CIMClassGenerator", "1.0.0.0"), System.SerializableAttribute(), System.Runtime.Serialization.DataContractAttribute(IsReference=true), System.Xml.Serialization.XmlIncludeAttribute(typeof(global::ArcGIS.Core.CIM.CIMVoxelContinuousStatistics))]
  public class CIMVoxelContinuousStatistics : global::ArcGIS.Core.CIM.CIMVoxelStatistics
  {
    #region Fields
    // XML element names
    private const string _xml_element_DistributionMinimumValue = @"DistributionMinimumValue";
    private const string _xml_element_DistributionMaximumValue = @"DistributionMaximumValue";
    private const string _xml_element_Distribution = @"Distribution";
    private const string _xml_element_Mean = @"Mean";
    private const string _xml_element_StandardDeviation = @"StandardDeviation";
    // JSON property names
    private const string _json_property_distributionMinimumValue = @"distributionMinimumValue";
    private const string _json_property_distributionMaximumValue = @"distributionMaximumValue";
    private const string _json_property_distribution = @"distribution";
    private const string _json_property_mean = @"mean";
    private const string _json_property_standardDeviation = @"standardDeviation";
    // field variables
    private double _distributionMinimumValue;
    private double _distributionMaximumValue = 1;
    private double[] _distribution;
    private double _mean = 1;
    private double _standardDeviation = 1;
    #endregion

    #region Properties
    /// <summary>
    /// Gets or sets the distribution minimum value.
    /// </summary>
    public double DistributionMinimumValue
    {
      get { return _distributionMinimumValue; }
      set { _distributionMinimumValue = value; RaisePropertyChanged(_xml_element_DistributionMinimumValue); }
    }

    /// <summary>
    /// Gets or sets the distribution maximum value.
    /// </summary>
    public double DistributionMaximumValue
    {
      get { return _distributionMaximumValue; }
      set { _distributionMaximumValue = value; RaisePropertyChanged(_xml_element_DistributionMaximumValue); }
    }

    /// <summary>
    /// Gets or sets the distribution.
    /// </summary>
    public double[] Distribution
    {
      get { return _distribution; }
      set { _distribution = value; RaisePropertyChanged(_xml_element_Distribution); }
    }

    /// <summary>
    /// Gets or sets the mean.
    /// </summary>
    public double Mean
    {
      get { return _mean; }
      set { _mean = value; RaisePropertyChanged(_xml_element_Mean); }
    }

    /// <summary>
    /// Gets or sets the standard deviation.
    /// </summary>
    public double StandardDeviation
    {
      get { return _standardDeviation; }
      set { _standardDeviation = value; RaisePropertyChanged(_xml_element_StandardDeviation); }
    }
    #endregion

    #region XML Deserialization

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_DistributionMinimumValue)
      {
        _distributionMinimumValue = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_DistributionMaximumValue)
      {
        _distributionMaximumValue = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_Distribution)
      {
        _distribution = reader.ReadCIMSimpleArrayElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_Mean)
      {
        _mean = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_StandardDeviation)
      {
        _standardDeviation = reader.ReadBasicElement<double>();
        return true;
      }

      return false;
    }

    #endregion

    #region XML Serialization

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_DistributionMinimumValue, _distributionMinimumValue);
      writer.WriteElement(_xml_element_DistributionMaximumValue, _distributionMaximumValue);
      writer.WriteArrayElement(_xml_element_Distribution, _distribution);
      writer.WriteElement(_xml_element_Mean, _mean);
      writer.WriteElement(_xml_element_StandardDeviation, _standardDeviation);
    }

    /// <summary>
    /// Creates an object of type CIMVoxelContinuousStatistics from an XML string.
    /// </summary>
    /// <param name="xml">Xml in a string.</param>
    /// <returns>CIMVoxelContinuousStatistics</returns>
    public static CIMVoxelContinuousStatistics FromXml(string xml) 
    {
      return XmlReaderExtensions.FromXml<CIMVoxelContinuousStatistics>(xml);
    }

    /// <summary>
    /// Serializes the object to XML in a string.
    /// </summary>
    /// <returns>Xml in a string.</returns>
    public override string ToXml() 
    {
      return this.ToXml<CIMVoxelContinuousStatistics>();
    }

    #endregion

    #region JSON Serialization

    /// <summary>
    /// Serializes the CIMVoxelContinuousStatistics instance to a JSON object.
    /// </summary>
    /// <param name="jObject">The target <see cref="Newtonsoft.Json.Linq.JObject"/> for the CIMVoxelContinuousStatistics instance to be serialized into.</param>
    /// <param name="settings">The <see cref="JsonSerializationSettings"/> object controlling serialization behavior.</param>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_distributionMinimumValue, _distributionMinimumValue, (double)0);
      jObject.AddValueProperty(_json_property_distributionMaximumValue, _distributionMaximumValue, (double)1);
      jObject.AddSimpleArrayProperty(_json_property_distribution, _distribution);
      jObject.AddValueProperty(_json_property_mean, _mean, (double)1);
      jObject.AddValueProperty(_json_property_standardDeviation, _standardDeviation, (double)1);
    }

    /// <summary>
    /// Deserializes a JObject to a CIMVoxelContinuousStatistics.
    /// </summary>
    /// <param name="jObject">The source <see cref="Newtonsoft.Json.Linq.JObject"/> to be deserialized.</param>
    /// <param name="settings">The <see cref="JsonDeserializationSettings"/> object controlling deserialization behavior.</param>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember<double>(_json_property_distributionMinimumValue, ref _distributionMinimumValue);
      jObject.TrySetSimpleMember<double>(_json_property_distributionMaximumValue, ref _distributionMaximumValue);
      jObject.TrySetSimpleArrayMember<double>(_json_property_distribution, ref _distribution);
      jObject.TrySetSimpleMember<double>(_json_property_mean, ref _mean);
      jObject.TrySetSimpleMember<double>(_json_property_standardDeviation, ref _standardDeviation);
    }

    /// <summary>
    /// Creates an object of type CIMVoxelContinuousStatistics from a JSON string.
    /// </summary>
    /// <param name="json">JSON in a string.</param>
    /// <param name="settings">The <see cref="JsonDeserializationSettings"/> object controlling deserialization behavior.</param>
    /// <returns>CIMVoxelContinuousStatistics</returns>
    public static CIMVoxelContinuousStatistics FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMVoxelContinuousStatistics>(json, settings);
    }

    /// <summary>
    /// Creates a JSON string representing the CIMVoxelContinuousStatistics instance using the specified <see cref="JsonSerializationSettings"/>.
    /// </summary>
    /// <returns>A JSON string representation of the CIMVoxelContinuousStatistics instance.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    #endregion
  }
}
