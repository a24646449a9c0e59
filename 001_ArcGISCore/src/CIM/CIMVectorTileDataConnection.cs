using System;
using System.Linq;
using System.Xml;

using Newtonsoft.Json.Linq;

using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <remarks>
	/// This CIM class inherits from <see cref="CIMDataConnection"/> .
	/// </remarks>
	public class CIMVectorTileDataConnection : CIMDataConnection
	{
		#region Constructors
		public CIMVectorTileDataConnection() : base() { }
		#endregion

		internal new static Guid CLSID
		{ get; } = new Guid(0x1CECA8E1, 0x877E, 0x4774, 0xB9, 0xFD, 0x77, 0x0, 0xB4, 0xCF, 0x26, 0xA8);

		#region XML Constants

		private const string _xml_element_CustomParameters = "CustomParameters";
		private const string _xml_element_URI = "URI";
		private const string _xml_element_ResourcesURI = "ResourcesURI";

		#endregion

		#region JSON Constants

		private const string _json_property_customParameters = "customParameters";
		private const string _json_property_uRI = "uRI";
		private const string _json_property_resourcesURI = "resourcesURI";

		#endregion

		#region Properties & Fields

		#region CustomParameters

		private CIMStringMap[] _customParameters;
		public CIMStringMap[] CustomParameters
		{
			get
			{
				return _customParameters;
			}
			set
			{
				_customParameters = value;
				RaisePropertyChanged(_xml_element_CustomParameters);
			}
		}

		#endregion

		#region URI

		private string _uRI;
		public string URI
		{
			get
			{
				return _uRI;
			}
			set
			{
				_uRI = value;
				RaisePropertyChanged(_xml_element_URI);
			}
		}

		#endregion

		#region ResourcesURI

		private string _resourcesURI;
		public string ResourcesURI
		{
			get
			{
				return _resourcesURI;
			}
			set
			{
				_resourcesURI = value;
				RaisePropertyChanged(_xml_element_ResourcesURI);
			}
		}

		#endregion

		#endregion

		#region Methods

		#region XML

		#region Reading

		/// <summary>
		/// Method that should be overriden to allow a concrete class reads its schema
		/// </summary>
		/// <returns>true if the reader completely consumed its element; false if the element was not recognized by the concrete class</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// The base class is given the first chance at each element; only names it leaves
			// unconsumed are checked here.
			Boolean result = base.ReadXmlElement(reader);

			if (result)
				return true;

			if (reader.Name == _xml_element_CustomParameters)
			{
				// CustomParameters is read as an array of CIMStringMap elements in a single call,
				// which consumes the whole wrapping element.
				_customParameters = reader.ReadCIMArrayElement<CIMStringMap>();
				return true;
			}
			if (reader.Name == _xml_element_URI)
			{
				_uRI = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_ResourcesURI)
			{
				_resourcesURI = reader.ReadBasicElement<string>();
				return true;
			}

			// If the object itself didn;t recognize this current XML element, return false for the caller  to handle it
			return false;
		}

		#endregion

		#region Writing

		/// <summary>
		/// Method that should be overriden by concrete classes to allow them write their schema
		/// </summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteArrayElement<CIMStringMap>(_xml_element_CustomParameters, _customParameters);
			writer.WriteElement<string>(_xml_element_URI, _uRI);
			writer.WriteElement<string>(_xml_element_ResourcesURI, _resourcesURI);
		}

		#endregion

		#endregion
		#region JSON

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// The array is written as nested objects using the same settings that apply to the
			// parent.
			jObject.AddCIMObjectArrayProperty(_json_property_customParameters, _customParameters, settings);
			jObject.AddValueProperty(_json_property_uRI, _uRI);
			jObject.AddValueProperty(_json_property_resourcesURI, _resourcesURI);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// When the property is absent, _customParameters keeps its current value, which is
			// null for a new instance.
			jObject.TrySetCIMObjectArrayMember<CIMStringMap>(_json_property_customParameters, ref _customParameters, settings);
			jObject.TrySetSimpleMember<string>(_json_property_uRI, ref _uRI);
			jObject.TrySetSimpleMember<string>(_json_property_resourcesURI, ref _resourcesURI);
		}

		/// <summary>
		/// Constructs a new instance of <see cref="CIMVectorTileDataConnection"/> from a JSON string.
		/// </summary>
		/// <param name="json">The JSON string.</param>
		/// <returns>
		/// A new instance of <see cref="CIMVectorTileDataConnection"/>
		/// </returns>
		public new static CIMVectorTileDataConnection FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMVectorTileDataConnection>(json, settings);
		}

		/// <summary>
		/// Converts the instance to a JSON string representation.
		/// </summary>
		/// <param name="settings">The <see cref="JsonSerializationSettings"/> to use.</param>
		/// <returns>The JSON string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Performs a deep copy of this instance.
		/// </summary>
		/// <returns>The clone.</returns>
		public new CIMVectorTileDataConnection Clone()
		{
			return ProJsonUtils.Clone<CIMVectorTileDataConnection>(this);
		}

		#endregion
		#region Binary

		#region Reading

		/// <summary>
		/// Virtual method to permit a concrete class to read its schema
		/// </summary>
		/// <param name="reader">The binary reader</param>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			// Read order must mirror Serialize: base fields first, then the parameter array, then
			// URI and ResourcesURI.
			base.Deserialize(reader);

			// The array is filled through a ref parameter, not returned, so the field is assigned
			// inside the helper.
			BinaryUtil.ReadCIMObjectArray<CIMStringMap>(ref _customParameters, reader);
			_uRI = BinaryUtil.ReadString(reader);
			_resourcesURI = BinaryUtil.ReadString(reader);
		}

		#endregion

		#region Writing

		/// <summary>
		/// Writes the schema for this type to the binary file
		/// </summary>
		/// <param name="writer">An open binary stream positioned at the correct byte position</param>
		/// <param name="writeCLSID">if set to <c>true</c> this should be the first method call writing this instance</param>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, writeCLSID: false);

			// The array helper writes its own length or null information, which ReadCIMObjectArray
			// relies on to know where URI begins.
			BinaryUtil.WriteCIMObjectArray<CIMStringMap>(_customParameters, writer);
			BinaryUtil.WriteString(_uRI, writer);
			BinaryUtil.WriteString(_resourcesURI, writer);
		}

		#endregion

		#endregion
		#endregion
	}
}
