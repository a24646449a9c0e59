using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Windows;
using ArcGIS.Core.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using ArcGIS.Core;

namespace ArcGIS.Core.Internal.CIM
{
	///<summary>Xml serializable class SchematicAttribute</summary>

	[System.Obsolete("CIMSchematicAttribute is deprecated at 2.0. " )]
	public class CIMSchematicAttribute : CIMObject
	{
		#region Private members

		/// <summary>
		/// These strings are the stored element names and also the names passed to
		/// RaisePropertyChanged; renaming one changes both the saved format and what listeners
		/// receive.
		/// </summary>
		private const string _xml_element_AttributeCLSID = "AttributeCLSID";
		private const string _xml_element_Description = "Description";
		private const string _xml_element_EvaluationMode = "EvaluationMode";
		private const string _xml_element_IsPredefined = "IsPredefined";
		private const string _xml_element_Name = "Name";
		private const string _xml_element_Parameters = "Parameters";
		private const string _xml_element_StorageFieldDescription = "StorageFieldDescription";
		private const string _xml_element_StorageMode = "StorageMode";
		private const string _xml_element_StorageName = "StorageName";
		private const string _xml_element_StoragePropertyName = "StoragePropertyName";

		/// <summary>
		/// JSON keys are camel-cased forms of the XML names; renaming one makes previously saved
		/// JSON load without that value.
		/// </summary>
		private const string _json_property_attributeCLSID = "attributeCLSID";
		private const string _json_property_description = "description";
		private const string _json_property_evaluationMode = "evaluationMode";
		private const string _json_property_isPredefined = "isPredefined";
		private const string _json_property_name = "name";
		private const string _json_property_parameters = "parameters";
		private const string _json_property_storageFieldDescription = "storageFieldDescription";
		private const string _json_property_storageMode = "storageMode";
		private const string _json_property_storageName = "storageName";
		private const string _json_property_storagePropertyName = "storagePropertyName";

		private string _attributeCLSID = default(string);
		private string _description = default(string);
		/// <summary>
		/// These initializers are the values kept when a saved document omits the matching element
		/// or key.
		/// </summary>
		private SchematicAttributeEvaluationMode _evaluationMode = SchematicAttributeEvaluationMode.LoadEvaluation;
		private bool _isPredefined = default(bool);
		private string _name = default(string);
		private Dictionary<string, object> _parameters = default(Dictionary<string, object>);
		private CIMFieldDescription _storageFieldDescription = default(CIMFieldDescription);
		private SchematicAttributeStorage _storageMode = SchematicAttributeStorage.FieldStorage;
		private string _storageName = default(string);
		private string _storagePropertyName = default(string);

		#endregion //Private members

		#region Public properties

			public string AttributeCLSID
			{
				get { return _attributeCLSID; } 
				set
				{
					_attributeCLSID = value;
					RaisePropertyChanged(_xml_element_AttributeCLSID);
				}
			}

			public string Description
			{
				get { return _description; } 
				set
				{
					_description = value;
					RaisePropertyChanged(_xml_element_Description);
				}
			}

			public SchematicAttributeEvaluationMode EvaluationMode
			{
				get { return _evaluationMode; } 
				set
				{
					_evaluationMode = value;
					RaisePropertyChanged(_xml_element_EvaluationMode);
				}
			}

			public bool IsPredefined
			{
				get { return _isPredefined; } 
				set
				{
					_isPredefined = value;
					RaisePropertyChanged(_xml_element_IsPredefined);
				}
			}

			public string Name
			{
				get { return _name; } 
				set
				{
					_name = value;
					RaisePropertyChanged(_xml_element_Name);
				}
			}

			/// <summary>
			/// The getter hands out the held dictionary itself, so edits made through it change
			/// this object but raise no notification; only assigning a whole dictionary notifies.
			/// </summary>
			public IDictionary<string,Object> Parameters
			{
				get { return _parameters; } 
				set
				{
					// The setter stores a shallow copy, so later changes to the caller's
					// dictionary are not seen here, while the contained values are still shared;
					// null is kept as null.
					_parameters = value == null ? null : new Dictionary<string, object>(value);
					RaisePropertyChanged(_xml_element_Parameters);
				}
			}

			public CIMFieldDescription StorageFieldDescription
			{
				get { return _storageFieldDescription; } 
				set
				{
					_storageFieldDescription = value;
					RaisePropertyChanged(_xml_element_StorageFieldDescription);
				}
			}

			public SchematicAttributeStorage StorageMode
			{
				get { return _storageMode; } 
				set
				{
					_storageMode = value;
					RaisePropertyChanged(_xml_element_StorageMode);
				}
			}

			public string StorageName
			{
				get { return _storageName; } 
				set
				{
					_storageName = value;
					RaisePropertyChanged(_xml_element_StorageName);
				}
			}

			public string StoragePropertyName
			{
				get { return _storagePropertyName; } 
				set
				{
					_storagePropertyName = value;
					RaisePropertyChanged(_xml_element_StoragePropertyName);
				}
			}
		
		#endregion //Public properties

		#region Xml Serialization

		///<summary>Reads this object from the provided XmlReader.</summary>
		///<param name="reader">The reader.</param>
		///<returns>true if the element was read, false otherwise.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Base elements are tried first, so a name the base class already handles is never
			// matched by the checks below.
			if (base.ReadXmlElement(reader))
				return true;

			// Each branch dispatches on the element name alone, so elements can arrive in any
			// order; an element absent from the input leaves its field at the initializer value,
			// for example EvaluationMode stays LoadEvaluation and StorageMode stays FieldStorage.
			if (reader.Name == _xml_element_AttributeCLSID)
			{
				// Fields are assigned directly rather than through the properties, so loading
				// raises no property change notifications.
				_attributeCLSID = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_Description)
			{
				_description = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_EvaluationMode)
			{
				_evaluationMode = reader.ReadBasicElement<SchematicAttributeEvaluationMode>();
				return true;
			}

			if (reader.Name == _xml_element_IsPredefined)
			{
				_isPredefined = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_Name)
			{
				_name = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_Parameters)
			{
				_parameters = reader.ReadCIMPropertySetElement();
				return true;
			}

			if (reader.Name == _xml_element_StorageFieldDescription)
			{
				_storageFieldDescription = reader.ReadCIMElement<CIMFieldDescription>();
				return true;
			}

			if (reader.Name == _xml_element_StorageMode)
			{
				_storageMode = reader.ReadBasicElement<SchematicAttributeStorage>();
				return true;
			}

			if (reader.Name == _xml_element_StorageName)
			{
				_storageName = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_StoragePropertyName)
			{
				_storagePropertyName = reader.ReadBasicElement<string>();
				return true;
			}

			// Returning false leaves an unknown element to the caller; this method does not
			// consume it.
			return false;
		}

		///<summary>Writes the contents of this object into the provided XmlWriter.</summary>
		///<param name="writer">The writer.</param>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// Base elements are written before this type's own elements.
			base.WriteXmlElements(writer);


			writer.WriteElement(_xml_element_AttributeCLSID, _attributeCLSID);
			writer.WriteElement(_xml_element_Description, _description);
			writer.WriteElement(_xml_element_EvaluationMode, _evaluationMode);
			writer.WriteElement(_xml_element_IsPredefined, _isPredefined);
			writer.WriteElement(_xml_element_Name, _name);
			// Property bags go through WritePropertySet rather than WriteElement, and are read
			// back with ReadCIMPropertySetElement.
			writer.WritePropertySet(_xml_element_Parameters, _parameters);
			writer.WriteElement(_xml_element_StorageFieldDescription, _storageFieldDescription);
			writer.WriteElement(_xml_element_StorageMode, _storageMode);
			writer.WriteElement(_xml_element_StorageName, _storageName);
			writer.WriteElement(_xml_element_StoragePropertyName, _storagePropertyName);
		}

		///<summary>Creates an instance of a SchematicAttribute object from a xml string. </summary>
		///<param name="xml">The XML representation as a string.</param>
		///<returns>An instance of SchematicAttribute or a derived type.</returns>
		public static new CIMSchematicAttribute FromXml(string xml)
		{
			// Declared with new to hide the base factory and return this concrete type.
			return XmlReaderExtensions.FromXml<CIMSchematicAttribute>(xml);
		} 		
      
		///<summary>Converts this instance into a xml string. </summary>
		///<returns>An xml representation of this object.</returns>
		public override string ToXml()
		{
			return XmlWriterExtensions.ToXml<CIMSchematicAttribute>(this);
		}

		#endregion //Xml Serialization

		#region Json Serialization

		///<summary>This method writes this CIM object into the provided JSON object.</summary>
		///<param name="jObject">The JObject instance to write to.</param>
		///<param name="settings">The optional JsonSerializationSettings instance to use.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);


			jObject.AddValueProperty(_json_property_attributeCLSID, _attributeCLSID, true);
			jObject.AddValueProperty(_json_property_description, _description, true);
			// Enums are written by member name, not number, so renaming a member of
			// SchematicAttributeEvaluationMode or SchematicAttributeStorage changes the output and
			// TrySetEnumMember must find that name when reading.
			jObject[_json_property_evaluationMode] = _evaluationMode.ToString(); 
			// The default passed here is false, the same value the field starts with.
			jObject.AddValueProperty(_json_property_isPredefined, _isPredefined, new bool?(false));
			jObject.AddValueProperty(_json_property_name, _name, true);
			jObject.AddDictionaryProperty(_json_property_parameters, _parameters, settings);
			jObject.AddCIMObjectProperty(_json_property_storageFieldDescription, _storageFieldDescription, settings); 
			jObject[_json_property_storageMode] = _storageMode.ToString(); 
			jObject.AddValueProperty(_json_property_storageName, _storageName, true);
			jObject.AddValueProperty(_json_property_storagePropertyName, _storagePropertyName, true);
		}

		///<summary>This methods reads the provided JSON object and populates members of this CIM object.</summary>
		///<param name="jObject">The JObject instance to read from.</param>
		///<param name="settings">The optional JsonDeserializationSettings instance to use.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// Base members are read before this type's own members.
			base.Deserialize(jObject, settings);


			// Each TrySet call changes its field only when the key is handled, so a missing key
			// keeps the current value rather than clearing it.
			jObject.TrySetSimpleMember(_json_property_attributeCLSID, ref _attributeCLSID);
			jObject.TrySetSimpleMember(_json_property_description, ref _description);
			jObject.TrySetEnumMember(_json_property_evaluationMode, ref _evaluationMode);
			jObject.TrySetSimpleMember(_json_property_isPredefined, ref _isPredefined);
			jObject.TrySetSimpleMember(_json_property_name, ref _name);
			jObject.TrySetDictionaryMember(_json_property_parameters, ref _parameters, settings);
			jObject.TrySetCIMObjectMember(_json_property_storageFieldDescription, ref _storageFieldDescription, settings);
			jObject.TrySetEnumMember(_json_property_storageMode, ref _storageMode);
			jObject.TrySetSimpleMember(_json_property_storageName, ref _storageName);
			jObject.TrySetSimpleMember(_json_property_storagePropertyName, ref _storagePropertyName);
		}

		///<summary>Creates an instance of a SchematicAttribute object from a json string.</summary>
		///<param name="json">The JSON representation as a string.</param>
		///<param name="settings">The optional JSON settings instance.</param>
		///<returns>An instance of SchematicAttribute or a derived type. May return null.</returns>
		public static new CIMSchematicAttribute FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Declared with new to hide the base factory; the summary states the result may be
			// null.
			return JsonUtils.FromJson<CIMSchematicAttribute>(json, settings);
		} 		
      
		///<summary>Converts this instance into a JSON string.</summary>
		///<param name="settings">The optional JSON settings instance.</param>
		///<returns>An JSON representation of this object.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		#endregion //Json Serialization
	}

	///<summary>Xml serializable class SchematicBuilder</summary>

	[System.Obsolete("CIMSchematicBuilder is deprecated at 2.0. " )]
	public class CIMSchematicBuilder : CIMObject
	{
		#region Private members

		private const string _xml_element_AutoCreateFeatureClasses = "AutoCreateFeatureClasses";
		private const string _xml_element_BuilderCLSID = "BuilderCLSID";
		private const string _xml_element_BuilderPropertySet = "BuilderPropertySet";
		private const string _xml_element_InitializeLinkVertices = "InitializeLinkVertices";
		private const string _xml_element_Name = "Name";

		private const string _json_property_autoCreateFeatureClasses = "autoCreateFeatureClasses";
		private const string _json_property_builderCLSID = "builderCLSID";
		private const string _json_property_builderPropertySet = "builderPropertySet";
		private const string _json_property_initializeLinkVertices = "initializeLinkVertices";
		private const string _json_property_name = "name";

		private bool _autoCreateFeatureClasses = default(bool);
		private string _builderCLSID = default(string);
		private Dictionary<string, object> _builderPropertySet = default(Dictionary<string, object>);
		private bool _initializeLinkVertices = default(bool);
		private string _name = default(string);

		#endregion //Private members

		#region Public properties

			public bool AutoCreateFeatureClasses
			{
				get { return _autoCreateFeatureClasses; } 
				set
				{
					_autoCreateFeatureClasses = value;
					RaisePropertyChanged(_xml_element_AutoCreateFeatureClasses);
				}
			}

			public string BuilderCLSID
			{
				get { return _builderCLSID; } 
				set
				{
					_builderCLSID = value;
					RaisePropertyChanged(_xml_element_BuilderCLSID);
				}
			}

			public IDictionary<string,Object> BuilderPropertySet
			{
				get { return _builderPropertySet; } 
				set
				{
					// Stores a shallow copy of the supplied bag; the getter returns the held
					// instance, so edits through it bypass the notification.
					_builderPropertySet = value == null ? null : new Dictionary<string, object>(value);
					RaisePropertyChanged(_xml_element_BuilderPropertySet);
				}
			}

			public bool InitializeLinkVertices
			{
				get { return _initializeLinkVertices; } 
				set
				{
					_initializeLinkVertices = value;
					RaisePropertyChanged(_xml_element_InitializeLinkVertices);
				}
			}

			public string Name
			{
				get { return _name; } 
				set
				{
					_name = value;
					RaisePropertyChanged(_xml_element_Name);
				}
			}
		
		#endregion //Public properties

		#region Xml Serialization

		///<summary>Reads this object from the provided XmlReader.</summary>
		///<param name="reader">The reader.</param>
		///<returns>true if the element was read, false otherwise.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Base elements are matched first; any remaining name is then checked against this
			// type's elements.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_AutoCreateFeatureClasses)
			{
				// Assigned straight to the field, so reading raises no notifications.
				_autoCreateFeatureClasses = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_BuilderCLSID)
			{
				_builderCLSID = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_BuilderPropertySet)
			{
				_builderPropertySet = reader.ReadCIMPropertySetElement();
				return true;
			}

			if (reader.Name == _xml_element_InitializeLinkVertices)
			{
				_initializeLinkVertices = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_Name)
			{
				_name = reader.ReadBasicElement<string>();
				return true;
			}

			// Unrecognized names are left for the caller.
			return false;
		}

		///<summary>Writes the contents of this object into the provided XmlWriter.</summary>
		///<param name="writer">The writer.</param>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);


			writer.WriteElement(_xml_element_AutoCreateFeatureClasses, _autoCreateFeatureClasses);
			writer.WriteElement(_xml_element_BuilderCLSID, _builderCLSID);
			writer.WritePropertySet(_xml_element_BuilderPropertySet, _builderPropertySet);
			writer.WriteElement(_xml_element_InitializeLinkVertices, _initializeLinkVertices);
			writer.WriteElement(_xml_element_Name, _name);
		}

		///<summary>Creates an instance of a SchematicBuilder object from a xml string. </summary>
		///<param name="xml">The XML representation as a string.</param>
		///<returns>An instance of SchematicBuilder or a derived type.</returns>
		public static new CIMSchematicBuilder FromXml(string xml)
		{
			// Hides the base factory so the result is typed as this class.
			return XmlReaderExtensions.FromXml<CIMSchematicBuilder>(xml);
		} 		
      
		///<summary>Converts this instance into a xml string. </summary>
		///<returns>An xml representation of this object.</returns>
		public override string ToXml()
		{
			return XmlWriterExtensions.ToXml<CIMSchematicBuilder>(this);
		}

		#endregion //Xml Serialization

		#region Json Serialization

		///<summary>This method writes this CIM object into the provided JSON object.</summary>
		///<param name="jObject">The JObject instance to write to.</param>
		///<param name="settings">The optional JsonSerializationSettings instance to use.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);


			// Both boolean members pass false, matching their field initializers.
			jObject.AddValueProperty(_json_property_autoCreateFeatureClasses, _autoCreateFeatureClasses, new bool?(false));
			jObject.AddValueProperty(_json_property_builderCLSID, _builderCLSID, true);
			jObject.AddDictionaryProperty(_json_property_builderPropertySet, _builderPropertySet, settings);
			jObject.AddValueProperty(_json_property_initializeLinkVertices, _initializeLinkVertices, new bool?(false));
			jObject.AddValueProperty(_json_property_name, _name, true);
		}

		///<summary>This methods reads the provided JSON object and populates members of this CIM object.</summary>
		///<param name="jObject">The JObject instance to read from.</param>
		///<param name="settings">The optional JsonDeserializationSettings instance to use.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);


			// A key not handled here leaves the current field value in place.
			jObject.TrySetSimpleMember(_json_property_autoCreateFeatureClasses, ref _autoCreateFeatureClasses);
			jObject.TrySetSimpleMember(_json_property_builderCLSID, ref _builderCLSID);
			jObject.TrySetDictionaryMember(_json_property_builderPropertySet, ref _builderPropertySet, settings);
			jObject.TrySetSimpleMember(_json_property_initializeLinkVertices, ref _initializeLinkVertices);
			jObject.TrySetSimpleMember(_json_property_name, ref _name);
		}

		///<summary>Creates an instance of a SchematicBuilder object from a json string.</summary>
		///<param name="json">The JSON representation as a string.</param>
		///<param name="settings">The optional JSON settings instance.</param>
		///<returns>An instance of SchematicBuilder or a derived type. May return null.</returns>
		public static new CIMSchematicBuilder FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMSchematicBuilder>(json, settings);
		} 		
      
		///<summary>Converts this instance into a JSON string.</summary>
		///<param name="settings">The optional JSON settings instance.</param>
		///<returns>An JSON representation of this object.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		#endregion //Json Serialization
	}

	///<summary>Xml serializable class SchematicAlgorithm</summary>

	[System.Obsolete("CIMSchematicAlgorithm is deprecated at 2.0. " )]
	public class CIMSchematicAlgorithm : CIMObject
	{
		#region Private members

		/// <summary>
		/// The element name, JSON key, field and property all use the same spelling; they must stay
		/// identical to the stored form, so correcting the spelling in any one of them stops saved
		/// values loading.
		/// </summary>
		private const string _xml_element_AlgorihmPropertySet = "AlgorihmPropertySet";
		private const string _xml_element_AlgorithmCLSID = "AlgorithmCLSID";
		private const string _xml_element_Available = "Available";
		private const string _xml_element_Label = "Label";
		private const string _xml_element_Overridable = "Overridable";
		private const string _xml_element_UseEndNode = "UseEndNode";
		private const string _xml_element_UseRootNode = "UseRootNode";

		private const string _json_property_algorihmPropertySet = "algorihmPropertySet";
		private const string _json_property_algorithmCLSID = "algorithmCLSID";
		private const string _json_property_available = "available";
		private const string _json_property_label = "label";
		private const string _json_property_overridable = "overridable";
		private const string _json_property_useEndNode = "useEndNode";
		private const string _json_property_useRootNode = "useRootNode";

		private Dictionary<string, object> _algorihmPropertySet = default(Dictionary<string, object>);
		private string _algorithmCLSID = default(string);
		/// <summary>
		/// Available and Overridable start as true, unlike the other booleans; a document without
		/// these elements keeps true.
		/// </summary>
		private bool _available = true;
		private string _label = default(string);
		private bool _overridable = true;
		private bool _useEndNode = default(bool);
		private bool _useRootNode = default(bool);

		#endregion //Private members

		#region Public properties

			public IDictionary<string,Object> AlgorihmPropertySet
			{
				get { return _algorihmPropertySet; } 
				set
				{
					// Shallow copy on assignment; null stays null.
					_algorihmPropertySet = value == null ? null : new Dictionary<string, object>(value);
					RaisePropertyChanged(_xml_element_AlgorihmPropertySet);
				}
			}

			public string AlgorithmCLSID
			{
				get { return _algorithmCLSID; } 
				set
				{
					_algorithmCLSID = value;
					RaisePropertyChanged(_xml_element_AlgorithmCLSID);
				}
			}

			public bool Available
			{
				get { return _available; } 
				set
				{
					_available = value;
					RaisePropertyChanged(_xml_element_Available);
				}
			}

			public string Label
			{
				get { return _label; } 
				set
				{
					_label = value;
					RaisePropertyChanged(_xml_element_Label);
				}
			}

			public bool Overridable
			{
				get { return _overridable; } 
				set
				{
					_overridable = value;
					RaisePropertyChanged(_xml_element_Overridable);
				}
			}

			public bool UseEndNode
			{
				get { return _useEndNode; } 
				set
				{
					_useEndNode = value;
					RaisePropertyChanged(_xml_element_UseEndNode);
				}
			}

			public bool UseRootNode
			{
				get { return _useRootNode; } 
				set
				{
					_useRootNode = value;
					RaisePropertyChanged(_xml_element_UseRootNode);
				}
			}
		
		#endregion //Public properties

		#region Xml Serialization

		///<summary>Reads this object from the provided XmlReader.</summary>
		///<param name="reader">The reader.</param>
		///<returns>true if the element was read, false otherwise.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Base elements take precedence over the names below.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_AlgorihmPropertySet)
			{
				_algorihmPropertySet = reader.ReadCIMPropertySetElement();
				return true;
			}

			if (reader.Name == _xml_element_AlgorithmCLSID)
			{
				_algorithmCLSID = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_Available)
			{
				// Reading assigns the field directly and raises no notification.
				_available = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_Label)
			{
				_label = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_Overridable)
			{
				_overridable = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_UseEndNode)
			{
				_useEndNode = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_UseRootNode)
			{
				_useRootNode = reader.ReadBasicElement<bool>();
				return true;
			}

			// Unrecognized elements are left for the caller.
			return false;
		}

		///<summary>Writes the contents of this object into the provided XmlWriter.</summary>
		///<param name="writer">The writer.</param>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);


			// The property bag is written through WritePropertySet, matching
			// ReadCIMPropertySetElement on load.
			writer.WritePropertySet(_xml_element_AlgorihmPropertySet, _algorihmPropertySet);
			writer.WriteElement(_xml_element_AlgorithmCLSID, _algorithmCLSID);
			writer.WriteElement(_xml_element_Available, _available);
			writer.WriteElement(_xml_element_Label, _label);
			writer.WriteElement(_xml_element_Overridable, _overridable);
			writer.WriteElement(_xml_element_UseEndNode, _useEndNode);
			writer.WriteElement(_xml_element_UseRootNode, _useRootNode);
		}

		///<summary>Creates an instance of a SchematicAlgorithm object from a xml string. </summary>
		///<param name="xml">The XML representation as a string.</param>
		///<returns>An instance of SchematicAlgorithm or a derived type.</returns>
		public static new CIMSchematicAlgorithm FromXml(string xml)
		{
			// Hides the base factory so the result is typed as this class.
			return XmlReaderExtensions.FromXml<CIMSchematicAlgorithm>(xml);
		} 		
      
		///<summary>Converts this instance into a xml string. </summary>
		///<returns>An xml representation of this object.</returns>
		public override string ToXml()
		{
			return XmlWriterExtensions.ToXml<CIMSchematicAlgorithm>(this);
		}

		#endregion //Xml Serialization

		#region Json Serialization

		///<summary>This method writes this CIM object into the provided JSON object.</summary>
		///<param name="jObject">The JObject instance to write to.</param>
		///<param name="settings">The optional JsonSerializationSettings instance to use.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);


			jObject.AddDictionaryProperty(_json_property_algorihmPropertySet, _algorihmPropertySet, settings);
			jObject.AddValueProperty(_json_property_algorithmCLSID, _algorithmCLSID, true);
			// Available and Overridable pass true, their field initializers, while UseEndNode and
			// UseRootNode pass false, also matching their initializers.
			jObject.AddValueProperty(_json_property_available, _available, new bool?(true));
			jObject.AddValueProperty(_json_property_label, _label, true);
			jObject.AddValueProperty(_json_property_overridable, _overridable, new bool?(true));
			jObject.AddValueProperty(_json_property_useEndNode, _useEndNode, new bool?(false));
			jObject.AddValueProperty(_json_property_useRootNode, _useRootNode, new bool?(false));
		}

		///<summary>This methods reads the provided JSON object and populates members of this CIM object.</summary>
		///<param name="jObject">The JObject instance to read from.</param>
		///<param name="settings">The optional JsonDeserializationSettings instance to use.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);


			// A missing key leaves the field as it stands, so an absent "available" keeps true on
			// a new instance.
			jObject.TrySetDictionaryMember(_json_property_algorihmPropertySet, ref _algorihmPropertySet, settings);
			jObject.TrySetSimpleMember(_json_property_algorithmCLSID, ref _algorithmCLSID);
			jObject.TrySetSimpleMember(_json_property_available, ref _available);
			jObject.TrySetSimpleMember(_json_property_label, ref _label);
			jObject.TrySetSimpleMember(_json_property_overridable, ref _overridable);
			jObject.TrySetSimpleMember(_json_property_useEndNode, ref _useEndNode);
			jObject.TrySetSimpleMember(_json_property_useRootNode, ref _useRootNode);
		}

		///<summary>Creates an instance of a SchematicAlgorithm object from a json string.</summary>
		///<param name="json">The JSON representation as a string.</param>
		///<param name="settings">The optional JSON settings instance.</param>
		///<returns>An instance of SchematicAlgorithm or a derived type. May return null.</returns>
		public static new CIMSchematicAlgorithm FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Declared with new; the summary states the result may be null.
			return JsonUtils.FromJson<CIMSchematicAlgorithm>(json, settings);
		} 		
      
		///<summary>Converts this instance into a JSON string.</summary>
		///<param name="settings">The optional JSON settings instance.</param>
		///<returns>An JSON representation of this object.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		#endregion //Json Serialization
	}
}// namespace
