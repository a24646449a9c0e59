/*
 * Stores the settings of a route-event data connection and moves them to and from XML, JSON and a
 * binary stream. The settings are two nested data connections (route features and event table),
 * several field names, a where clause, two measure units and a set of flags. In each format, the
 * read and write methods first hand off to the CIMDataConnection base and then handle this class's
 * nineteen fields. The public properties raise change notifications, but every deserializer
 * assigns the backing fields directly, so loading an object raises no notifications. FromJson,
 * ToJson and Clone add nothing of their own and pass straight to the shared JSON helpers.
 */
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Shared.Internal.CIM.JsonUtils;
using Unit = ArcGIS.Core.Geometry.Unit;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Holds no logic beyond plain storage; each serialization override must stay in step with the
	/// field list so that a value written in one format is read back into the same field.
	/// </summary>
	public class CIMRouteEventDataConnection : CIMDataConnection
	{
		#region Constants

		#region XmlElementConstants
		/// <summary>
		/// These names do two jobs: they are the XML element names matched in ReadXmlElement and
		/// written in WriteXmlElements, and they are the change-notification names passed by the
		/// property setters. Each value is spelled exactly like its property, so renaming one
		/// changes both the XML format and what listeners receive.
		/// </summary>
		private const string _xml_element_RouteFeatureClass = "RouteFeatureClass";
		private const string _xml_element_RouteIDFieldName = "RouteIDFieldName";
		private const string _xml_element_RouteWhereClause = "RouteWhereClause";
		private const string _xml_element_RouteMeasureUnit = "RouteMeasureUnit";
		private const string _xml_element_EventMeasureUnit = "EventMeasureUnit";
		private const string _xml_element_EventRouteIDFieldName = "EventRouteIDFieldName";
		private const string _xml_element_IsLineEvent = "IsLineEvent";
		private const string _xml_element_LateralOffsetFieldName = "LateralOffsetFieldName";
		private const string _xml_element_MDirectionOffsetting = "MDirectionOffsetting";
		private const string _xml_element_ErrorFieldName = "ErrorFieldName";
		private const string _xml_element_AddErrorField = "AddErrorField";
		private const string _xml_element_FromMeasureFieldName = "FromMeasureFieldName";
		private const string _xml_element_ToMeasureFieldName = "ToMeasureFieldName";
		private const string _xml_element_AddAngleField = "AddAngleField";
		private const string _xml_element_AngleFieldName = "AngleFieldName";
		private const string _xml_element_AsPointFeature = "AsPointFeature";
		private const string _xml_element_ComplementAngle = "ComplementAngle";
		private const string _xml_element_NormalAngle = "NormalAngle";
		private const string _xml_element_EventTable = "EventTable";
		#endregion

		#region JsonPropertyNameConstants
		// The values of these constants must match the serialization attribute names in the CIM class.
		private const string _json_property_routeFeatureClass = "routeFeatureClass";
		/// <summary>
		/// These camelCase keys are used only by the JSON Serialize and Deserialize overrides.
		/// Because each key is used on both sides, a renamed key still round-trips within this
		/// class, but JSON written earlier under the old key is no longer picked up.
		/// </summary>
		private const string _json_property_routeIDFieldName = "routeIDFieldName";
		private const string _json_property_routeWhereClause = "routeWhereClause";
		private const string _json_property_routeMeasureUnit = "routeMeasureUnit";
		private const string _json_property_eventMeasureUnit = "eventMeasureUnit";
		private const string _json_property_eventRouteIDFieldName = "eventRouteIDFieldName";
		private const string _json_property_isLineEvent = "isLineEvent";
		private const string _json_property_lateralOffsetFieldName = "lateralOffsetFieldName";
		private const string _json_property_mDirectionOffsetting = "mDirectionOffsetting";
		private const string _json_property_errorFieldName = "errorFieldName";
		private const string _json_property_addErrorField = "addErrorField";
		private const string _json_property_fromMeasureFieldName = "fromMeasureFieldName";
		private const string _json_property_toMeasureFieldName = "toMeasureFieldName";
		private const string _json_property_addAngleField = "addAngleField";
		private const string _json_property_angleFieldName = "angleFieldName";
		private const string _json_property_asPointFeature = "asPointFeature";
		private const string _json_property_complementAngle = "complementAngle";
		private const string _json_property_normalAngle = "normalAngle";
		private const string _json_property_eventTable = "eventTable";
		#endregion
		#endregion

		#region Fields
		/// <summary>
		/// This is a nested data connection, serialized recursively in every format through the
		/// CIM-object helpers rather than as a simple value; EventTable at the end of the list is
		/// handled the same way.
		/// </summary>
		private CIMDataConnection _routeFeatureClass;
		private string _routeIDFieldName;
		private string _routeWhereClause;
		/// <summary>
		/// Both unit fields use the geometry Unit type. They go through their own helpers in each
		/// format: geometry elements in XML, external objects in JSON and ReadUnit/WriteUnit in
		/// binary.
		/// </summary>
		private Unit _routeMeasureUnit;
		private Unit _eventMeasureUnit;
		private string _eventRouteIDFieldName;
		private bool _isLineEvent;
		private string _lateralOffsetFieldName;
		private bool _mDirectionOffsetting;
		private string _errorFieldName;
		private bool _addErrorField;
		private string _fromMeasureFieldName;
		private string _toMeasureFieldName;
		private bool _addAngleField;
		private string _angleFieldName;
		private bool _asPointFeature;
		private bool _complementAngle;
		private bool _normalAngle;
		private CIMDataConnection _eventTable;
		#endregion

		#region Properties
		/// <summary>
		/// Each setter stores the value and then raises a change notification without comparing it
		/// to the old value, so assigning an unchanged value still notifies listeners.
		/// </summary>
		public CIMDataConnection RouteFeatureClass
		{
			get { return _routeFeatureClass; }
			set { _routeFeatureClass = value; RaisePropertyChanged(_xml_element_RouteFeatureClass); }
		}
		public string RouteIDFieldName
		{
			get { return _routeIDFieldName; }
			set { _routeIDFieldName = value; RaisePropertyChanged(_xml_element_RouteIDFieldName); }
		}
		public string RouteWhereClause
		{
			get { return _routeWhereClause; }
			set { _routeWhereClause = value; RaisePropertyChanged(_xml_element_RouteWhereClause); }
		}
		public Unit RouteMeasureUnit
		{
			get { return _routeMeasureUnit; }
			set { _routeMeasureUnit = value; RaisePropertyChanged(_xml_element_RouteMeasureUnit); }
		}
		public Unit EventMeasureUnit
		{
			get { return _eventMeasureUnit; }
			set { _eventMeasureUnit = value; RaisePropertyChanged(_xml_element_EventMeasureUnit); }
		}
		public string EventRouteIDFieldName
		{
			get { return _eventRouteIDFieldName; }
			set { _eventRouteIDFieldName = value; RaisePropertyChanged(_xml_element_EventRouteIDFieldName); }
		}
		public bool IsLineEvent
		{
			get { return _isLineEvent; }
			set { _isLineEvent = value; RaisePropertyChanged(_xml_element_IsLineEvent); }
		}
		public string LateralOffsetFieldName
		{
			get { return _lateralOffsetFieldName; }
			set { _lateralOffsetFieldName = value; RaisePropertyChanged(_xml_element_LateralOffsetFieldName); }
		}
		public bool MDirectionOffsetting
		{
			get { return _mDirectionOffsetting; }
			set { _mDirectionOffsetting = value; RaisePropertyChanged(_xml_element_MDirectionOffsetting); }
		}
		public string ErrorFieldName
		{
			get { return _errorFieldName; }
			set { _errorFieldName = value; RaisePropertyChanged(_xml_element_ErrorFieldName); }
		}
		public bool AddErrorField
		{
			get { return _addErrorField; }
			set { _addErrorField = value; RaisePropertyChanged(_xml_element_AddErrorField); }
		}
		public string FromMeasureFieldName
		{
			get { return _fromMeasureFieldName; }
			set { _fromMeasureFieldName = value; RaisePropertyChanged(_xml_element_FromMeasureFieldName); }
		}
		public string ToMeasureFieldName
		{
			get { return _toMeasureFieldName; }
			set { _toMeasureFieldName = value; RaisePropertyChanged(_xml_element_ToMeasureFieldName); }
		}
		public bool AddAngleField
		{
			get { return _addAngleField; }
			set { _addAngleField = value; RaisePropertyChanged(_xml_element_AddAngleField); }
		}
		public string AngleFieldName
		{
			get { return _angleFieldName; }
			set { _angleFieldName = value; RaisePropertyChanged(_xml_element_AngleFieldName); }
		}
		public bool AsPointFeature
		{
			get { return _asPointFeature; }
			set { _asPointFeature = value; RaisePropertyChanged(_xml_element_AsPointFeature); }
		}
		public bool ComplementAngle
		{
			get { return _complementAngle; }
			set { _complementAngle = value; RaisePropertyChanged(_xml_element_ComplementAngle); }
		}
		public bool NormalAngle
		{
			get { return _normalAngle; }
			set { _normalAngle = value; RaisePropertyChanged(_xml_element_NormalAngle); }
		}
		public CIMDataConnection EventTable
		{
			get { return _eventTable; }
			set { _eventTable = value; RaisePropertyChanged(_xml_element_EventTable); }
		}
		#endregion

		#region Xml Serialization
		/// <summary>
		/// Returns true when the current element's name belongs to the base class or to one of this
		/// class's fields, after consuming it into that field. It returns false so that the caller
		/// can deal with any name it does not recognize.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base is asked first, so a base element name wins over a matching name here, and
			// none of the checks below run once the base has consumed the element.
			if (base.ReadXmlElement(reader))
				return true;
			// The checks are matched by name and not by position, so this reader accepts these
			// elements in any order and leaves a field at its current value when its element is
			// absent.
			if (reader.Name == _xml_element_RouteFeatureClass)
			{
				_routeFeatureClass = reader.ReadCIMElement<CIMDataConnection>();
				return true;
			}
			if (reader.Name == _xml_element_RouteIDFieldName)
			{
				_routeIDFieldName = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_RouteWhereClause)
			{
				_routeWhereClause = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_RouteMeasureUnit)
			{
				// Units need the geometry-element reader because Unit is not a CIM object or a
				// basic value; the matching writer call is WriteGeometryElement.
				_routeMeasureUnit = reader.ReadGeometryElement<Unit>();
				return true;
			}
			if (reader.Name == _xml_element_EventMeasureUnit)
			{
				_eventMeasureUnit = reader.ReadGeometryElement<Unit>();
				return true;
			}
			if (reader.Name == _xml_element_EventRouteIDFieldName)
			{
				_eventRouteIDFieldName = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_IsLineEvent)
			{
				_isLineEvent = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_LateralOffsetFieldName)
			{
				_lateralOffsetFieldName = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_MDirectionOffsetting)
			{
				_mDirectionOffsetting = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_ErrorFieldName)
			{
				_errorFieldName = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_AddErrorField)
			{
				_addErrorField = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_FromMeasureFieldName)
			{
				_fromMeasureFieldName = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_ToMeasureFieldName)
			{
				_toMeasureFieldName = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_AddAngleField)
			{
				_addAngleField = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_AngleFieldName)
			{
				_angleFieldName = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_AsPointFeature)
			{
				_asPointFeature = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_ComplementAngle)
			{
				_complementAngle = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_NormalAngle)
			{
				_normalAngle = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_EventTable)
			{
				_eventTable = reader.ReadCIMElement<CIMDataConnection>();
				return true;
			}
			// An unknown name is not an error here; it is reported back so that the caller can
			// decide what to do with it.
			return false;
		}
		/// <summary>
		/// Writes the base class's elements first and then this class's elements in field order.
		/// Every field is written through the same helper style, so a new field must be added both
		/// here and in ReadXmlElement to survive a round trip.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_RouteFeatureClass, _routeFeatureClass, false);
			writer.WriteElement(_xml_element_RouteIDFieldName, _routeIDFieldName, false);
			writer.WriteElement(_xml_element_RouteWhereClause, _routeWhereClause, false);
			// The two unit fields use the geometry writer, matching ReadGeometryElement in the
			// reader; swapping in WriteElement would produce XML that the reader above does not
			// parse as a Unit.
			writer.WriteGeometryElement(_xml_element_RouteMeasureUnit, _routeMeasureUnit, false);
			writer.WriteGeometryElement(_xml_element_EventMeasureUnit, _eventMeasureUnit, false);
			writer.WriteElement(_xml_element_EventRouteIDFieldName, _eventRouteIDFieldName, false);
			writer.WriteElement(_xml_element_IsLineEvent, _isLineEvent, false);
			writer.WriteElement(_xml_element_LateralOffsetFieldName, _lateralOffsetFieldName, false);
			writer.WriteElement(_xml_element_MDirectionOffsetting, _mDirectionOffsetting, false);
			writer.WriteElement(_xml_element_ErrorFieldName, _errorFieldName, false);
			writer.WriteElement(_xml_element_AddErrorField, _addErrorField, false);
			writer.WriteElement(_xml_element_FromMeasureFieldName, _fromMeasureFieldName, false);
			writer.WriteElement(_xml_element_ToMeasureFieldName, _toMeasureFieldName, false);
			writer.WriteElement(_xml_element_AddAngleField, _addAngleField, false);
			writer.WriteElement(_xml_element_AngleFieldName, _angleFieldName, false);
			writer.WriteElement(_xml_element_AsPointFeature, _asPointFeature, false);
			writer.WriteElement(_xml_element_ComplementAngle, _complementAngle, false);
			writer.WriteElement(_xml_element_NormalAngle, _normalAngle, false);
			writer.WriteElement(_xml_element_EventTable, _eventTable, false);
		}
		#endregion

		#region Json Serialization
		/// <summary>
		/// Adds the base properties first, then one property per field under the camelCase keys.
		/// Nested connections and units are passed the settings, strings take a boolean flag, and
		/// booleans take a flag plus the settings, each through the helper that matches its kind.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// Nested connections go through AddCIMObjectProperty with the settings, so their own
			// Serialize overrides run inside this object.
			jObject.AddCIMObjectProperty(_json_property_routeFeatureClass, _routeFeatureClass, settings);
			jObject.AddValueProperty(_json_property_routeIDFieldName, _routeIDFieldName, true);
			jObject.AddValueProperty(_json_property_routeWhereClause, _routeWhereClause, true);
			// Units are added as external objects, the counterpart of TrySetExternalObjectMember
			// in Deserialize.
			jObject.AddExternalObjectProperty(_json_property_routeMeasureUnit, _routeMeasureUnit, settings);
			jObject.AddExternalObjectProperty(_json_property_eventMeasureUnit, _eventMeasureUnit, settings);
			jObject.AddValueProperty(_json_property_eventRouteIDFieldName, _eventRouteIDFieldName, true);
			jObject.AddValueProperty(_json_property_isLineEvent, _isLineEvent, false, settings);
			jObject.AddValueProperty(_json_property_lateralOffsetFieldName, _lateralOffsetFieldName, true);
			jObject.AddValueProperty(_json_property_mDirectionOffsetting, _mDirectionOffsetting, false, settings);
			jObject.AddValueProperty(_json_property_errorFieldName, _errorFieldName, true);
			jObject.AddValueProperty(_json_property_addErrorField, _addErrorField, false, settings);
			jObject.AddValueProperty(_json_property_fromMeasureFieldName, _fromMeasureFieldName, true);
			jObject.AddValueProperty(_json_property_toMeasureFieldName, _toMeasureFieldName, true);
			jObject.AddValueProperty(_json_property_addAngleField, _addAngleField, false, settings);
			jObject.AddValueProperty(_json_property_angleFieldName, _angleFieldName, true);
			jObject.AddValueProperty(_json_property_asPointFeature, _asPointFeature, false, settings);
			jObject.AddValueProperty(_json_property_complementAngle, _complementAngle, false, settings);
			jObject.AddValueProperty(_json_property_normalAngle, _normalAngle, false, settings);
			jObject.AddCIMObjectProperty(_json_property_eventTable, _eventTable, settings);
		}
		/// <summary>
		/// Reads the base members and then each field by its camelCase key, writing through ref
		/// straight into the backing fields, so the property setters and their change notifications
		/// are bypassed.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Nested connections are rebuilt through their own JSON Deserialize using the same
			// settings.
			jObject.TrySetCIMObjectMember(_json_property_routeFeatureClass, ref _routeFeatureClass, settings);
			jObject.TrySetSimpleMember(_json_property_routeIDFieldName, ref _routeIDFieldName);
			jObject.TrySetSimpleMember(_json_property_routeWhereClause, ref _routeWhereClause);
			jObject.TrySetExternalObjectMember(_json_property_routeMeasureUnit, ref _routeMeasureUnit);
			jObject.TrySetExternalObjectMember(_json_property_eventMeasureUnit, ref _eventMeasureUnit);
			jObject.TrySetSimpleMember(_json_property_eventRouteIDFieldName, ref _eventRouteIDFieldName);
			jObject.TrySetSimpleMember(_json_property_isLineEvent, ref _isLineEvent);
			jObject.TrySetSimpleMember(_json_property_lateralOffsetFieldName, ref _lateralOffsetFieldName);
			jObject.TrySetSimpleMember(_json_property_mDirectionOffsetting, ref _mDirectionOffsetting);
			jObject.TrySetSimpleMember(_json_property_errorFieldName, ref _errorFieldName);
			jObject.TrySetSimpleMember(_json_property_addErrorField, ref _addErrorField);
			jObject.TrySetSimpleMember(_json_property_fromMeasureFieldName, ref _fromMeasureFieldName);
			jObject.TrySetSimpleMember(_json_property_toMeasureFieldName, ref _toMeasureFieldName);
			jObject.TrySetSimpleMember(_json_property_addAngleField, ref _addAngleField);
			jObject.TrySetSimpleMember(_json_property_angleFieldName, ref _angleFieldName);
			jObject.TrySetSimpleMember(_json_property_asPointFeature, ref _asPointFeature);
			jObject.TrySetSimpleMember(_json_property_complementAngle, ref _complementAngle);
			jObject.TrySetSimpleMember(_json_property_normalAngle, ref _normalAngle);
			jObject.TrySetCIMObjectMember(_json_property_eventTable, ref _eventTable, settings);
		}
		/// <summary>
		/// This method takes a JSON string and generates a new CIM instance (anonymous type) by deserializing the property values in the JSON to new managed object instances.
		/// </summary>
		/// <param name="json">A string containing the serialized CIM definition of the object.</param>
		/// <param name="settings">Custom serialization settings to specify how the class fields are serialized.</param>
		/// <returns>The deserialized object.</returns>
		public static CIMRouteEventDataConnection FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Returns the helper's result typed as this class; it is the static entry point for
			// JSON whose root is a route-event data connection.
			return JsonUtils.FromJson<CIMRouteEventDataConnection>(json, settings);
		}
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			// Overrides the base ToJson, so calling ToJson through a CIMDataConnection reference
			// still reaches this class's serializer.
			return JsonUtils.ToJson(this, settings);
		}
		/// <summary>
		/// This method creates an (anonymous type) copy of the current CIM instance.
		/// </summary>
		/// <returns>The instance that is cloned by Clone() will be of the same type as the current instance (e.g. CIMPolygonSymbol).</returns>
		public CIMRouteEventDataConnection Clone()
		{
			return ProJsonUtils.Clone<CIMRouteEventDataConnection>(this);
		}
		#endregion

		#region Binary Serialization

		#region Constants

		/// <summary>
		/// This fixed GUID is the type tag written ahead of this class's binary record when
		/// writeCLSID is true; the reader uses it to choose this type before calling Deserialize.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("ee69482e-92bc-471c-b71b-03ee052851c2");

		#endregion

		#region Binary Serialization

		/// <summary>
		/// Reads the base part and then the nineteen fields in exactly the order Serialize writes
		/// them. There are no names or markers in the stream, so any change in order, type or count
		/// on one side misaligns every later read.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			// NOTE: in order to support polymorphism the CLSID was read
			// by the caller and was used to create this instance.  We don't
			// need to read it here as well.

			base.Deserialize(reader);
			// The cast uses 'as', so an object of any other CIM type in this slot ends up as null
			// instead of throwing; the same holds for the event table at the end.
			_routeFeatureClass = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
			// Strings are read with a character-count size type and must be written with the same
			// size type, as Serialize does.
			_routeIDFieldName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_routeWhereClause = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// Units are read through ref into the fields, mirroring WriteUnit in Serialize.
			BinaryUtil.ReadUnit(ref _routeMeasureUnit, reader);
			BinaryUtil.ReadUnit(ref _eventMeasureUnit, reader);
			_eventRouteIDFieldName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// Each flag is read with ReadVariantBool and written with WriteVariantBool, keeping
			// the boolean encoding the same on both sides.
			_isLineEvent = BinaryUtil.ReadVariantBool(reader, true);
			_lateralOffsetFieldName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_mDirectionOffsetting = BinaryUtil.ReadVariantBool(reader, true);
			_errorFieldName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_addErrorField = BinaryUtil.ReadVariantBool(reader, true);
			_fromMeasureFieldName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_toMeasureFieldName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_addAngleField = BinaryUtil.ReadVariantBool(reader, true);
			_angleFieldName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_asPointFeature = BinaryUtil.ReadVariantBool(reader, true);
			_complementAngle = BinaryUtil.ReadVariantBool(reader, true);
			_normalAngle = BinaryUtil.ReadVariantBool(reader, true);
			// The event table is the last item in the record, so anything written after it belongs
			// to the next object in the stream.
			_eventTable = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
		}

		/// <summary>
		/// writeCLSID defaults to true for a standalone record. A caller that has already written
		/// or will handle the type tag passes false.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			// The base is called with false so that no second type tag is requested between this
			// CLSID and the base fields; the base part comes next, ahead of this class's fields,
			// as Deserialize expects.
			base.Serialize(writer, false);
			// The rest of the fields follow in the same order that Deserialize reads them; keep
			// both lists in step when adding, removing or reordering a field.
			BinaryUtil.WriteCIMObject(_routeFeatureClass, writer);
			BinaryUtil.WriteString(_routeIDFieldName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_routeWhereClause, writer, BinaryUtil.StringSizeType.CharacterCount);
			// Both units are written here, route unit before event unit, which is the order the
			// two ReadUnit calls expect.
			BinaryUtil.WriteUnit(_routeMeasureUnit, writer);
			BinaryUtil.WriteUnit(_eventMeasureUnit, writer);
			BinaryUtil.WriteString(_eventRouteIDFieldName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_isLineEvent, writer);
			BinaryUtil.WriteString(_lateralOffsetFieldName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_mDirectionOffsetting, writer);
			BinaryUtil.WriteString(_errorFieldName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_addErrorField, writer);
			BinaryUtil.WriteString(_fromMeasureFieldName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_toMeasureFieldName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_addAngleField, writer);
			BinaryUtil.WriteString(_angleFieldName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_asPointFeature, writer);
			BinaryUtil.WriteVariantBool(_complementAngle, writer);
			BinaryUtil.WriteVariantBool(_normalAngle, writer);
			// The nested event table is written through WriteCIMObject, which pairs with
			// ReadCIMObject at the end of Deserialize.
			BinaryUtil.WriteCIMObject(_eventTable, writer);
		}

		#endregion
		#endregion
	}
}
