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
	/// Represents a Bathymetry area of interest item.
	/// </summary>
	[JsonConverter(typeof(Newtonsoft.Json.Converters.CustomCreationConverter<CIMBAAreaOfInterestItem>))]
	[CIMInternalInfo("ModelServices.CIMBAAreaOfInterestItem")]
	public class CIMBAAreaOfInterestItem : CIMObject
	{
		private const string _xml_element_Name = "Name";
		private const string _json_property_name = "name";
		
		private string _name;
		
		/// <summary>
		/// Gets or sets the name of the Element.
		/// </summary>
		[CIMProperty]
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
				RaisePropertyChanged(_xml_element_Name);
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
			
			if (reader.Name == _xml_element_Name)
			{
				_name = XmlReaderExtensions.ReadBasicElement<string>(reader);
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

			XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Name, _name, false);
		}

		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			
			// The third argument is passed as true here, unlike the default-value overloads used
			// for numeric members elsewhere.
			jObject.AddValueProperty(_json_property_name, _name, true);			
		}

		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			
			jObject.TrySetSimpleMember(_json_property_name, ref _name);			
		}
		
		public static CIMBAAreaOfInterestItem FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMBAAreaOfInterestItem>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		#endregion 
		/// <summary>
		/// The clone is produced through JSON, so it holds only what ToJson writes, which here is
		/// the name.
		/// </summary>
		public CIMBAAreaOfInterestItem Clone()
		{
			return ProJsonUtils.Clone<CIMBAAreaOfInterestItem>(this);
		}
		
		// class used by Core
		internal static Guid CLSID { get; } = new Guid("D9855444-C3A2-42CC-9609-9135F2148318");
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			
			// The string is read with a character-count prefix, which must match the size type
			// used in Serialize. A mismatch would misread every following byte.
			this._name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The type id is skipped when the caller has already written it, as with items written
			// inside an array.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);		
			
			base.Serialize(writer, false);

			BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
		}
	}
}
