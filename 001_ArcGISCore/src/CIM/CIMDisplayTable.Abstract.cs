/*
 * Defines the abstract CIM base for display tables, which holds 23 table settings such as the
 * definition expression, display field, relates, time definitions, range definitions, subtype
 * settings and form info. Each setting lives in a private field, and a public property exposes it
 * and raises a change notification on every set. The same fields are carried through three
 * formats: XML, JSON built on a Newtonsoft JObject, and a positional binary stream. Every read and
 * write method first lets the base class handle its own members, then handles this class's fields.
 * The binary reader and writer rely only on the order of the fields, so the two must always list
 * them in the same order.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM {
/// <summary>
/// CIM object that defines the structure of a display table
/// </summary>
public abstract class CIMDisplayTable : CIMObject
{
	#region constants

	/// <summary>
	/// XML element names for each setting. The property setters also pass these same strings to
	/// RaisePropertyChanged, so renaming one changes both the XML tag and the name that change
	/// listeners receive.
	/// </summary>
	private const string _xml_element_DefinitionExpression = "DefinitionExpression";
	private const string _xml_element_DefinitionExpressionName = "DefinitionExpressionName";
	private const string _xml_element_DefinitionFilterChoices = "DefinitionFilterChoices";
	private const string _xml_element_DisplayField = "DisplayField";
	private const string _xml_element_Editable = "Editable";
	private const string _xml_element_Relates = "Relates";
	private const string _xml_element_FieldDescriptions = "FieldDescriptions";
	private const string _xml_element_TimeFields = "TimeFields";
	private const string _xml_element_TimeDefinition = "TimeDefinition";
	private const string _xml_element_TimeDisplayDefinition = "TimeDisplayDefinition";
	private const string _xml_element_TimeDimensionFields = "TimeDimensionFields";
	private const string _xml_element_RangeDefinitions = "RangeDefinitions";
	private const string _xml_element_ActiveRangeName = "ActiveRangeName";
	private const string _xml_element_SelectRelatedData = "SelectRelatedData";
	private const string _xml_element_BindVariables = "BindVariables";
	private const string _xml_element_SubtypeValue = "SubtypeValue";
	private const string _xml_element_UseSubtypeValue = "UseSubtypeValue";
	private const string _xml_element_DisplayExpressionInfo = "DisplayExpressionInfo";
	private const string _xml_element_SelectionSetURI = "SelectionSetURI";
	private const string _xml_element_FloorAwareTableProperties = "FloorAwareTableProperties";
	private const string _xml_element_RouteIDFieldName = "RouteIDFieldName";
	private const string _xml_element_DatabaseRelates = "DatabaseRelates";
	private const string _xml_element_FormInfo = "FormInfo";

	/// <summary>
	/// JSON property names are camelCase and separate from the XML names above. They are used only
	/// by the JObject Serialize and Deserialize methods, so the two formats can be renamed
	/// independently.
	/// </summary>
	private const string _json_property_definitionExpression = "definitionExpression";
	private const string _json_property_definitionExpressionName = "definitionExpressionName";
	private const string _json_property_definitionFilterChoices = "definitionFilterChoices";
	private const string _json_property_displayField = "displayField";
	private const string _json_property_editable = "editable";
	private const string _json_property_relates = "relates";
	private const string _json_property_fieldDescriptions = "fieldDescriptions";
	private const string _json_property_timeFields = "timeFields";
	private const string _json_property_timeDefinition = "timeDefinition";
	private const string _json_property_timeDisplayDefinition = "timeDisplayDefinition";
	private const string _json_property_timeDimensionFields = "timeDimensionFields";
	private const string _json_property_rangeDefinitions = "rangeDefinitions";
	private const string _json_property_activeRangeName = "activeRangeName";
	private const string _json_property_selectRelatedData = "selectRelatedData";
	private const string _json_property_bindVariables = "bindVariables";
	private const string _json_property_subtypeValue = "subtypeValue";
	private const string _json_property_useSubtypeValue = "useSubtypeValue";
	private const string _json_property_displayExpressionInfo = "displayExpressionInfo";
	private const string _json_property_selectionSetURI = "selectionSetURI";
	private const string _json_property_floorAwareTableProperties = "floorAwareTableProperties";
	private const string _json_property_routeIDFieldName = "routeIDFieldName";
	private const string _json_property_databaseRelates = "databaseRelates";
	private const string _json_property_formInfo = "formInfo";

	#endregion

	#region properties

	/// <summary>
	/// An SQL where clause
	/// </summary>
	public string DefinitionExpression
	{
		// Every property in this region follows the same shape: the getter returns the backing
		// field directly, and the setter stores the value and then notifies.
		get { return this._definitionExpression; }
		set
		{
			this._definitionExpression = value;
			// The notification fires unconditionally, even when the new value equals the old one,
			// so listeners may see changes where nothing differs.
			this.RaisePropertyChanged(_xml_element_DefinitionExpression);
		}
	}

	/// <summary>
	/// Name of the definition expression
	/// </summary>
	public string DefinitionExpressionName
	{
		get { return this._definitionExpressionName; }
		set
		{
			this._definitionExpressionName = value;
			this.RaisePropertyChanged(_xml_element_DefinitionExpressionName);
		}
	}

	/// <summary>
	/// Alternate filters
	/// </summary>
	public CIMDefinitionFilter[] DefinitionFilterChoices
	{
		// The getter hands back the stored array itself, so changing an element of it goes around
		// the setter and raises no notification. Only assigning a whole new array notifies.
		get { return this._definitionFilterChoices; }
		set
		{
			this._definitionFilterChoices = value;
			this.RaisePropertyChanged(_xml_element_DefinitionFilterChoices);
		}
	}

	/// <summary>
	/// The field that is used as the display field for the table
	/// </summary>
	public string DisplayField
	{
		get { return this._displayField; }
		set
		{
			this._displayField = value;
			this.RaisePropertyChanged(_xml_element_DisplayField);
		}
	}

	/// <summary>
	/// Whether the table is editable
	/// </summary>
	public bool Editable
	{
		// Reads the backing field, which starts as true, so a freshly constructed table reports
		// itself as editable until this is set or a load overwrites it.
		get { return this._editable; }
		set
		{
			this._editable = value;
			this.RaisePropertyChanged(_xml_element_Editable);
		}
	}

	/// <summary>
	/// The relates defined for the table
	/// </summary>
	public CIMRelateInfoBase[] Relates
	{
		get { return this._relates; }
		set
		{
			this._relates = value;
			this.RaisePropertyChanged(_xml_element_Relates);
		}
	}

	/// <summary>
	/// Customized field descriptions used for display
	/// </summary>
	public CIMFieldDescription[] FieldDescriptions
	{
		get { return this._fieldDescriptions; }
		set
		{
			this._fieldDescriptions = value;
			this.RaisePropertyChanged(_xml_element_FieldDescriptions);
		}
	}

	/// <summary>
	/// The time fields of the table
	/// </summary>
	public CIMTimeTableDefinition TimeFields
	{
		get { return this._timeFields; }
		set
		{
			this._timeFields = value;
			this.RaisePropertyChanged(_xml_element_TimeFields);
		}
	}

	/// <summary>
	/// The time data definition of the table
	/// </summary>
	public CIMTimeDataDefinition TimeDefinition
	{
		get { return this._timeDefinition; }
		set
		{
			this._timeDefinition = value;
			this.RaisePropertyChanged(_xml_element_TimeDefinition);
		}
	}

	/// <summary>
	/// The time display definition for the table
	/// </summary>
	public CIMTimeDisplayDefinition TimeDisplayDefinition
	{
		get { return this._timeDisplayDefinition; }
		set
		{
			this._timeDisplayDefinition = value;
			this.RaisePropertyChanged(_xml_element_TimeDisplayDefinition);
		}
	}

	/// <summary>
	/// The time dimension fields of the table
	/// </summary>
	public CIMTimeDimensionDefinition TimeDimensionFields
	{
		get { return this._timeDimensionFields; }
		set
		{
			this._timeDimensionFields = value;
			this.RaisePropertyChanged(_xml_element_TimeDimensionFields);
		}
	}

	/// <summary>
	/// The range definitions for the table
	/// </summary>
	public CIMRangeDefinition[] RangeDefinitions
	{
		get { return this._rangeDefinitions; }
		set
		{
			this._rangeDefinitions = value;
			this.RaisePropertyChanged(_xml_element_RangeDefinitions);
		}
	}

	/// <summary>
	/// The name of the active range for the table
	/// </summary>
	public string ActiveRangeName
	{
		get { return this._activeRangeName; }
		set
		{
			this._activeRangeName = value;
			this.RaisePropertyChanged(_xml_element_ActiveRangeName);
		}
	}

	/// <summary>
	/// Gets or sets whether related data is selected
	/// </summary>
	public bool SelectRelatedData
	{
		get { return this._selectRelatedData; }
		set
		{
			this._selectRelatedData = value;
			this.RaisePropertyChanged(_xml_element_SelectRelatedData);
		}
	}

	/// <summary>
	/// The bind variables used in the definition expression
	/// </summary>
	public CIMBindVariable[] BindVariables
	{
		get { return this._bindVariables; }
		set
		{
			this._bindVariables = value;
			this.RaisePropertyChanged(_xml_element_BindVariables);
		}
	}

	/// <summary>
	/// The subtype value associated with the display table
	/// </summary>
	public int SubtypeValue
	{
		// Plain int that starts at 0. This class only stores it and does not check it against
		// UseSubtypeValue.
		get { return this._subtypeValue; }
		set
		{
			this._subtypeValue = value;
			this.RaisePropertyChanged(_xml_element_SubtypeValue);
		}
	}

	/// <summary>
	/// Indicates whether the subtype value is used
	/// </summary>
	public bool UseSubtypeValue
	{
		get { return this._useSubtypeValue; }
		set
		{
			this._useSubtypeValue = value;
			this.RaisePropertyChanged(_xml_element_UseSubtypeValue);
		}
	}

	/// <summary>
	/// The definition of the custom display expression
	/// </summary>
	public CIMExpressionInfo DisplayExpressionInfo
	{
		get { return this._displayExpressionInfo; }
		set
		{
			this._displayExpressionInfo = value;
			this.RaisePropertyChanged(_xml_element_DisplayExpressionInfo);
		}
	}

	/// <summary>
	/// The URI of the selection set on which the table is filtered
	/// </summary>
	public string SelectionSetURI
	{
		get { return this._selectionSetURI; }
		set
		{
			this._selectionSetURI = value;
			this.RaisePropertyChanged(_xml_element_SelectionSetURI);
		}
	}

	/// <summary>
	/// Gets or sets the floor-aware properties of the table
	/// </summary>
	public CIMFloorAwareTableProperties FloorAwareTableProperties
	{
		get { return this._floorAwareTableProperties; }
		set
		{
			this._floorAwareTableProperties = value;
			this.RaisePropertyChanged(_xml_element_FloorAwareTableProperties);
		}
	}

	/// <summary>
	/// Name of the route identifier field in the table
	/// </summary>
	public string RouteIDFieldName
	{
		get { return this._routeIDFieldName; }
		set
		{
			this._routeIDFieldName = value;
			this.RaisePropertyChanged(_xml_element_RouteIDFieldName);
		}
	}

	/// <summary>
	/// The database relates of the table
	/// </summary>
	public CIMDatabaseRelateInfo[] DatabaseRelates
	{
		get { return this._databaseRelates; }
		set
		{
			this._databaseRelates = value;
			this.RaisePropertyChanged(_xml_element_DatabaseRelates);
		}
	}

	/// <summary>
	/// The form information of the table
	/// </summary>
	public CIMFormInfo FormInfo
	{
		get { return this._formInfo; }
		set
		{
			this._formInfo = value;
			this.RaisePropertyChanged(_xml_element_FormInfo);
		}
	}

	#endregion

	#region read xml

	/// <summary>
	/// Handles one XML element whose name the reader is currently positioned on. It returns true
	/// when the element was consumed and false for any name it does not recognize, leaving that
	/// element to the caller.
	/// </summary>
	protected override bool ReadXmlElement(XmlReader reader)
	{
		// The base class gets the first chance at every element, so a base member with the same
		// name as one here would win and the branch below would never run.
		if (base.ReadXmlElement(reader)) return true;
		if (reader.Name == _xml_element_DefinitionExpression)
		{
			// Loaded values are written straight into the backing fields, not through the
			// properties, so loading from XML raises no property-change notifications.
			this._definitionExpression = reader.ReadBasicElement<string>();
			return true;
		}
		if (reader.Name == _xml_element_DefinitionExpressionName)
		{
			this._definitionExpressionName = reader.ReadBasicElement<string>();
			return true;
		}
		if (reader.Name == _xml_element_DefinitionFilterChoices)
		{
			// The helper depends on the shape of the field. Array fields use ReadCIMArrayElement,
			// single nested CIM objects use ReadCIMElement, and strings, bools and ints use
			// ReadBasicElement with the target type.
			this._definitionFilterChoices = reader.ReadCIMArrayElement<CIMDefinitionFilter>();
			return true;
		}
		if (reader.Name == _xml_element_DisplayField)
		{
			this._displayField = reader.ReadBasicElement<string>();
			return true;
		}
		if (reader.Name == _xml_element_Editable)
		{
			this._editable = reader.ReadBasicElement<bool>();
			return true;
		}
		if (reader.Name == _xml_element_Relates)
		{
			this._relates = reader.ReadCIMArrayElement<CIMRelateInfoBase>();
			return true;
		}
		if (reader.Name == _xml_element_FieldDescriptions)
		{
			this._fieldDescriptions = reader.ReadCIMArrayElement<CIMFieldDescription>();
			return true;
		}
		if (reader.Name == _xml_element_TimeFields)
		{
			// Single nested objects such as the time definitions are read as typed CIM elements.
			// Each read replaces any earlier value if the element appears twice.
			this._timeFields = reader.ReadCIMElement<CIMTimeTableDefinition>();
			return true;
		}
		if (reader.Name == _xml_element_TimeDefinition)
		{
			this._timeDefinition = reader.ReadCIMElement<CIMTimeDataDefinition>();
			return true;
		}
		if (reader.Name == _xml_element_TimeDisplayDefinition)
		{
			this._timeDisplayDefinition = reader.ReadCIMElement<CIMTimeDisplayDefinition>();
			return true;
		}
		if (reader.Name == _xml_element_TimeDimensionFields)
		{
			this._timeDimensionFields = reader.ReadCIMElement<CIMTimeDimensionDefinition>();
			return true;
		}
		if (reader.Name == _xml_element_RangeDefinitions)
		{
			this._rangeDefinitions = reader.ReadCIMArrayElement<CIMRangeDefinition>();
			return true;
		}
		if (reader.Name == _xml_element_ActiveRangeName)
		{
			this._activeRangeName = reader.ReadBasicElement<string>();
			return true;
		}
		if (reader.Name == _xml_element_SelectRelatedData)
		{
			this._selectRelatedData = reader.ReadBasicElement<bool>();
			return true;
		}
		if (reader.Name == _xml_element_BindVariables)
		{
			this._bindVariables = reader.ReadCIMArrayElement<CIMBindVariable>();
			return true;
		}
		if (reader.Name == _xml_element_SubtypeValue)
		{
			// The element text is parsed as an int. Values that do not fit the type are handled,
			// or rejected, inside ReadBasicElement and not here.
			this._subtypeValue = reader.ReadBasicElement<int>();
			return true;
		}
		if (reader.Name == _xml_element_UseSubtypeValue)
		{
			this._useSubtypeValue = reader.ReadBasicElement<bool>();
			return true;
		}
		if (reader.Name == _xml_element_DisplayExpressionInfo)
		{
			this._displayExpressionInfo = reader.ReadCIMElement<CIMExpressionInfo>();
			return true;
		}
		if (reader.Name == _xml_element_SelectionSetURI)
		{
			this._selectionSetURI = reader.ReadBasicElement<string>();
			return true;
		}
		if (reader.Name == _xml_element_FloorAwareTableProperties)
		{
			this._floorAwareTableProperties = reader.ReadCIMElement<CIMFloorAwareTableProperties>();
			return true;
		}
		if (reader.Name == _xml_element_RouteIDFieldName)
		{
			this._routeIDFieldName = reader.ReadBasicElement<string>();
			return true;
		}
		if (reader.Name == _xml_element_DatabaseRelates)
		{
			this._databaseRelates = reader.ReadCIMArrayElement<CIMDatabaseRelateInfo>();
			return true;
		}
		if (reader.Name == _xml_element_FormInfo)
		{
			this._formInfo = reader.ReadCIMElement<CIMFormInfo>();
			return true;
		}

		// None of this class's 23 element names matched.
		return false;
	}

	#endregion

	#region write xml

	/// <summary>
	/// Writes the base members first and then one element per field, in a fixed order. The XML
	/// reader above matches elements by name, so this order sets the layout of the output but is
	/// not needed to read it back.
	/// </summary>
	protected override void WriteXmlElements(XmlWriter writer)
	{
		base.WriteXmlElements(writer);

		writer.WriteElement(_xml_element_DefinitionExpression, this._definitionExpression);
		writer.WriteElement(_xml_element_DefinitionExpressionName, this._definitionExpressionName);
		writer.WriteArrayElement(_xml_element_DefinitionFilterChoices, this._definitionFilterChoices);
		writer.WriteElement(_xml_element_DisplayField, this._displayField);
		// Value-type fields such as the bools and SubtypeValue are passed directly and have no
		// null state. Whether a default value gets written depends on WriteElement.
		writer.WriteElement(_xml_element_Editable, this._editable);
		// Array fields go through WriteArrayElement, and single nested objects go through
		// WriteElement with the CIM object.
		writer.WriteArrayElement(_xml_element_Relates, this._relates);
		writer.WriteArrayElement(_xml_element_FieldDescriptions, this._fieldDescriptions);
		writer.WriteElement(_xml_element_TimeFields, this._timeFields);
		writer.WriteElement(_xml_element_TimeDefinition, this._timeDefinition);
		writer.WriteElement(_xml_element_TimeDisplayDefinition, this._timeDisplayDefinition);
		writer.WriteElement(_xml_element_TimeDimensionFields, this._timeDimensionFields);
		writer.WriteArrayElement(_xml_element_RangeDefinitions, this._rangeDefinitions);
		writer.WriteElement(_xml_element_ActiveRangeName, this._activeRangeName);
		writer.WriteElement(_xml_element_SelectRelatedData, this._selectRelatedData);
		writer.WriteArrayElement(_xml_element_BindVariables, this._bindVariables);
		writer.WriteElement(_xml_element_SubtypeValue, this._subtypeValue);
		writer.WriteElement(_xml_element_UseSubtypeValue, this._useSubtypeValue);
		writer.WriteElement(_xml_element_DisplayExpressionInfo, this._displayExpressionInfo);
		writer.WriteElement(_xml_element_SelectionSetURI, this._selectionSetURI);
		writer.WriteElement(_xml_element_FloorAwareTableProperties, this._floorAwareTableProperties);
		writer.WriteElement(_xml_element_RouteIDFieldName, this._routeIDFieldName);
		writer.WriteArrayElement(_xml_element_DatabaseRelates, this._databaseRelates);
		writer.WriteElement(_xml_element_FormInfo, this._formInfo);
	}

	#endregion

	#region Json Serialization

	/// <summary>
	/// Adds this class's members to the JObject after the base class has added its own. Strings,
	/// bools and ints use AddValueProperty, nested objects use AddCIMObjectProperty, and arrays use
	/// AddCIMObjectArrayProperty, and both of the latter receive the settings.
	/// </summary>
	internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
	{
		base.Serialize(jObject, settings);
		jObject.AddValueProperty(_json_property_definitionExpression, this._definitionExpression, true);
		jObject.AddValueProperty(_json_property_definitionExpressionName, this._definitionExpressionName, true);
		jObject.AddCIMObjectArrayProperty(_json_property_definitionFilterChoices, this._definitionFilterChoices, settings);
		jObject.AddValueProperty(_json_property_displayField, this._displayField, true);
		// For the value types, the third argument equals the field's initial value: true for
		// editable, false for selectRelatedData and useSubtypeValue, and 0 for subtypeValue. The
		// string properties pass true there and no settings.
		jObject.AddValueProperty(_json_property_editable, this._editable, true, settings);
		jObject.AddCIMObjectArrayProperty(_json_property_relates, this._relates, settings);
		jObject.AddCIMObjectArrayProperty(_json_property_fieldDescriptions, this._fieldDescriptions, settings);
		jObject.AddCIMObjectProperty(_json_property_timeFields, this._timeFields, settings);
		jObject.AddCIMObjectProperty(_json_property_timeDefinition, this._timeDefinition, settings);
		jObject.AddCIMObjectProperty(_json_property_timeDisplayDefinition, this._timeDisplayDefinition, settings);
		jObject.AddCIMObjectProperty(_json_property_timeDimensionFields, this._timeDimensionFields, settings);
		jObject.AddCIMObjectArrayProperty(_json_property_rangeDefinitions, this._rangeDefinitions, settings);
		jObject.AddValueProperty(_json_property_activeRangeName, this._activeRangeName, true);
		jObject.AddValueProperty(_json_property_selectRelatedData, this._selectRelatedData, false, settings);
		jObject.AddCIMObjectArrayProperty(_json_property_bindVariables, this._bindVariables, settings);
		// A subtypeValue of 0 is the same as the field's starting value. What AddValueProperty
		// does with that match is decided inside the helper.
		jObject.AddValueProperty(_json_property_subtypeValue, this._subtypeValue, 0, settings);
		jObject.AddValueProperty(_json_property_useSubtypeValue, this._useSubtypeValue, false, settings);
		jObject.AddCIMObjectProperty(_json_property_displayExpressionInfo, this._displayExpressionInfo, settings);
		jObject.AddValueProperty(_json_property_selectionSetURI, this._selectionSetURI, true);
		jObject.AddCIMObjectProperty(_json_property_floorAwareTableProperties, this._floorAwareTableProperties, settings);
		jObject.AddValueProperty(_json_property_routeIDFieldName, this._routeIDFieldName, true);
		jObject.AddCIMObjectArrayProperty(_json_property_databaseRelates, this._databaseRelates, settings);
		jObject.AddCIMObjectProperty(_json_property_formInfo, this._formInfo, settings);
	}

	/// <summary>
	/// Reads this class's members from the JObject after the base class has read its own. Each
	/// field is passed by ref, so the helpers write straight into the backing fields, which
	/// bypasses the property setters and their notifications.
	/// </summary>
	internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
	{
		base.Deserialize(jObject, settings);
		jObject.TrySetSimpleMember(_json_property_definitionExpression, ref this._definitionExpression);
		jObject.TrySetSimpleMember(_json_property_definitionExpressionName, ref this._definitionExpressionName);
		// Arrays and nested objects get the settings so the helpers can build the CIM objects.
		// Simple members are read without settings.
		jObject.TrySetCIMObjectArrayMember(_json_property_definitionFilterChoices, ref this._definitionFilterChoices, settings);
		jObject.TrySetSimpleMember(_json_property_displayField, ref this._displayField);
		jObject.TrySetSimpleMember(_json_property_editable, ref this._editable);
		jObject.TrySetCIMObjectArrayMember(_json_property_relates, ref this._relates, settings);
		jObject.TrySetCIMObjectArrayMember(_json_property_fieldDescriptions, ref this._fieldDescriptions, settings);
		jObject.TrySetCIMObjectMember(_json_property_timeFields, ref this._timeFields, settings);
		jObject.TrySetCIMObjectMember(_json_property_timeDefinition, ref this._timeDefinition, settings);
		jObject.TrySetCIMObjectMember(_json_property_timeDisplayDefinition, ref this._timeDisplayDefinition, settings);
		jObject.TrySetCIMObjectMember(_json_property_timeDimensionFields, ref this._timeDimensionFields, settings);
		jObject.TrySetCIMObjectArrayMember(_json_property_rangeDefinitions, ref this._rangeDefinitions, settings);
		jObject.TrySetSimpleMember(_json_property_activeRangeName, ref this._activeRangeName);
		jObject.TrySetSimpleMember(_json_property_selectRelatedData, ref this._selectRelatedData);
		jObject.TrySetCIMObjectArrayMember(_json_property_bindVariables, ref this._bindVariables, settings);
		// subtypeValue is read as a simple member into the int field. Any conversion from the JSON
		// token happens inside TrySetSimpleMember.
		jObject.TrySetSimpleMember(_json_property_subtypeValue, ref this._subtypeValue);
		jObject.TrySetSimpleMember(_json_property_useSubtypeValue, ref this._useSubtypeValue);
		jObject.TrySetCIMObjectMember(_json_property_displayExpressionInfo, ref this._displayExpressionInfo, settings);
		jObject.TrySetSimpleMember(_json_property_selectionSetURI, ref this._selectionSetURI);
		jObject.TrySetCIMObjectMember(_json_property_floorAwareTableProperties, ref this._floorAwareTableProperties, settings);
		jObject.TrySetSimpleMember(_json_property_routeIDFieldName, ref this._routeIDFieldName);
		jObject.TrySetCIMObjectArrayMember(_json_property_databaseRelates, ref this._databaseRelates, settings);
		jObject.TrySetCIMObjectMember(_json_property_formInfo, ref this._formInfo, settings);
	}

	#endregion

	#region Binary Serialization

	/// <summary>
	/// Binary fields carry no names. Each value is read in the order Serialize writes it, right
	/// after the base class's data. Adding, removing or reordering a field means changing this
	/// method and Serialize at the same position, or every later field will be read from the wrong
	/// bytes.
	/// </summary>
	internal override void Deserialize(System.IO.BinaryReader reader)
	{
		base.Deserialize(reader);
		// Strings use the CharacterCount size type, and the writer uses the same type for the same
		// field, so the length prefix can be read back.
		this._definitionExpression = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
		this._definitionExpressionName = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
		ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray(ref this._definitionFilterChoices, reader);
		this._displayField = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
		this._editable = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
		ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray(ref this._relates, reader);
		ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray(ref this._fieldDescriptions, reader);
		// The "as" cast turns an object of any other type into null instead of throwing. A stream
		// holding the wrong object type in this slot therefore leaves the field null.
		this._timeFields = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMTimeTableDefinition;
		this._timeDefinition = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMTimeDataDefinition;
		this._timeDisplayDefinition = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMTimeDisplayDefinition;
		this._timeDimensionFields = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMTimeDimensionDefinition;
		ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray(ref this._rangeDefinitions, reader);
		this._activeRangeName = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
		this._selectRelatedData = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
		ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray(ref this._bindVariables, reader);
		// Read with BinaryReader.ReadInt32, which reads exactly four little-endian bytes, matching
		// writer.Write(int) in Serialize.
		this._subtypeValue = reader.ReadInt32();
		this._useSubtypeValue = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
		this._displayExpressionInfo = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMExpressionInfo;
		this._selectionSetURI = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
		this._floorAwareTableProperties = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMFloorAwareTableProperties;
		this._routeIDFieldName = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
		ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray(ref this._databaseRelates, reader);
		this._formInfo = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMFormInfo;
	}

	/// <summary>
	/// The base class is called with false for writeCLSID, and then each field follows in exactly
	/// the order that the binary Deserialize reads it.
	/// </summary>
	internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
	{
		base.Serialize(writer, false);
		ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(this._definitionExpression, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
		ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(this._definitionExpressionName, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
		ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray(this._definitionFilterChoices, writer);
		ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(this._displayField, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
		// Bools go through WriteVariantBool, and the reader uses ReadVariantBool for the same
		// three fields: editable, selectRelatedData and useSubtypeValue.
		ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(this._editable, writer);
		ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray(this._relates, writer);
		ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray(this._fieldDescriptions, writer);
		// Nested objects are written by WriteCIMObject and read back by ReadCIMObject followed by
		// a typed cast.
		ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(this._timeFields, writer);
		ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(this._timeDefinition, writer);
		ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(this._timeDisplayDefinition, writer);
		ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(this._timeDimensionFields, writer);
		ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray(this._rangeDefinitions, writer);
		ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(this._activeRangeName, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
		ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(this._selectRelatedData, writer);
		ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray(this._bindVariables, writer);
		// Uses the BinaryWriter overload for int, which writes four little-endian bytes and pairs
		// with ReadInt32 in the reader.
		writer.Write(this._subtypeValue);
		ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(this._useSubtypeValue, writer);
		ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(this._displayExpressionInfo, writer);
		ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(this._selectionSetURI, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
		ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(this._floorAwareTableProperties, writer);
		ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(this._routeIDFieldName, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
		ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray(this._databaseRelates, writer);
		ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(this._formInfo, writer);
	}

	#endregion

	#region fields
	/// <summary>
	/// Backing fields for the properties above. The serializers read and write these directly,
	/// never through the properties.
	/// </summary>
	private string _definitionExpression;
	private string _definitionExpressionName;
	private CIMDefinitionFilter[] _definitionFilterChoices;
	private string _displayField;
	/// <summary>
	/// The only field with an explicit initializer. The other bools start false, SubtypeValue
	/// starts at 0, and the strings, arrays and objects start null.
	/// </summary>
	private bool _editable = true;
	private CIMRelateInfoBase[] _relates;
	private CIMFieldDescription[] _fieldDescriptions;
	private CIMTimeTableDefinition _timeFields;
	private CIMTimeDataDefinition _timeDefinition;
	private CIMTimeDisplayDefinition _timeDisplayDefinition;
	private CIMTimeDimensionDefinition _timeDimensionFields;
	private CIMRangeDefinition[] _rangeDefinitions;
	private string _activeRangeName;
	private bool _selectRelatedData;
	private CIMBindVariable[] _bindVariables;
	private int _subtypeValue;
	private bool _useSubtypeValue;
	private CIMExpressionInfo _displayExpressionInfo;
	private string _selectionSetURI;
	private CIMFloorAwareTableProperties _floorAwareTableProperties;
	private string _routeIDFieldName;
	private CIMDatabaseRelateInfo[] _databaseRelates;
	private CIMFormInfo _formInfo;
	#endregion
}
}
