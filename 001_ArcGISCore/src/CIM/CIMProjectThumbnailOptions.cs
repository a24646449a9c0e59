using System;
using System.Linq;
using System.Xml;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
namespace ArcGIS.Core.CIM
{
	/// <summary>
	///Project Thumbnail options.
	/// <para>Language: C# (.net framework 4.6+)</para>
	/// </summary>
	public  class CIMProjectThumbnailOptions: CIMObject
	{		
		#region Private Fields

		private const string _xml_element_GenerationMethod = "GenerationMethod";
		private const string _xml_element_AutomaticGenerationSource = "AutomaticGenerationSource";
		private const string _xml_element_MapURI = "MapURI";

		private const string _json_property_generationMethod = "generationMethod";
		private const string _json_property_automaticGenerationSource = "automaticGenerationSource";
		private const string _json_property_mapURI = "mapURI";

		private ProjectThumbnailGenerationMethod _generationMethod;
		private ProjectThumbnailAutomaticGenerationSource _automaticGenerationSource;
		private string _mapURI;
		
		#endregion Private Fields

		#region Public Properties

		/// <summary>
		///Gets or sets the generation method.
		/// <para>Language: C# (.net framework 4.6+)</para>
		/// </summary>
		public ProjectThumbnailGenerationMethod GenerationMethod
		{
			get { return _generationMethod; }
			set
			{
				_generationMethod = value;
				RaisePropertyChanged(_xml_element_GenerationMethod);
			}
		}

		/// <summary>
		///Gets or sets the automatic generation source.
		/// <para>Language: C# (.net framework 4.6+)</para>
		/// </summary>
		public ProjectThumbnailAutomaticGenerationSource AutomaticGenerationSource
		{
			get { return _automaticGenerationSource; }
			set
			{
				_automaticGenerationSource = value;
				RaisePropertyChanged(_xml_element_AutomaticGenerationSource);
			}
		}

		/// <summary>
		///Gets or sets the map URI to use to generate the thumbnail.
		/// <para>Language: C# (.net framework 4.6+)</para>
		/// </summary>
		public string MapURI
		{
			get { return _mapURI; }
			set
			{
				_mapURI = value;
				RaisePropertyChanged(_xml_element_MapURI);
			}
		}
		#endregion Public Properties

		#region Overrides
		/// <summary>
		///Reads a property of this instance when deserializing from CIM XML.
		/// <para>Language: C# (.net framework 4.6+)</para>
		/// </summary>
		/// <returns>Success.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class is asked first; only names it does not handle reach the checks below.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_GenerationMethod)
			{ 
				_generationMethod = reader.ReadBasicElement<ProjectThumbnailGenerationMethod>();
				return true;
			}

			if (reader.Name == _xml_element_AutomaticGenerationSource)
			{ 
				_automaticGenerationSource = reader.ReadBasicElement<ProjectThumbnailAutomaticGenerationSource>();
				return true;
			}

			if (reader.Name == _xml_element_MapURI)
			{ 
				_mapURI = reader.ReadBasicElement<String>();
				return true;
			}
			return false;
		}

		/// <summary>
		///Writes the properties of this instance to CIM XML.
		/// <para>Language: C# (.net framework 4.6+)</para>
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements are written first, then the two enums and the map URI in this order.
			base.WriteXmlElements(writer);
			writer.WriteElement<ProjectThumbnailGenerationMethod>(_xml_element_GenerationMethod, _generationMethod, false);
			writer.WriteElement<ProjectThumbnailAutomaticGenerationSource>(_xml_element_AutomaticGenerationSource, _automaticGenerationSource, false);
			writer.WriteElement<String>(_xml_element_MapURI, _mapURI, false);
		}
		#endregion Overrides

		#region Internal Members
	
		/// <summary>
		///Serializes this object to the specified JObject.
		/// <para>Language: C# (.net framework 4.6+)</para>
		/// </summary>
		/// <param name="jObject">[Required] The JObject to serialize to.</param>
		/// <param name="settings">Json serialization settings controlling output format.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings) 
		{ 
			base.Serialize(jObject, settings); 
			// The enums are written as their member names, so renaming a member changes the JSON
			// and older files may no longer match on read.
			jObject[_json_property_generationMethod] = _generationMethod.ToString(); 
			jObject[_json_property_automaticGenerationSource] = _automaticGenerationSource.ToString(); 
			jObject.AddValueProperty(_json_property_mapURI, _mapURI, true); 
		}

		/// <summary>
		///Deserializes from the specified JObject.
		/// <para>Language: C# (.net framework 4.6+)</para>
		/// </summary>
		/// <param name="jObject">[Required] The JObject to deserialize from.</param>
		/// <param name="settings">Json deserialization settings controlling input format.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings) 
		{ 
			base.Deserialize(jObject, settings); 
			// Enum values are read back by name, so the names written above must stay the same.
			jObject.TrySetEnumMember<ProjectThumbnailGenerationMethod>(_json_property_generationMethod, ref _generationMethod); 
			jObject.TrySetEnumMember<ProjectThumbnailAutomaticGenerationSource>(_json_property_automaticGenerationSource, ref _automaticGenerationSource); 
			jObject.TrySetSimpleMember<string>(_json_property_mapURI, ref _mapURI); 
		}
 
/// <summary>
///Deserializes a JSON string into a CIMProjectThumbnailOptions instance.
/// <para>Language: C# (.net framework 4.6+)</para>
/// </summary>
/// <param name="json">A JSON string.</param>
/// <param name="settings">Json deserialization settings controlling input format.</param>
/// <returns>A new CIMProjectThumbnailOptions instance .</returns>
public static CIMProjectThumbnailOptions FromJson(string json, JsonDeserializationSettings settings = null)
			{
				return JsonUtils.FromJson<CIMProjectThumbnailOptions>(json, settings);
			}

/// <summary>
///Returns a JSON string of this instance.
/// <para>Language: C# (.net framework 4.6+)</para>
/// </summary>
/// <param name="settings">Json serialization settings controlling output format.</param>
/// <returns>A JSON string representation of this instance.</returns>
public override string ToJson(JsonSerializationSettings settings = null)
			{
				return JsonUtils.ToJson(this, settings);
			}

/// <summary>
///Returns a new instance that is clone of this instance.
/// <para>Language: C# (.net framework 4.6+)</para>
/// </summary>
/// <returns>The clone.</returns>
public CIMProjectThumbnailOptions Clone()
			{
				// The copy goes through JSON, so it holds only what the JSON methods write and
				// read.
				return ProJsonUtils.Clone<CIMProjectThumbnailOptions>(this);
			}
		#endregion Internal Members

		#region Binary Serialization

		/// <summary>
		/// The two enums are stored as raw 32-bit integers in this order, followed by the map URI;
		/// Serialize must keep the same order.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// The cast does not check the value, so an integer with no matching enum member still
			// loads as that number.
			_generationMethod = (ProjectThumbnailGenerationMethod)reader.ReadInt32();
			_automaticGenerationSource = (ProjectThumbnailAutomaticGenerationSource)reader.ReadInt32();
			_mapURI = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if(writeCLSID)
			BinaryUtil.WriteGuid(CIMProjectThumbnailOptions.CLSID, writer);
			base.Serialize(writer, false);
			// Convert.ToInt32 writes the enum's numeric value, so renumbering an enum member
			// changes what existing binary data means.
			writer.Write(Convert.ToInt32(_generationMethod));
			writer.Write(Convert.ToInt32(_automaticGenerationSource));
			BinaryUtil.WriteString(_mapURI, writer, BinaryUtil.StringSizeType.CharacterCount);
		}

		/// <summary>
		/// This GUID tags the type in the binary stream, so changing it makes existing binary data
		/// unreadable as this class.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(2943754171u, 62017, 19078, 159, 38, 52, 158, 3, 142, 164, 173);

		#endregion Binary Serialization
	}
}
