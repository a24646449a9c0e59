#nullable disable

using System;
using System.Xml;
using System.Runtime.InteropServices;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;



namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Represents a variable-based criterion for site suitability analysis.
	/// </summary>
	public class CIMBAVariableBasedCriterion : CIMBASuitabilityAnalysisCriterion
	{
		#region Data

		/// <summary>
		/// Data source for the variable-based criterion.
		/// </summary>
		public string DataSource
		{
			get
			{
				return _dataSource;
			}
			set
			{
				_dataSource = value;
				RaisePropertyChanged("DataSource");
			}
		}
		private string _dataSource;

		/// <summary>
		/// Name of the variable.
		/// </summary>
		public string Variable
		{
			get
			{
				return _variable;
			}
			set
			{
				_variable = value;
				RaisePropertyChanged("Variable");
			}
		}
		private string _variable;

		#endregion Data

		#region IXmlSerializable Members

		/// <summary>
		/// Provides the implementation for reading (deserializing) CIMBAVariableBasedCriterion XML element.
		/// </summary>
		/// <param name="reader"></param>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base criterion reads its own elements first; these names must stay distinct from
			// them.
			if (base.ReadXmlElement(reader)) return true;

			if (reader.Name == _xml_element_DataSource)
			{
				_dataSource = XmlReaderExtensions.ReadBasicElement<string>(reader);
				return true;
			}
			if (reader.Name == _xml_element_Variable)
			{
				_variable = XmlReaderExtensions.ReadBasicElement<string>(reader);
				return true;
			}

			// Unknown elements are returned to the caller unhandled.
			return false;
		}

		// Xml element names
		private const string _xml_element_DataSource = "DataSource";
		private const string _xml_element_Variable = "Variable";

		/// <summary>
		/// Provides the implementation for serializing CIMBAVariableBasedCriterion XML element.
		/// </summary>
		/// <param name="writer"></param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement<string>(_xml_element_DataSource, DataSource);
			// Both strings are written in the same order as in the binary form: data source, then
			// variable.
			writer.WriteElement<string>(_xml_element_Variable, Variable);
		}
		#endregion  IXmlSerializable Members


		#region IJSONSerializable Members
		// JSON member names
		private const string _json_property_dataSource = "dataSource";
		private const string _json_property_variable = "variable";

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_dataSource, DataSource, true);
			// Both members are written as plain JSON values with the flag true.
			jObject.AddValueProperty(_json_property_variable, Variable, true);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_dataSource, ref _dataSource);
			// Each missing member leaves its field as it was, so a partial JSON object changes
			// only the members it contains.
			jObject.TrySetSimpleMember(_json_property_variable, ref _variable);
		}

		/// <summary>
		/// FromJson provides the implementation for creating a CIM object given it json serialization.
		/// </summary>		
		public static new CIMBAVariableBasedCriterion FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMBAVariableBasedCriterion>(json, settings);
		}

		/// <summary>
		/// Serializes this object to Json.
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{			
			return JsonUtils.ToJson(this, settings);
		}		

		/// <summary>
		/// Do a deep clone of this CIMBAVariableBasedCriterion.
		/// </summary>
		/// <returns></returns>
		public new CIMBAVariableBasedCriterion Clone()
		{
			// The copy goes through JSON, so inherited criterion members are copied only as far as
			// the base Serialize writes them.
			return ProJsonUtils.Clone<CIMBAVariableBasedCriterion>(this);
		}

		#endregion IJSONSerializable Members

		#region IBinarySerializable Members


		/// <summary>
		/// Deserialize this object from the binary reader
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// The data source is read before the variable; the order must match Serialize, or the
			// two strings swap.
			_dataSource = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_variable = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		}

		#endregion IBinarySerializable Members

		#region IBinarySerializable Members


		/// <summary>
		/// Serialze this object to the binary writer
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}

			// False keeps the base class from writing its own identifier after this type's
			// identifier.
			base.Serialize(writer, false);

			BinaryUtil.WriteString(DataSource, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(Variable, writer, BinaryUtil.StringSizeType.CharacterCount);
		}

		/// <summary>
		/// Marks this type in the binary form, so changing it breaks reading of existing binary
		/// data.
		/// </summary>
		internal static System.Guid CLSID { get; } = new System.Guid(1562925374U, (ushort)33520, (ushort)16530,
		(byte)169, (byte)44, (byte)171, (byte)23, (byte)183, (byte)36, (byte)132, (byte)167);

		#endregion IBinarySerializable Members
	}
}
