/*
 * Describes a raster dimensional definition as a variable name, a dimension name and two double
 * arrays of minimum and maximum values, and carries them through XML, JSON and binary persistence.
 * Each property setter stores the value and then raises a change notification. The read paths
 * write straight into the backing fields, so loading raises no notifications. Each writer emits
 * the base class's data first and then the four fields in one fixed order. The binary reader must
 * consume them in that same order, while XML reading matches elements by name.
 */
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	public class CIMRasterDimensionalDefinition : CIMObject
	{
		#region Fields

		/// <summary>
		/// The XML element names double as the property names passed to RaisePropertyChanged, so
		/// renaming one changes both the XML format and the name carried by the notification.
		/// </summary>
		private const string _xml_element_VariableName = @"VariableName";
		private const string _xml_element_DimensionName = @"DimensionName";
		private const string _xml_element_MinimumValues = @"MinimumValues";
		private const string _xml_element_MaximumValues = @"MaximumValues";

		/// <summary>
		/// The JSON property names are camel-case forms of the XML names; JSON already written
		/// under an old name would no longer be matched if one of these changes.
		/// </summary>
		private const string _json_property_variableName = @"variableName";
		private const string _json_property_dimensionName = @"dimensionName";
		private const string _json_property_minimumValues = @"minimumValues";
		private const string _json_property_maximumValues = @"maximumValues";

		private string _variableName;
		private string _dimensionName;
		private double[] _minimumValues;
		private double[] _maximumValues;
		#endregion Fields

		#region Properties

		/// <summary>
		/// This type's fixed class identifier, written ahead of the binary payload when Serialize
		/// is called with writeCLSID true, so it has to stay the same for existing binary data to
		/// line up with this type.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("4B4B47A1-6F53-4EF7-B7A6-C86F6DA19B9D");

		public string VariableName
		{
			get
			{
				return _variableName;
			}
			set
			{
				_variableName = value;
					RaisePropertyChanged(_xml_element_VariableName);
			}
		}

		public string DimensionName
		{
			get
			{
				return _dimensionName;
			}
			set
			{
				_dimensionName = value;
					RaisePropertyChanged(_xml_element_DimensionName);
			}
		}

		/// <summary>
		/// The getter hands out the stored array itself, so changing its elements alters this
		/// object without any change notification; only assigning a new array through the setter
		/// notifies.
		/// </summary>
		public double[] MinimumValues
		{
			get
			{
				return _minimumValues;
			}
			set
			{
				_minimumValues = value;
					RaisePropertyChanged(_xml_element_MinimumValues);
			}
		}

		public double[] MaximumValues
		{
			get
			{
				return _maximumValues;
			}
			set
			{
				_maximumValues = value;
					RaisePropertyChanged(_xml_element_MaximumValues);
			}
		}
		#endregion Properties

		#region Read-Write
		/// <summary>
		/// Each element is offered to the base class first. True means the element was consumed;
		/// false means neither the base nor this class recognized its name. Values are assigned to
		/// the fields, bypassing the setters.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

		   if (reader.Name == _xml_element_VariableName)
			{
				_variableName = reader.ReadBasicElement<String>();
				return true;
			}
			if (reader.Name == _xml_element_DimensionName)
			{
				_dimensionName = reader.ReadBasicElement<String>();
				return true;
			}
			if (reader.Name == _xml_element_MinimumValues)
			{
				_minimumValues = reader.ReadCIMSimpleArrayElement<Double>();
				return true;
			}
			if (reader.Name == _xml_element_MaximumValues)
			{
				_maximumValues = reader.ReadCIMSimpleArrayElement<Double>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_VariableName, _variableName);
			writer.WriteElement(_xml_element_DimensionName, _dimensionName);
			writer.WriteArrayElement(_xml_element_MinimumValues, _minimumValues);
			writer.WriteArrayElement(_xml_element_MaximumValues, _maximumValues);
		}

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			 base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_variableName, _variableName, true);
			jObject.AddValueProperty(_json_property_dimensionName, _dimensionName, true);
			jObject.AddSimpleArrayProperty(_json_property_minimumValues, _minimumValues);
			jObject.AddSimpleArrayProperty(_json_property_maximumValues, _maximumValues);
		}

		/// <summary>
		/// The fields are passed by ref, so the helpers set them directly and no change
		/// notification is raised during loading.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_variableName, ref _variableName);
			jObject.TrySetSimpleMember(_json_property_dimensionName, ref _dimensionName);
			jObject.TrySetSimpleArrayMember(_json_property_minimumValues, ref _minimumValues);
			jObject.TrySetSimpleArrayMember(_json_property_maximumValues, ref _maximumValues);
		}

		public static CIMRasterDimensionalDefinition FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMRasterDimensionalDefinition>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMRasterDimensionalDefinition Clone()
		{
			return ProJsonUtils.Clone<CIMRasterDimensionalDefinition>(this);
		}

		/// <summary>
		/// Reads the base data and then the two strings and two arrays in exactly the order
		/// Serialize writes them, with the same CharacterCount string size type; a change to either
		/// order or size type on one side only would misalign every later value.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			_variableName = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_dimensionName = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_minimumValues = reader.ReadDoubleArray();
			_maximumValues = reader.ReadDoubleArray();
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}

			// The base is told not to write an identifier of its own, so at most this type's CLSID
			// precedes the data.
			base.Serialize(writer, false);

			BinaryUtil.WriteString(_variableName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_dimensionName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteSimpleArray(_minimumValues, writer);
			BinaryUtil.WriteSimpleArray(_maximumValues, writer);
		}
		#endregion Read=Write
	}
}
