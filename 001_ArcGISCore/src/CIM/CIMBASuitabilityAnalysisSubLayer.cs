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
	/// Represents a Suitability Analysis Web Service Subservice - There are three web services:
	/// SOURCE PROXIMITY
	/// SELECT SOURCE
	/// TARGET PROXIMITY
	/// </summary>
	public class CIMBASuitabilityAnalysisSubLayer : CIMObject
	{
		#region Data

		/// <summary>
		/// This corresponds to the URL of the MapService derived from the Web sevice URL and the layerName. This CIMInternalDataconnection defines where the MapService can be found(the MapService endpoint used for analysis)
		/// </summary>
		public CIMStandardDataConnection FeatureClassDataConnection
		{
			get
			{
				return _featureClassDataConnection;
			}
			set
			{
				_featureClassDataConnection = value;
				RaisePropertyChanged("FeatureClassDataConnection");
			}
		}
		private CIMStandardDataConnection _featureClassDataConnection;

		#endregion Data

		#region IXmlSerializable Members

		/// <summary>
		/// Provides the implementation for reading (deserializing) CIMBASuitabilityAnalysisSubLayer XML element.
		/// </summary>
		/// <param name="reader"></param>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at each element, so an element name it already
			// handles is never seen here.
			if (base.ReadXmlElement(reader)) return true;

			if (reader.Name == _xml_element_FeatureClassDataConnection)
			{
				_featureClassDataConnection = XmlReaderExtensions.ReadCIMElement<CIMStandardDataConnection>(reader);
				return true;
			}

			// Returning false leaves an unrecognized element to the caller, so a file with unknown
			// elements can still be read.
			return false;
		}

		// Xml element names
		private const string _xml_element_FeatureClassDataConnection = "FeatureClassDataConnection";

		/// <summary>
		/// Provides the implementation for serializing CIMBASuitabilityAnalysisSubLayer XML element.
		/// </summary>
		/// <param name="writer"></param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			// Written after the base elements; a null connection is handed to WriteElement as it
			// stands.
			writer.WriteElement<CIMStandardDataConnection>(_xml_element_FeatureClassDataConnection, FeatureClassDataConnection);
		}
		#endregion  IXmlSerializable Members


		#region IJSONSerializable Members
		// JSON member names
		private const string _json_property_featureClassDataConnection = "featureClassDataConnection";

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// JSON member names are camel case while the XML element names are Pascal case; the
			// two forms are kept apart by these constants.
			jObject.AddCIMObjectProperty(_json_property_featureClassDataConnection, FeatureClassDataConnection, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// When the member is absent from the JSON, the field is left as it was rather than
			// cleared.
			jObject.TrySetCIMObjectMember(_json_property_featureClassDataConnection, ref _featureClassDataConnection, settings);
		}

		/// <summary>
		/// FromJson provides the implementation for creating a CIM object given it json serialization.
		/// </summary>		
		public static new CIMBASuitabilityAnalysisSubLayer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMBASuitabilityAnalysisSubLayer>(json, settings);
		}

		/// <summary>
		/// Serializes this object to Json.
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{			
			return JsonUtils.ToJson(this, settings);
		}		

		/// <summary>
		/// Do a deep clone of this CIMBASuitabilityAnalysisSubLayer.
		/// </summary>
		/// <returns></returns>
		public new CIMBASuitabilityAnalysisSubLayer Clone()
		{
			// The copy is made through the JSON form, so only members written by Serialize survive
			// the clone.
			return ProJsonUtils.Clone<CIMBASuitabilityAnalysisSubLayer>(this);
		}

		#endregion IJSONSerializable Members

		#region IBinarySerializable Members


		/// <summary>
		/// Deserialize this object from the binary reader
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// Reads must follow the order of Serialize exactly. The "as" cast gives null when the
			// stored object is of another type instead of throwing.
			_featureClassDataConnection = BinaryUtil.ReadCIMObject(reader) as CIMStandardDataConnection;
		}

		#endregion IBinarySerializable Members

		#region IBinarySerializable Members


		/// <summary>
		/// Serialze this object to the binary writer
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// A caller that already wrote the type identifier passes false, so the identifier
			// appears once and only for the most derived type.
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}

			// False is passed so the base class does not write its own identifier in front of
			// these fields.
			base.Serialize(writer, false);

			BinaryUtil.WriteCIMObject(FeatureClassDataConnection, writer);
		}

		/// <summary>
		/// This identifier marks the type in the binary form; changing it stops earlier binary data
		/// from mapping to this class.
		/// </summary>
		internal static System.Guid CLSID { get; } = new System.Guid(2300306902U, (ushort)21233, (ushort)19261,
		(byte)191, (byte)16, (byte)79, (byte)104, (byte)242, (byte)198, (byte)247, (byte)243);

		#endregion IBinarySerializable Members
	}
}
