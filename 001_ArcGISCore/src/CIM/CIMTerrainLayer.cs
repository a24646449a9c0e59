/*
 * Lets a terrain layer definition carry resolution, point-budget, display and renderer settings on
 * top of the base layer, and moves those settings in and out of three formats: XML, JSON and a
 * binary stream. Each format has a read and a write method that handle the same fourteen members
 * in the same fixed order, and each calls the base class first so that inherited members come
 * before this type's own. The property setters store a value and raise a change notice. The
 * serialization methods write the backing fields directly, so loading a layer raises no change
 * notices.
 */
using System;
using System.IO;

using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Holds one data connection and an array of TIN renderers as nested CIM objects; the other
	/// twelve members are plain numbers, flags and one string.
	/// </summary>
	public class CIMTerrainLayer : CIMBaseLayer
	{
		#region Constants

		#region Xml element name constants
		/// <summary>
		/// The XML names are PascalCase. They also serve as the property name passed to
		/// RaisePropertyChanged, so renaming one changes both the XML element and the change
		/// notice.
		/// </summary>
		private const string _xml_element_AnalysisToolsResolution = "AnalysisToolsResolution";
		private const string _xml_element_AutoLOR = "AutoLOR";
		private const string _xml_element_CurrentResolution = "CurrentResolution";
		private const string _xml_element_DataConnection = "DataConnection";
		private const string _xml_element_DisplayField = "DisplayField";
		private const string _xml_element_LockCurrentSurface = "LockCurrentSurface";
		private const string _xml_element_PointBudget = "PointBudget";
		private const string _xml_element_PyramidHonored = "PyramidHonored";
		private const string _xml_element_ScaleSymbols = "ScaleSymbols";
		private const string _xml_element_ShowResolution = "ShowResolution";
		private const string _xml_element_Renderers = "Renderers";
		private const string _xml_element_TargetResolution = "TargetResolution";
		private const string _xml_element_UseOverviewTerrain = "UseOverviewTerrain";
		private const string _xml_element_UsePointBudget = "UsePointBudget";
		#endregion

		#region Json name constants
		/// <summary>
		/// The JSON names are the camelCase forms of the XML names; keep the two lists paired one
		/// to one when adding a member.
		/// </summary>
		private const string _json_property_analysisToolsResolution = "analysisToolsResolution";
		private const string _json_property_autoLOR = "autoLOR";
		private const string _json_property_currentResolution = "currentResolution";
		private const string _json_property_dataConnection = "dataConnection";
		private const string _json_property_displayField = "displayField";
		private const string _json_property_lockCurrentSurface = "lockCurrentSurface";
		private const string _json_property_pointBudget = "pointBudget";
		private const string _json_property_pyramidHonored = "pyramidHonored";
		private const string _json_property_scaleSymbols = "scaleSymbols";
		private const string _json_property_showResolution = "showResolution";
		private const string _json_property_renderers = "renderers";
		private const string _json_property_targetResolution = "targetResolution";
		private const string _json_property_useOverviewTerrain = "useOverviewTerrain";
		private const string _json_property_usePointBudget = "usePointBudget";
		#endregion
		#endregion


		#region Fields
		/// <summary>
		/// Each field backs one public property. The XML, JSON and binary methods read and write
		/// these fields, not the properties.
		/// </summary>
		private double _analysisToolsResolution;
		private bool _autoLOR;
		private double _currentResolution;
		private CIMDataConnection _dataConnection;
		private string _displayField;
		private bool _lockCurrentSurface;
		private int _pointBudget;
		private bool _pyramidHonored;
		private bool _scaleSymbols;
		private bool _showResolution;
		/// <summary>
		/// May be null; the array helpers in each format receive it as is, and no path here
		/// replaces null with an empty array.
		/// </summary>
		private CIMTinRenderer[] _renderers;
		private double _targetResolution;
		private bool _useOverviewTerrain;
		private bool _usePointBudget;
		#endregion

		#region Properties
		public double AnalysisToolsResolution
		{
			get { return _analysisToolsResolution; }
			set { _analysisToolsResolution = value; RaisePropertyChanged(_xml_element_AnalysisToolsResolution); }
		}
		public bool AutoLOR
		{
			get { return _autoLOR; }
			set { _autoLOR = value; RaisePropertyChanged(_xml_element_AutoLOR); }
		}
		public double CurrentResolution
		{
			get { return _currentResolution; }
			set { _currentResolution = value; RaisePropertyChanged(_xml_element_CurrentResolution); }
		}
		public CIMDataConnection DataConnection
		{
			get { return _dataConnection; }
			set { _dataConnection = value; RaisePropertyChanged(_xml_element_DataConnection); }
		}
		public string DisplayField
		{
			get { return _displayField; }
			set { _displayField = value; RaisePropertyChanged(_xml_element_DisplayField); }
		}
		public bool LockCurrentSurface
		{
			get { return _lockCurrentSurface; }
			set { _lockCurrentSurface = value; RaisePropertyChanged(_xml_element_LockCurrentSurface); }
		}
		/// <summary>
		/// Stored as a 32-bit int, so the binary form takes exactly four bytes for it.
		/// </summary>
		public int PointBudget
		{
			get { return _pointBudget; }
			set { _pointBudget = value; RaisePropertyChanged(_xml_element_PointBudget); }
		}
		public bool PyramidHonored
		{
			get { return _pyramidHonored; }
			set { _pyramidHonored = value; RaisePropertyChanged(_xml_element_PyramidHonored); }
		}
		public bool ScaleSymbols
		{
			get { return _scaleSymbols; }
			set { _scaleSymbols = value; RaisePropertyChanged(_xml_element_ScaleSymbols); }
		}
		public bool ShowResolution
		{
			get { return _showResolution; }
			set { _showResolution = value; RaisePropertyChanged(_xml_element_ShowResolution); }
		}
		/// <summary>
		/// Assigning a new array raises a change notice, but changing an element inside the
		/// existing array does not, because only the setter raises one.
		/// </summary>
		public CIMTinRenderer[] Renderers
		{
			get { return _renderers; }
			set { _renderers = value; RaisePropertyChanged(_xml_element_Renderers); }
		}
		public double TargetResolution
		{
			get { return _targetResolution; }
			set { _targetResolution = value; RaisePropertyChanged(_xml_element_TargetResolution); }
		}
		public bool UseOverviewTerrain
		{
			get { return _useOverviewTerrain; }
			set { _useOverviewTerrain = value; RaisePropertyChanged(_xml_element_UseOverviewTerrain); }
		}
		public bool UsePointBudget
		{
			get { return _usePointBudget; }
			set { _usePointBudget = value; RaisePropertyChanged(_xml_element_UsePointBudget); }
		}
		#endregion

		#region XML Deserialization
		/// <summary>
		/// Called once per XML element. It returns true when this class or a base class consumed
		/// the element, and false so the caller can deal with an unknown name.
		/// </summary>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// Base members are tried first, so an element name known to a base class is never
			// matched against this type's names.
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name.Equals(_xml_element_AnalysisToolsResolution))
			{
				_analysisToolsResolution = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name.Equals(_xml_element_AutoLOR))
			{
				_autoLOR = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name.Equals(_xml_element_CurrentResolution))
			{
				_currentResolution = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name.Equals(_xml_element_DataConnection))
			{
				// Nested CIM objects go through ReadCIMElement rather than ReadBasicElement
				// because they have their own child elements.
				_dataConnection = reader.ReadCIMElement<CIMDataConnection>();
				return true;
			}
			if (reader.Name.Equals(_xml_element_DisplayField))
			{
				_displayField = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name.Equals(_xml_element_LockCurrentSurface))
			{
				_lockCurrentSurface = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name.Equals(_xml_element_PointBudget))
			{
				_pointBudget = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name.Equals(_xml_element_PyramidHonored))
			{
				_pyramidHonored = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name.Equals(_xml_element_ScaleSymbols))
			{
				_scaleSymbols = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name.Equals(_xml_element_ShowResolution))
			{
				_showResolution = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name.Equals(_xml_element_Renderers))
			{
				// Reads the whole array in one call, replacing any earlier array rather than
				// appending to it.
				_renderers = reader.ReadCIMArrayElement<CIMTinRenderer>();
				return true;
			}
			if (reader.Name.Equals(_xml_element_TargetResolution))
			{
				_targetResolution = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name.Equals(_xml_element_UseOverviewTerrain))
			{
				_useOverviewTerrain = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name.Equals(_xml_element_UsePointBudget))
			{
				_usePointBudget = reader.ReadBasicElement<bool>();
				return true;
			}
			// Reached only when no name matched; nothing is read from the reader on this path.
			return false;
		}
		#endregion

		#region XML Serialization
		/// <summary>
		/// Writes the base elements first, then this type's fourteen elements in the same order as
		/// the constants and fields.
		/// </summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement<double>(_xml_element_AnalysisToolsResolution, _analysisToolsResolution);
			writer.WriteElement<bool>(_xml_element_AutoLOR, _autoLOR);
			writer.WriteElement<double>(_xml_element_CurrentResolution, _currentResolution);
			writer.WriteElement<CIMDataConnection>(_xml_element_DataConnection, _dataConnection);
			writer.WriteElement<string>(_xml_element_DisplayField, _displayField);
			writer.WriteElement<bool>(_xml_element_LockCurrentSurface, _lockCurrentSurface);
			writer.WriteElement<int>(_xml_element_PointBudget, _pointBudget);
			writer.WriteElement<bool>(_xml_element_PyramidHonored, _pyramidHonored);
			writer.WriteElement<bool>(_xml_element_ScaleSymbols, _scaleSymbols);
			writer.WriteElement<bool>(_xml_element_ShowResolution, _showResolution);
			writer.WriteArrayElement<CIMTinRenderer>(_xml_element_Renderers, _renderers);
			writer.WriteElement<double>(_xml_element_TargetResolution, _targetResolution);
			writer.WriteElement<bool>(_xml_element_UseOverviewTerrain, _useOverviewTerrain);
			writer.WriteElement<bool>(_xml_element_UsePointBudget, _usePointBudget);
		}
		#endregion

		#region JSON Serialization
		/// <summary>
		/// Each value property is given its type's zero or false alongside the settings, so the
		/// helper can compare the field against that default.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_analysisToolsResolution, _analysisToolsResolution, (double?)0d, settings);
			jObject.AddValueProperty(_json_property_autoLOR, _autoLOR, (bool?)false, settings);
			jObject.AddValueProperty(_json_property_currentResolution, _currentResolution, (double?)0d, settings);
			jObject.AddCIMObjectProperty(_json_property_dataConnection, _dataConnection, settings);
			// Unlike the other value properties, the string field is passed a literal true instead
			// of a default value and the settings.
			jObject.AddValueProperty(_json_property_displayField, _displayField, true);
			jObject.AddValueProperty(_json_property_lockCurrentSurface, _lockCurrentSurface, (bool?)false, settings);
			jObject.AddValueProperty(_json_property_pointBudget, _pointBudget, (int?)0, settings);
			jObject.AddValueProperty(_json_property_pyramidHonored, _pyramidHonored, (bool?)false, settings);
			jObject.AddValueProperty(_json_property_scaleSymbols, _scaleSymbols, (bool?)false, settings);
			jObject.AddValueProperty(_json_property_showResolution, _showResolution, (bool?)false, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_renderers, _renderers, settings);
			jObject.AddValueProperty(_json_property_targetResolution, _targetResolution, (double?)0d, settings);
			jObject.AddValueProperty(_json_property_useOverviewTerrain, _useOverviewTerrain, (bool?)false, settings);
			jObject.AddValueProperty(_json_property_usePointBudget, _usePointBudget, (bool?)false, settings);
		}
		#endregion

		#region JSON Deserialization
		/// <summary>
		/// Base members load first, then each JSON property is looked up by its camelCase name. The
		/// order here does not need to match Serialize, because JSON members are matched by name.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_analysisToolsResolution, ref _analysisToolsResolution);
			jObject.TrySetSimpleMember(_json_property_autoLOR, ref _autoLOR);
			jObject.TrySetSimpleMember(_json_property_currentResolution, ref _currentResolution);
			// Nested objects and the renderer array receive the settings, and the simple members
			// do not, which mirrors the Serialize calls.
			jObject.TrySetCIMObjectMember(_json_property_dataConnection, ref _dataConnection, settings);
			jObject.TrySetSimpleMember(_json_property_displayField, ref _displayField);
			jObject.TrySetSimpleMember(_json_property_lockCurrentSurface, ref _lockCurrentSurface);
			jObject.TrySetSimpleMember(_json_property_pointBudget, ref _pointBudget);
			jObject.TrySetSimpleMember(_json_property_pyramidHonored, ref _pyramidHonored);
			jObject.TrySetSimpleMember(_json_property_scaleSymbols, ref _scaleSymbols);
			jObject.TrySetSimpleMember(_json_property_showResolution, ref _showResolution);
			jObject.TrySetCIMObjectArrayMember(_json_property_renderers, ref _renderers, settings);
			jObject.TrySetSimpleMember(_json_property_targetResolution, ref _targetResolution);
			jObject.TrySetSimpleMember(_json_property_useOverviewTerrain, ref _useOverviewTerrain);
			jObject.TrySetSimpleMember(_json_property_usePointBudget, ref _usePointBudget);
		}
		#endregion
		#region JSON methods
        /// <summary> 
        /// A static method that converts the supplied json string into a CIMObject.
        /// </summary>
        /// <param name="json">CIMObject in JSON Format.</param>
        /// <param name="settings">JSON deserialization settings. If null, CIMObject will 
        /// be deserialized using <see href="HtmlFile/HtmlFile.html#DeserializationConventions">default de-serialization conventions</see>.
        /// </param>
		/// <returns>CIMObject</returns>
		public new static CIMTerrainLayer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Delegates to the generic string extension, which creates a CIMTerrainLayer and fills
			// it through the JSON Deserialize override above.
			return json.FromJson<CIMTerrainLayer>(settings);
		}
        /// <summary> 
        /// An instance method that converts the supplied CIMObject into a json string.
        /// </summary>
        /// <param name="settings">JSON serialization settings. If null, CIMObject will 
        /// be serialized using <see href="HtmlFile/HtmlFile.html#DeserializationConventions">default serialization conventions</see>.
        /// </param>
		/// <returns>CIMObject in JSON format</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			// Serializes the full inheritance chain through the JSON Serialize override, starting
			// with the base members.
			return JsonUtils.ToJson(this, settings);
		}
        /// <summary> 
        /// Deep Copies the existing object.
        /// </summary>
		/// <returns>CIMObject</returns>
		public new CIMTerrainLayer Clone()
		{
			// Declared new rather than override, so a caller holding a base-class reference gets
			// the base Clone and its return type instead.
			return ProJsonUtils.Clone<CIMTerrainLayer>(this);
		}
		#endregion JSON methods

		#region Binary Deserialization
		/// <summary>
		/// Binary fields carry no names or tags, so this read order must match Serialize exactly.
		/// For example, swapping the two resolution doubles would load each value into the other
		/// field without any error.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			// Reads no GUID here; the base is read the same way, matching the
			// base.Serialize(writer, false) call on the write side.
			base.Deserialize(reader);
			_analysisToolsResolution = reader.ReadDouble();
			// Booleans use the variant-bool helpers rather than BinaryReader.ReadBoolean, and the
			// writer uses the matching WriteVariantBool, so the two sides agree on the width.
			_autoLOR = reader.ReadVariantBool();
			_currentResolution = reader.ReadDouble();
			// The as cast yields null if the object read is not a CIMDataConnection, so a null
			// value, or an object of the wrong type, ends up as a null field.
			_dataConnection = reader.ReadCIMObject() as CIMDataConnection;
			// The string is sized by character count, and the writer at the matching position uses
			// the same size type.
			_displayField = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_lockCurrentSurface = reader.ReadVariantBool();
			_pointBudget = reader.ReadInt32();
			_pyramidHonored = reader.ReadVariantBool();
			_scaleSymbols = reader.ReadVariantBool();
			_showResolution = reader.ReadVariantBool();
			// Reads into the field by ref through the array helper instead of by assignment,
			// unlike the scalar fields.
			BinaryUtil.ReadCIMObjectArray<CIMTinRenderer>(ref _renderers, reader);
			_targetResolution = reader.ReadDouble();
			_useOverviewTerrain = reader.ReadVariantBool();
			_usePointBudget = reader.ReadVariantBool();
		}
		#endregion

		#region Binary Serialization
		/// <summary>
		/// writeCLSID is true only for the outermost call. Each override writes its own GUID and
		/// then calls the base with false, so the stream holds one GUID, the most derived type's,
		/// followed by the base fields and then these fields.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			// Passing false stops the base class from writing its own GUID in front of its fields.
			base.Serialize(writer, false);
			// The write order matches Deserialize one for one: doubles through writer.Write,
			// booleans as variant bools, the string by character count, and the nested object and
			// array through the CIM helpers.
			writer.Write(_analysisToolsResolution);
			BinaryUtil.WriteVariantBool(_autoLOR, writer);
			writer.Write(_currentResolution);
			BinaryUtil.WriteCIMObject(_dataConnection, writer);
			BinaryUtil.WriteString(_displayField, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_lockCurrentSurface, writer);
			writer.Write(_pointBudget);
			BinaryUtil.WriteVariantBool(_pyramidHonored, writer);
			BinaryUtil.WriteVariantBool(_scaleSymbols, writer);
			BinaryUtil.WriteVariantBool(_showResolution, writer);
			BinaryUtil.WriteCIMObjectArray<CIMTinRenderer>(_renderers, writer);
			writer.Write(_targetResolution);
			BinaryUtil.WriteVariantBool(_useOverviewTerrain, writer);
			BinaryUtil.WriteVariantBool(_usePointBudget, writer);
		}
		#endregion

		#region CLSID
		/// <summary>
		/// A fixed identifier for this type, written at the start of the binary form when
		/// writeCLSID is true. Changing it would stop streams written with the old value from
		/// matching this type.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("69289F66-C2F5-465C-B465-7E0B4B0AE9CF");
		#endregion
	}
}
