using System;
using System.Xml;
using System.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Describes a display unit category.
	/// </summary>
	public class CIMDisplayUnitCategory : CIMObject
	{
		#region Constants

		/// <summary>
		/// Written ahead of the fields in binary form; changing it breaks reading stored
		/// categories.
		/// </summary>
		internal static readonly Guid CLSID = new Guid("05B120EB-3968-46FA-8BF1-D559EABE593C");

		private const string _xml_element_DefaultUnit = "DefaultUnit";
		private const string _xml_element_UnitOverrides = "UnitOverrides";
		private const string _xml_element_ExcludedUnits = "ExcludedUnits";

		private const string _json_property_defaultUnit = "defaultUnit";
		private const string _json_property_unitOverrides = "unitOverrides";
		private const string _json_property_excludedUnits = "excludedUnits";

		#endregion Constants

		#region Member Variables

		/// <summary>
		/// Unlike CIMDisplayUnit.WKID, this defaults to 0, and JSON omits it when it is 0.
		/// </summary>
		private int _defaultUnit;
		private CIMDisplayUnit[] _unitOverrides;
		/// <summary>
		/// These are unit codes; nothing here checks that they are distinct or that they exclude
		/// DefaultUnit.
		/// </summary>
		private int[] _excludedUnits;

		#endregion Member Variables

		#region Public Properties

		/// <summary>
		/// The WKID code of the default unit for the category.
		/// </summary>
		public int DefaultUnit
		{
			get
			{
				return _defaultUnit;
			}
			set
			{
				_defaultUnit = value;
				RaisePropertyChanged(_xml_element_DefaultUnit);
			}
		}

		/// <summary>
		/// Optional custom display units for this category.
		/// </summary>
		public CIMDisplayUnit[] UnitOverrides
		{
			get
			{
				return _unitOverrides;
			}
			set
			{
				_unitOverrides = value;
				RaisePropertyChanged(_xml_element_UnitOverrides);
			}
		}

		/// <summary>
		/// Display units to exclude for this category (not advertised in UI).
		/// </summary>
		public int[] ExcludedUnits
		{
			get
			{
				return _excludedUnits;
			}
			set
			{
				_excludedUnits = value;
				RaisePropertyChanged(_xml_element_ExcludedUnits);
			}
		}

		#endregion Public Properties

		#region Protected Methods

		/// <summary>
		/// This is called when the current xml element can't be deserialized by the base class.
		/// By default all elements are handled by the base class. Base classes override
		/// this method and provide a custom deserialization mechanism.
		/// </summary>
		/// <param name="reader">xml input stream</param>
		/// <returns>true if the current element is supported otherwise false.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			else if (reader.Name == _xml_element_DefaultUnit)
			{
				_defaultUnit = reader.ReadBasicElement<System.Int32>();
				return true;
			}
			else if (reader.Name == _xml_element_UnitOverrides)
			{
				// Nested elements are read as full CIMDisplayUnit objects, each going through that
				// class's own reader.
				_unitOverrides = reader.ReadCIMArrayElement<CIMDisplayUnit>();
				return true;
			}
			else if (reader.Name == _xml_element_ExcludedUnits)
			{
				// A plain integer array, read with the simple-array reader rather than the CIM
				// object reader.
				_excludedUnits = reader.ReadCIMSimpleArrayElement<System.Int32>();
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Writes the xml elements of this instance after those of the base class.
		/// </summary>
		/// <param name="writer">xml output stream</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_DefaultUnit, _defaultUnit, false);
			writer.WriteArrayElement(_xml_element_UnitOverrides, _unitOverrides, false);
			writer.WriteArrayElement(_xml_element_ExcludedUnits, _excludedUnits, false);
		}

		#endregion Protected Methods

		#region JSON Serialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The default of 0 matches the field's initial value, so a zero DefaultUnit is left
			// out of the JSON output.
			jObject.AddValueProperty(_json_property_defaultUnit, _defaultUnit, 0, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_unitOverrides, _unitOverrides, settings);
			jObject.AddSimpleArrayProperty(_json_property_excludedUnits, _excludedUnits);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_defaultUnit, ref _defaultUnit);
			jObject.TrySetCIMObjectArrayMember(_json_property_unitOverrides, ref _unitOverrides, settings);
			// A missing key leaves the existing array unchanged, and null stays null.
			jObject.TrySetSimpleArrayMember(_json_property_excludedUnits, ref _excludedUnits);
		}

		//Expose public FromJson/ToJson static methods as syntactic sugar, since ArcGIS.Core
		//doesn't support JsonProperty/SerializationBinder etc. Avoids the need for wrapper methods
		//in Pro and elsewhere. The methods add no new functionality and merely forward onto
		//existing internal serialization/deserialization infrastructure.

		/// <summary>
		/// Populate a CIM instance using a JSON encoded string.
		/// </summary>
		/// <param name="json">JSON encoded string.</param>
		/// <param name="settings">Settings to use to control JSON deserialzation.
		/// This parameter is optional and can be null.</param>
		/// <returns>CIM instance.</returns>
		public static CIMDisplayUnitCategory FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMDisplayUnitCategory>(json, settings);
		}

		/// <summary>
		/// Serialize the CIMDisplayUnitCategory instance as a JSON encoded string.
		/// </summary>
		/// <param name="settings">Settings to use to control JSON serialzation.
		/// This parameter is optional and can be null.</param>
		/// <returns>JSON encoded string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			// Newtonsoft supports a ToJson method on JToken and derived classes. However to be consistent with FromJson we need to
			// implement a static helper due to the fact that we're implementing our own IJsonSerializable implementation.
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Clone the specified instance..
		/// </summary>
		/// <returns>Copy of this CIMDisplayUnitCategory instance.</returns>
		public CIMDisplayUnitCategory Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		#endregion JSON Serialization

		#region Binary Deserialization

		/// <summary>
		/// Deserializes a CIMDisplayUnitCategory.
		/// </summary>
		/// <param name="reader">stream to read from</param>
		/// <remarks>
		/// Call this method to deserialize into a 'shallow copy' (a copy that includes the serializable properties of base
		/// classes in addition to the object itself). This call will dispatch to derived classes so that they are
		/// responsible for deserializing their data members. Derived classes are required to call there base class counterpart.
		/// </remarks>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// Field order must match Serialize: default unit, then overrides, then excluded codes.
			_defaultUnit = reader.ReadInt32();
			BinaryUtil.ReadCIMObjectArray(ref _unitOverrides, reader);
			// Read with the int-array reader while Serialize uses the generic simple-array writer;
			// the two must agree on the layout.
			_excludedUnits = BinaryUtil.ReadIntArray(reader);
		}

		#endregion Binary Deserialization

		#region Binary Serialization

		/// <summary>
		/// Serializes a CIMDisplayUnitCategory.
		/// </summary>
		/// <remarks>
		/// Call this method to serialize into a 'shallow copy' (a copy that includes the serializable properties of base
		/// classes in addition to the object itself). This call will dispatch to derived classes so that they are
		/// responsible for serializing their data members. Derived classes are required to call there base class counterpart.
		/// </remarks>
		/// <param name="writer">writer to write into</param>
		/// <param name="writeCLSID">whether or not to write out the CLSID.</param>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, false);
			writer.Write(_defaultUnit);
			// Each override is written through CIMDisplayUnit.Serialize, so changing that class's
			// binary layout also changes this one.
			BinaryUtil.WriteCIMObjectArray(_unitOverrides, writer);
			BinaryUtil.WriteSimpleArray(_excludedUnits, writer);
		}

		#endregion Binary Serialization

		#region Constructors

		/// <summary>
		/// Create an instance of the CIMDisplayUnitCategory.
		/// </summary>
		public CIMDisplayUnitCategory()
		{
		}

		#endregion Constructors
	}
}
