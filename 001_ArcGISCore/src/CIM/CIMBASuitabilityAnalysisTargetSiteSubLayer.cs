/*
 * Stores a target-site sub-layer for suitability analysis by adding a second data connection and a
 * selected object ID string to the inherited feature-class connection, and carries all of them
 * through XML, JSON and binary forms. Each read and write first delegates to the base class, so
 * inherited members come before this class's two. The binary reader depends on that shared order.
 * Property setters raise change notifications, but the deserializers assign backing fields
 * directly and raise none.
 */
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
	/// Suitability Analysis Web Service Target site subservice derived from CIMBASuitabilityAnalysisSubLayer.
	/// </summary>
	public class CIMBASuitabilityAnalysisTargetSiteSubLayer : CIMBASuitabilityAnalysisSubLayer
	{
		#region Data

		/// <summary>
		/// Explicit target site input
		/// </summary>
		public CIMStandardDataConnection SourceTargetSiteDataConnection
		{
			get
			{
				return _sourceTargetSiteDataConnection;
			}
			set
			{
				// There is no equality check, so assigning the current value again still raises
				// the notification.
				_sourceTargetSiteDataConnection = value;
				RaisePropertyChanged("SourceTargetSiteDataConnection");
			}
		}
		private CIMStandardDataConnection _sourceTargetSiteDataConnection;

		/// <summary>
		/// Explicit Target Site input Object ID
		/// </summary>
		public string SelectedSourceTargetSiteObjectID
		{
			get
			{
				return _selectedSourceTargetSiteObjectID;
			}
			set
			{
				_selectedSourceTargetSiteObjectID = value;
				RaisePropertyChanged("SelectedSourceTargetSiteObjectID");
			}
		}
		private string _selectedSourceTargetSiteObjectID;

		#endregion Data

		#region IXmlSerializable Members

		/// <summary>
		/// Provides the implementation for reading (deserializing) CIMBASuitabilityAnalysisTargetSiteSubLayer XML element.
		/// </summary>
		/// <param name="reader"></param>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at each element, so an element it recognizes,
			// such as FeatureClassDataConnection, is consumed there and never compared against
			// this class's names.
			if (base.ReadXmlElement(reader)) return true;

			if (reader.Name == _xml_element_SourceTargetSiteDataConnection)
			{
				_sourceTargetSiteDataConnection = XmlReaderExtensions.ReadCIMElement<CIMStandardDataConnection>(reader);
				return true;
			}
			if (reader.Name == _xml_element_SelectedSourceTargetSiteObjectID)
			{
				_selectedSourceTargetSiteObjectID = XmlReaderExtensions.ReadBasicElement<string>(reader);
				return true;
			}

			// Returning false reports that neither this class nor its base recognized the element.
			return false;
		}

		// Xml element names
		private const string _xml_element_SourceTargetSiteDataConnection = "SourceTargetSiteDataConnection";
		private const string _xml_element_SelectedSourceTargetSiteObjectID = "SelectedSourceTargetSiteObjectID";

		/// <summary>
		/// Provides the implementation for serializing CIMBASuitabilityAnalysisTargetSiteSubLayer XML element.
		/// </summary>
		/// <param name="writer"></param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements are written first, then the connection, then the object ID. An element
			// may hold either member, since reading matches by name.
			base.WriteXmlElements(writer);
			writer.WriteElement<CIMStandardDataConnection>(_xml_element_SourceTargetSiteDataConnection, SourceTargetSiteDataConnection);
			writer.WriteElement<string>(_xml_element_SelectedSourceTargetSiteObjectID, SelectedSourceTargetSiteObjectID);
		}
		#endregion  IXmlSerializable Members


		#region IJSONSerializable Members
		// JSON member names
		private const string _json_property_sourceTargetSiteDataConnection = "sourceTargetSiteDataConnection";
		private const string _json_property_selectedSourceTargetSiteObjectID = "selectedSourceTargetSiteObjectID";

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddCIMObjectProperty(_json_property_sourceTargetSiteDataConnection, SourceTargetSiteDataConnection, settings);
			jObject.AddValueProperty(_json_property_selectedSourceTargetSiteObjectID, SelectedSourceTargetSiteObjectID, true);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// The base members are filled before this class's two, using the same property names
			// that Serialize writes.
			base.Deserialize(jObject, settings);

			jObject.TrySetCIMObjectMember(_json_property_sourceTargetSiteDataConnection, ref _sourceTargetSiteDataConnection, settings);
			jObject.TrySetSimpleMember(_json_property_selectedSourceTargetSiteObjectID, ref _selectedSourceTargetSiteObjectID);
		}

		/// <summary>
		/// FromJson provides the implementation for creating a CIM object given it json serialization.
		/// </summary>		
		public static new CIMBASuitabilityAnalysisTargetSiteSubLayer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMBASuitabilityAnalysisTargetSiteSubLayer>(json, settings);
		}

		/// <summary>
		/// Serializes this object to Json.
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{			
			return JsonUtils.ToJson(this, settings);
		}		

		/// <summary>
		/// Do a deep clone of this CIMBASuitabilityAnalysisTargetSiteSubLayer.
		/// </summary>
		/// <returns></returns>
		public new CIMBASuitabilityAnalysisTargetSiteSubLayer Clone()
		{
			return ProJsonUtils.Clone<CIMBASuitabilityAnalysisTargetSiteSubLayer>(this);
		}

		#endregion IJSONSerializable Members

		#region IBinarySerializable Members


		/// <summary>
		/// Deserialize this object from the binary reader
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			// The base consumes its fields from the stream first. This class then reads the
			// connection and the string, in the order Serialize writes them, and any reordering on
			// either side misaligns every later read.
			base.Deserialize(reader);

			// The as cast yields null instead of throwing when the object read is not a
			// CIMStandardDataConnection.
			_sourceTargetSiteDataConnection = BinaryUtil.ReadCIMObject(reader) as CIMStandardDataConnection;
			// The size type must match the CharacterCount used by WriteString in Serialize, or the
			// length prefix is read wrongly.
			_selectedSourceTargetSiteObjectID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		}

		#endregion IBinarySerializable Members

		#region IBinarySerializable Members


		/// <summary>
		/// Serialze this object to the binary writer
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the type GUID. Passing false to the base below keeps
			// the base from writing its own GUID, so each object carries one tag, and it is this
			// class's.
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}

			base.Serialize(writer, false);

			// This goes after the base members so that the stream layout matches the read order in
			// Deserialize.
			BinaryUtil.WriteCIMObject(SourceTargetSiteDataConnection, writer);
			BinaryUtil.WriteString(SelectedSourceTargetSiteObjectID, writer, BinaryUtil.StringSizeType.CharacterCount);
		}

		/// <summary>
		/// The new modifier hides the base CLSID, so Serialize tags the stream with this class's
		/// own identifier rather than the base's.
		/// </summary>
		internal static new System.Guid CLSID { get; } = new System.Guid(1846449619, (short)6656, (short)17939,
		(byte)160, (byte)11, (byte)181, (byte)178, (byte)66, (byte)190, (byte)253, (byte)15);

		#endregion IBinarySerializable Members
	}
}
