/*
 * Holds floor filter state and moves it between XML, JSON and a binary stream. That state is the
 * selected site, facility and level, a vertical-order alternative to the level, six display flags,
 * the site-to-facility and site-to-level ID lists, and a visibility mode. Each property setter
 * stores its value and raises a change notification named after the matching XML element. The XML,
 * JSON and binary readers assign the fields directly, so loading raises no notifications. Every
 * reader and writer first delegates to the CIMObject base. The XML, JSON and binary writers and
 * the binary reader then handle the thirteen fields in one fixed order.
 */
using System.Collections.Generic;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using System.IO;
using ArcGIS.Shared.Internal.CIM;
using System.Xml;
using Newtonsoft.Json;

namespace ArcGIS.Core.CIM
{
	// ======================================================================
	/// <summary>
	/// 
	/// Settings for Floor Filter.
	/// </summary>
	public class CIMFloorFilterSettings : CIMObject
	{
		#region Static Constructor
		/// <summary>
		/// This GUID is written ahead of the binary payload when Serialize is called with
		/// writeCLSID true, so it tags every binary stream this class writes; changing it changes
		/// that tag.
		/// </summary>
		internal static System.Guid CLSID { get; } = new System.Guid("2e07bbf5-eb7d-417b-b7ad-c1eb7946f732");
		#endregion

		#region Xml constants
		/// <summary>
		/// These element names serve as the XML tags and also as the names passed to
		/// RaisePropertyChanged by the setters, so renaming one changes both the tag and the
		/// notification name.
		/// </summary>
		private const string _xml_element_SelectedSiteID = "SelectedSiteID";
		private const string _xml_element_SelectedFacilityID = "SelectedFacilityID";
		private const string _xml_element_SelectedLevelID = "SelectedLevelID";
		private const string _xml_element_SelectedVerticalOrder = "SelectedVerticalOrder";
		private const string _xml_element_UseVerticalOrder = "UseVerticalOrder";
		private const string _xml_element_FocusSelectedFacility = "FocusSelectedFacility";
		private const string _xml_element_Enabled = "Enabled";
		private const string _xml_element_Minimized = "Minimized";
		private const string _xml_element_LongNames = "LongNames";
		private const string _xml_element_PinnedLevels = "PinnedLevels";
		private const string _xml_element_SiteFacilityIDs = "SiteFacilityIDs";
		private const string _xml_element_SiteLevelIDs = "SiteLevelIDs";
		private const string _xml_element_FloorVisibilityMode = "FloorVisibilityMode";
		#endregion

		#region Json constants
		/// <summary>
		/// These are the keys that the JSON Serialize writes and the JSON Deserialize looks up;
		/// renaming one here makes JSON written under the old key no longer map onto its field.
		/// </summary>
		private const string _json_property_selectedSiteID = "selectedSiteID";
		private const string _json_property_selectedFacilityID = "selectedFacilityID";
		private const string _json_property_selectedLevelID = "selectedLevelID";
		private const string _json_property_selectedVerticalOrder = "selectedVerticalOrder";
		private const string _json_property_useVerticalOrder = "useVerticalOrder";
		private const string _json_property_focusSelectedFacility = "focusSelectedFacility";
		private const string _json_property_enabled = "enabled";
		private const string _json_property_minimized = "minimized";
		private const string _json_property_longNames = "longNames";
		private const string _json_property_pinnedLevels = "pinnedLevels";
		private const string _json_property_siteFacilityIDs = "siteFacilityIDs";
		private const string _json_property_siteLevelIDs = "siteLevelIDs";
		private const string _json_property_floorVisibilityMode = "floorVisibilityMode";
		#endregion

		#region Member Variables
		/// <summary>
		/// Until a setter or a reader assigns them, the string and array fields are null, the
		/// integer is 0, the flags are false and the enum holds its zero value.
		/// </summary>
		private string _selectedSiteID;
		private string _selectedFacilityID;
		private string _selectedLevelID;
		/// <summary>
		/// This value is kept separately from _selectedLevelID; both are always stored and
		/// serialized, whichever one UseVerticalOrder points at.
		/// </summary>
		private int _selectedVerticalOrder;
		private bool _useVerticalOrder;
		private bool _focusSelectedFacility;
		private bool _enabled;
		private bool _minimized;
		private bool _longNames;
		private bool _pinnedLevels;
		/// <summary>
		/// Both ID lists are flat string arrays, so the site grouping described on their properties
		/// is not checked by any code here. For example, two sites with one facility each would be
		/// held as {"S1","F1","S2","F2"}.
		/// </summary>
		private string[] _siteFacilityIDs;
		private string[] _siteLevelIDs;
		/// <summary>
		/// In the binary format this enum is stored as its integer value; in JSON it is stored as
		/// its member name.
		/// </summary>
		private FloorVisibilityMode _floorVisibilityMode;
		#endregion

		#region Properties

		/// <summary>
		/// The selected site ID
		/// </summary>
		public string SelectedSiteID
		{
			get { return _selectedSiteID; }
			set
			{
				// The setter has no equality check, so assigning the same value again still raises
				// a notification.
				_selectedSiteID = value;
				RaisePropertyChanged(_xml_element_SelectedSiteID);
			}
		}

		/// <summary>
		/// The selected facility ID
		/// </summary>
		public string SelectedFacilityID
		{
			get { return _selectedFacilityID; }
			set
			{
				_selectedFacilityID = value;
				RaisePropertyChanged(_xml_element_SelectedFacilityID);
			}
		}

		/// <summary>
		/// The selected level ID
		/// </summary>
		public string SelectedLevelID
		{
			get { return _selectedLevelID; }
			set
			{
				_selectedLevelID = value;
				RaisePropertyChanged(_xml_element_SelectedLevelID);
			}
		}

		/// <summary>
		/// The selected vertical order value
		/// </summary>
		public int SelectedVerticalOrder
		{
			get { return _selectedVerticalOrder; }
			set
			{
				_selectedVerticalOrder = value;
				RaisePropertyChanged(_xml_element_SelectedVerticalOrder);
			}
		}

		/// <summary>
		/// Specifies if the floor selected with vertical order instead of ids
		/// </summary>
		public bool UseVerticalOrder
		{
			get { return _useVerticalOrder; }
			set
			{
				_useVerticalOrder = value;
				RaisePropertyChanged(_xml_element_UseVerticalOrder);
			}
		}

		/// <summary>
		/// Specifies if focus on selected facility is enabled
		/// </summary>
		public bool FocusSelectedFacility
		{
			get { return _focusSelectedFacility; }
			set
			{
				_focusSelectedFacility = value;
				RaisePropertyChanged(_xml_element_FocusSelectedFacility);
			}
		}

		/// <summary>
		/// Specifies if Floor Filter is enabled
		/// </summary>
		public bool Enabled
		{
			get { return _enabled; }
			set
			{
				_enabled = value;
				RaisePropertyChanged(_xml_element_Enabled);
			}
		}

		/// <summary>
		/// Specifies if Level Picker is minimized
		/// </summary>
		public bool Minimized
		{
			get { return _minimized; }
			set
			{
				_minimized = value;
				RaisePropertyChanged(_xml_element_Minimized);
			}
		}

		/// <summary>
		/// Specifices the Level selector expansion mode
		/// </summary>
		public bool LongNames
		{
			get { return _longNames; }
			set
			{
				_longNames = value;
				RaisePropertyChanged(_xml_element_LongNames);
			}
		}

		/// <summary>
		/// Specifies is levels should appear in a pinned in List Panel
		/// </summary>
		public bool PinnedLevels
		{
			get { return _pinnedLevels; }
			set
			{
				_pinnedLevels = value;
				RaisePropertyChanged(_xml_element_PinnedLevels);
			}
		}

		/// <summary>
		/// The site and associated facility IDs as sm list of pairs 
		/// </summary>
		public string[] SiteFacilityIDs
		{
			get { return _siteFacilityIDs; }
			set
			{
				// The array is stored by reference, not copied. Changing elements of the caller's
				// array afterwards therefore changes this object without raising any notification.
				_siteFacilityIDs = value;
				RaisePropertyChanged(_xml_element_SiteFacilityIDs);
			}
		}

		/// <summary>
		/// The sites and all associated level IDs as a list of abitrary lengh with site id followed by level ids. 
		/// </summary>
		public string[] SiteLevelIDs
		{
			get { return _siteLevelIDs; }
			set
			{
				_siteLevelIDs = value;
				RaisePropertyChanged(_xml_element_SiteLevelIDs);
			}
		}

		/// <summary>
		/// The floor visibility mode
		/// </summary>
		public FloorVisibilityMode FloorVisibilityMode
		{
			get { return _floorVisibilityMode; }
			set
			{
				_floorVisibilityMode = value;
				RaisePropertyChanged(_xml_element_FloorVisibilityMode);
			}
		}
		#endregion

		#region Read Xml

		/// <summary>
		/// Handles one XML element per call, identified by reader.Name. It returns true when the
		/// element belongs to this class or its base, and false otherwise.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Inherited elements are offered to the base first, so a base element is never tested
			// against this class's names.
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

			if (reader.Name == _xml_element_SelectedSiteID)
			{
				_selectedSiteID = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_SelectedFacilityID)
			{
				_selectedFacilityID = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_SelectedLevelID)
			{
				_selectedLevelID = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_SelectedVerticalOrder)
			{
				_selectedVerticalOrder = reader.ReadBasicElement<int>();
				return true;
			}

			if (reader.Name == _xml_element_UseVerticalOrder)
			{
				_useVerticalOrder = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_FocusSelectedFacility)
			{
				_focusSelectedFacility = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_Enabled)
			{
				_enabled = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_Minimized)
			{
				_minimized = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_LongNames)
			{
				_longNames = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_PinnedLevels)
			{
				_pinnedLevels = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_SiteFacilityIDs)
			{
				// The two array fields go through the array reader rather than ReadBasicElement,
				// to match the WriteArrayElement calls in WriteXmlElements.
				_siteFacilityIDs = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_SiteLevelIDs)
			{
				_siteLevelIDs = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_FloorVisibilityMode)
			{
				// The enum is parsed through the same generic ReadBasicElement helper used for the
				// scalar fields.
				_floorVisibilityMode = reader.ReadBasicElement<FloorVisibilityMode>();
				return true;
			}
			// Returning false tells the caller that this element matched none of this class's
			// names, leaving it for the caller to handle.
			return false;
		}
		#endregion

		#region Write Xml

		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements are written before this class's elements, followed by the thirteen
			// fields in declaration order.
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_SelectedSiteID, _selectedSiteID);
			writer.WriteElement(_xml_element_SelectedFacilityID, _selectedFacilityID);
			writer.WriteElement(_xml_element_SelectedLevelID, _selectedLevelID);
			writer.WriteElement(_xml_element_SelectedVerticalOrder, _selectedVerticalOrder);
			writer.WriteElement(_xml_element_UseVerticalOrder, _useVerticalOrder);
			writer.WriteElement(_xml_element_FocusSelectedFacility, _focusSelectedFacility);
			writer.WriteElement(_xml_element_Enabled, _enabled);
			writer.WriteElement(_xml_element_Minimized, _minimized);
			writer.WriteElement(_xml_element_LongNames, _longNames);
			writer.WriteElement(_xml_element_PinnedLevels, _pinnedLevels);
			// The arrays use WriteArrayElement, which pairs with the ReadCIMSimpleArrayElement
			// calls in ReadXmlElement.
			writer.WriteArrayElement(_xml_element_SiteFacilityIDs, _siteFacilityIDs);
			writer.WriteArrayElement(_xml_element_SiteLevelIDs, _siteLevelIDs);
			writer.WriteElement(_xml_element_FloorVisibilityMode, _floorVisibilityMode);
		}
		#endregion

		#region Json Serialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The three ID strings use the AddValueProperty overload that takes a boolean flag.
			// The number and the flags instead pass their type's default value (0 or false)
			// together with the settings.
			jObject.AddValueProperty(_json_property_selectedSiteID, _selectedSiteID, true);
			jObject.AddValueProperty(_json_property_selectedFacilityID, _selectedFacilityID, true);
			jObject.AddValueProperty(_json_property_selectedLevelID, _selectedLevelID, true);
			jObject.AddValueProperty(_json_property_selectedVerticalOrder, _selectedVerticalOrder, 0, settings);
			jObject.AddValueProperty(_json_property_useVerticalOrder, _useVerticalOrder, false, settings);
			jObject.AddValueProperty(_json_property_focusSelectedFacility, _focusSelectedFacility, false, settings);
			jObject.AddValueProperty(_json_property_enabled, _enabled, false, settings);
			jObject.AddValueProperty(_json_property_minimized, _minimized, false, settings);
			jObject.AddValueProperty(_json_property_longNames, _longNames, false, settings);
			jObject.AddValueProperty(_json_property_pinnedLevels, _pinnedLevels, false, settings);
			jObject.AddSimpleArrayProperty(_json_property_siteFacilityIDs, _siteFacilityIDs);
			jObject.AddSimpleArrayProperty(_json_property_siteLevelIDs, _siteLevelIDs);
			// Unlike the other fields, the enum is assigned straight through the JObject indexer
			// as its member name. It is therefore written on every call whatever the settings, and
			// it replaces any value already stored under that key.
			jObject[_json_property_floorVisibilityMode] = _floorVisibilityMode.ToString();
		}
		#endregion

		#region Json Deserialization
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Each field is passed by reference so the helper assigns it directly, bypassing the
			// setters and their notifications.
			jObject.TrySetSimpleMember(_json_property_selectedSiteID, ref _selectedSiteID);
			jObject.TrySetSimpleMember(_json_property_selectedFacilityID, ref _selectedFacilityID);
			jObject.TrySetSimpleMember(_json_property_selectedLevelID, ref _selectedLevelID);
			jObject.TrySetSimpleMember(_json_property_selectedVerticalOrder, ref _selectedVerticalOrder);
			jObject.TrySetSimpleMember(_json_property_useVerticalOrder, ref _useVerticalOrder);
			jObject.TrySetSimpleMember(_json_property_focusSelectedFacility, ref _focusSelectedFacility);
			jObject.TrySetSimpleMember(_json_property_enabled, ref _enabled);
			jObject.TrySetSimpleMember(_json_property_minimized, ref _minimized);
			jObject.TrySetSimpleMember(_json_property_longNames, ref _longNames);
			jObject.TrySetSimpleMember(_json_property_pinnedLevels, ref _pinnedLevels);
			jObject.TrySetSimpleArrayMember(_json_property_siteFacilityIDs, ref _siteFacilityIDs);
			jObject.TrySetSimpleArrayMember(_json_property_siteLevelIDs, ref _siteLevelIDs);
			// The member name written by Serialize is read back through the enum-specific helper.
			jObject.TrySetEnumMember(_json_property_floorVisibilityMode, ref _floorVisibilityMode);
		}
		#endregion

		#region Json FromJson
		/// <summary>
		/// Creates a instance of CIMFloorFilterSettings class from its JSON representation
		/// <para><see cref="CIMFloorFilterSettings"/> class, <seealso cref="JsonDeserializationSettings"/></para>
		/// <para>See SDKHelp for an example of how to manually deserialize a list of objects.</para>
		/// </summary>
		/// <param name="json">A Json string representation of CIMFloorFilterSettings</param>
		/// <param name="settings">Additional deserialization-specific settings</param>
		/// <returns>
		/// The class instance
		/// </returns>
		public static CIMFloorFilterSettings FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMFloorFilterSettings>(json, settings);
		}
		#endregion

		#region Json ToJson
		/// <summary>
		/// Returns a JSON representation of an instance of the CIMFloorFilterSettings class
		/// <para><see cref="CIMFloorFilterSettings"/> class, <seealso cref="JsonSerializationSettings"/></para>
		/// <para>See SDKHelp for an example of how to manually serialize a list of objects.</para>
		/// </summary>
		/// <param name="settings">Additional serialization-specific settings</param>
		/// <returns>
		/// JSON representation of CIMFloorFilterSettings class object
		/// </returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		#endregion

		#region Clone
		/// <summary>
		/// Returns a clone3 of the specified CIMFloorFilterSettings object
		/// <para><see cref="CIMFloorFilterSettings"/> class</para>
		/// </summary>
		/// <returns>
		/// Returns a new object that is a clone of this instance.
		/// </returns>
		public CIMFloorFilterSettings Clone()
		{
			return ProJsonUtils.Clone< CIMFloorFilterSettings>(this);
		}
		#endregion
		#region Binary Read
		/// <exclude />
		internal override void Deserialize(BinaryReader reader)
		{
			// No GUID is read here, so the stream must already be positioned past any class id the
			// writer emitted. Every value after the base data must be read in exactly the order
			// Serialize writes it, or every later field is misaligned.
			base.Deserialize(reader);
			// The strings are read with the CharacterCount size type, matching the writer;
			// changing the size type on one side alone would misread all the following bytes.
			_selectedSiteID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_selectedFacilityID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_selectedLevelID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// This reads the 4-byte integer that writer.Write(int) produced.
			_selectedVerticalOrder = reader.ReadInt32();
			// The six flags follow in the same order as they are written: use vertical order,
			// focus, enabled, minimized, long names, pinned levels.
			_useVerticalOrder = BinaryUtil.ReadVariantBool(reader);
			_focusSelectedFacility = BinaryUtil.ReadVariantBool(reader);
			_enabled = BinaryUtil.ReadVariantBool(reader);
			_minimized = BinaryUtil.ReadVariantBool(reader);
			_longNames = BinaryUtil.ReadVariantBool(reader);
			_pinnedLevels = BinaryUtil.ReadVariantBool(reader);
			_siteFacilityIDs = BinaryUtil.ReadStringArray(reader);
			_siteLevelIDs = BinaryUtil.ReadStringArray(reader);
			// The cast does not check the integer, so a value with no matching enum member is kept
			// as it is.
			_floorVisibilityMode = (FloorVisibilityMode) reader.ReadInt32();
		}
		#endregion

		#region Binary Write
		/// <exclude />
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Passing false skips the GUID; that is the call the base receives from this method.
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			// False is passed here so that the base writes only its fields and no second class id.
			base.Serialize(writer, false);
			BinaryUtil.WriteString(_selectedSiteID, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_selectedFacilityID, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_selectedLevelID, writer, BinaryUtil.StringSizeType.CharacterCount);
			// BinaryWriter writes the int as 4 little-endian bytes, which ReadInt32 reads back.
			writer.Write(_selectedVerticalOrder);
			BinaryUtil.WriteVariantBool(_useVerticalOrder, writer);
			BinaryUtil.WriteVariantBool(_focusSelectedFacility, writer);
			BinaryUtil.WriteVariantBool(_enabled, writer);
			BinaryUtil.WriteVariantBool(_minimized, writer);
			BinaryUtil.WriteVariantBool(_longNames, writer);
			BinaryUtil.WriteVariantBool(_pinnedLevels, writer);
			BinaryUtil.WriteSimpleArray(_siteFacilityIDs, writer);
			BinaryUtil.WriteSimpleArray(_siteLevelIDs, writer);
			// Convert.ToInt32 yields the enum's underlying number; for example, a member whose
			// value is 2 is written as 2, and the reader casts it back.
			writer.Write(System.Convert.ToInt32(_floorVisibilityMode));
		}
		#endregion
	}
}
