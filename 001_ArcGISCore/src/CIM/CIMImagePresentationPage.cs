/*
 * Holds two strings and a fit-type enum for a presentation page, and carries them through property
 * setters, XML, JSON and a binary stream. Each format handler lets the base class do its part
 * first, then handles the three fields in one fixed order: image URI, source URL, fit type. The
 * readers assign the backing fields directly, so loading raises no change notifications. The
 * public setters do notify, using the XML element name as the property name.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml.Serialization;

namespace ArcGIS.Core.CIM
{
    public class CIMImagePresentationPage : CIMPresentationPage
	{
		/// <summary>
		/// These XML element names double as the property names passed to RaisePropertyChanged, so
		/// renaming one changes both the XML tag and the notified property name.
		/// </summary>
		private const string _xml_element_ImageURI = "ImageURI";
		private const string _xml_element_SourceURL = "SourceURL";
		private const string _xml_element_FitType = "FitType";

		/// <summary>
		/// Deserialize looks values up by these same keys, so Serialize and Deserialize must keep
		/// them in step.
		/// </summary>
		private const string _json_property_imageURI = "imageURI";
		private const string _json_property_sourceURL = "sourceURL";
		private const string _json_property_fitType = "fitType";

		private string _imageURI ;

		private string _sourceURL ;

		private PresentationMediaContentFitType _fitType ;

		public string ImageURI
		{
			get { return _imageURI; }
			set
			{
				_imageURI = value;
				RaisePropertyChanged(_xml_element_ImageURI);
			}
		}

		public string SourceURL
		{
			get { return _sourceURL; }
			set
			{
				_sourceURL = value;
				RaisePropertyChanged(_xml_element_SourceURL);
			}
		}

		public PresentationMediaContentFitType FitType
		{
			get { return _fitType; }
			set
			{
				_fitType = value;
				RaisePropertyChanged(_xml_element_FitType);
			}
		}

		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// The base class gets the first chance at each element. Only if it does not claim the
			// element are this class's names checked. Returning false tells the caller the element
			// was not consumed here.
			if (base.ReadXmlElement(reader))
				return true;
			
			if (reader.Name == _xml_element_ImageURI)
			{
				_imageURI = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
				return true;
			}

			if (reader.Name == _xml_element_SourceURL)
			{
				_sourceURL = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
				return true;
			}

			if (reader.Name == _xml_element_FitType)
			{
				_fitType = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<PresentationMediaContentFitType>(reader);
				return true;
			}
					
			return false;
		}

		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// ReadXmlElement matches elements by name, so reading does not depend on this write
			// order, unlike the binary form.
			base.WriteXmlElements(writer);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_ImageURI, _imageURI, false);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_SourceURL, _sourceURL, false);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<PresentationMediaContentFitType>(writer, _xml_element_FitType, _fitType, false);
		}

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_imageURI, _imageURI, true);
			ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_sourceURL, _sourceURL, true);
			// The enum is written as its member name rather than its number, and TrySetEnumMember
			// reads it back from that form.
			jObject[_json_property_fitType] = _fitType.ToString();
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_imageURI, ref _imageURI);
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_sourceURL, ref _sourceURL);
			ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetEnumMember<PresentationMediaContentFitType>(jObject, _json_property_fitType, ref _fitType);
		}

		/// <summary>
		/// Populates an instance using the contents of a JSON string
		/// </summary>
		/// <param name="json">The JSON string</param>
		/// <param name="settings">For future use</param>
		/// <returns>A new instance if the json was deserialized properly, otherwise returns a null reference</returns>
		public static CIMImagePresentationPage FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMImagePresentationPage>(json, settings);
		}
		/// <summary>
		/// Serializes this instance of object into JSON
		/// </summary>
		/// <param name="settings">For future use</param>
		/// <returns></returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Performs a deep copy of this object
		/// </summary>
		/// <returns>A new instance whose values match this instance</returns>
		public CIMImagePresentationPage Clone()
		{
			return ProJsonUtils.Clone<CIMImagePresentationPage>(this);
		}

		 // Binary Support
internal static Guid CLSID { get; } = new Guid(0x0347DBD0,0xDFE4,0x4704,0xA6,0xBE,0x45,0xFF,0xD9,0x30,0xA8,0x3F);

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			 // Fields must be read in exactly the order Serialize writes them, after the base
			 // fields. Any mismatch would shift every later read in the stream.
			 _imageURI = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString( reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			 _sourceURL = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString( reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			 // The cast does no range check, so an Int32 of 2 in the stream becomes the member
			 // with underlying value 2 whether or not such a member is defined.
			 _fitType =  (PresentationMediaContentFitType)reader.ReadInt32();
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The type GUID is written only at the outermost call. Because base.Serialize gets
			// false, the stream carries a single GUID, for this concrete type, ahead of the base
			// and derived fields.
			if (writeCLSID)
				ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString( _imageURI, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString( _sourceURL, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			// Convert.ToInt32 yields the enum's underlying integer, matching the ReadInt32 in
			// Deserialize.
			writer.Write(Convert.ToInt32(_fitType));
		}

	}
}
