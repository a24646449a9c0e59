using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using ArcGIS.Core.Internal.CIM; 
using System.Xml;




namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Represents a bathymetry area of interest. 
	/// </summary>
	[JsonConverter(typeof(Newtonsoft.Json.Converters.CustomCreationConverter<CIMBAAreaOfInterest>))]
	[CIMInternalInfo("ModelServices.CIMBAAreaOfInterest")]
	public class CIMBAAreaOfInterest : CIMObject
	{
		private const string _xml_element_AreaOfInterestDataConnection = "AreaOfInterestDataConnection";
		private const string _json_property_areaOfInterestDataConnection = "areaOfInterestDataConnection";
		
		private CIMStandardDataConnection _areaOfInterestDataConnection;
		
		private const string _xml_element_AreaOfInterestItems = "AreaOfInterestItems";
		private const string _json_property_areaOfInterestItems = "areaOfInterestItems";
		private CIMBAAreaOfInterestItem[] _areaOfInterestItems;
		
		/// <summary>
		/// Gets or sets source of Area of Interest
		/// </summary>
		[CIMProperty]
		public CIMStandardDataConnection AreaOfInterestDataConnection
		{
			get
			{
				return _areaOfInterestDataConnection;
			}
			set
			{
				_areaOfInterestDataConnection = value;
				RaisePropertyChanged(_xml_element_AreaOfInterestDataConnection);
			}
		}
		
		/// <summary>
		/// Gets or sets areas of interest.
		/// </summary>
		[CIMProperty(CIMPropertyFlags.ArrayValueType)]
		public CIMBAAreaOfInterestItem[] AreaOfInterestItems
		{
			get
			{
				return _areaOfInterestItems;
			}
			set
			{
				_areaOfInterestItems = value;
				RaisePropertyChanged(_xml_element_AreaOfInterestItems);
			}
		}		
		#region CIMObject Overrides

		///<summary>
		///When overridden in a derived class, reads an element of the XML input stream.
		///</summary>
		///<param name="reader">The <see cref="T:System.Xml.XmlReader"></see> stream from which the object is deserialized.</param>
		///<returns>
		///<para>
		///If a property or element was read, true;page otherwise false.
		///</para>
		///</returns>
		///
		///<remarks>
		///<para>Note to implementors: Read or Skip to collect data for your xml element, but do not further advance the reader. </para>
		///</remarks>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			
			if (reader.Name == _xml_element_AreaOfInterestDataConnection)
			{
				_areaOfInterestDataConnection = XmlReaderExtensions.ReadCIMElement<CIMStandardDataConnection>(reader);
				return true;
			}
			
			if (reader.Name == _xml_element_AreaOfInterestItems)
			{
				// Each item in the array is read as a full CIM element.
				_areaOfInterestItems = XmlReaderExtensions.ReadCIMArrayElement<CIMBAAreaOfInterestItem>(reader);
				return true;
			}
			
			
			return false;
		}

		///<summary>
		///When overridden in a derived class, writes to XML attributes and elements.
		///</summary>
		///<param name="writer">The writer.</param>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			XmlWriterExtensions.WriteElement<CIMStandardDataConnection>(writer, _xml_element_AreaOfInterestDataConnection, _areaOfInterestDataConnection, false);			
			XmlWriterExtensions.WriteArrayElement<CIMBAAreaOfInterestItem>(writer, _xml_element_AreaOfInterestItems, _areaOfInterestItems, false);
		}

		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			
			// JSON names are fixed literals here rather than derived from the XML names, so
			// renaming an XML constant does not change the JSON keys.
			jObject.AddCIMObjectProperty(_json_property_areaOfInterestDataConnection, _areaOfInterestDataConnection, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_areaOfInterestItems, _areaOfInterestItems, settings);			
		}

		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			
			jObject.TrySetCIMObjectMember(_json_property_areaOfInterestDataConnection, ref _areaOfInterestDataConnection, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_areaOfInterestItems, ref _areaOfInterestItems, settings);			
		}
		
		public static CIMBAAreaOfInterest FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMBAAreaOfInterest>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		#endregion 
		/// <summary>
		/// The copy is made by a JSON round trip, so only members handled by the JSON methods above
		/// carry over into the clone.
		/// </summary>
		public CIMBAAreaOfInterest Clone()
		{
			return ProJsonUtils.Clone<CIMBAAreaOfInterest>(this);
		}
		
		// class used by Core
		internal static Guid CLSID { get; } = new Guid("EC85F650-A430-4CA5-95B9-D76E32548BA5");
		internal override void Deserialize(BinaryReader reader)
		{
			// Read order must mirror Serialize exactly: base data, then the connection, then the
			// item array. Reordering either method breaks existing binary data.
			base.Deserialize(reader);
			
			// A stored object that is not a CIMStandardDataConnection becomes null here instead of
			// raising an error.
			this._areaOfInterestDataConnection = BinaryUtil.ReadCIMObject(reader) as CIMStandardDataConnection;
			BinaryUtil.ReadCIMObjectArray(ref _areaOfInterestItems, reader);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// When this object is embedded, the caller may have written the type id already and
			// passes false. The base call always passes false so the id appears at most once.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);		
			
			base.Serialize(writer, false);
			
			BinaryUtil.WriteCIMObject(_areaOfInterestDataConnection, writer); 
			BinaryUtil.WriteCIMObjectArray(_areaOfInterestItems, writer);
		}
	}
}
