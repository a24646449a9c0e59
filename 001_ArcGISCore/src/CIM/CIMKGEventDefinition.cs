using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Xml;

namespace ArcGIS.Core.CIM
{
	[CIMInclude(true)]
	[DebuggerDisplay("{Type} - {Name}")]
	public partial class CIMKGEventDefinition : CIMObject
	{

		#region Serialization constants.

		/// <summary>
		/// Binary type identifier for event definitions; it must stay stable for stored binary data
		/// to resolve.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("ec81d2fd-2619-40ce-8af9-4d6dac546d90");

		#region Xml Serialization constants.

		private const string _xml_element_NamedType = "NamedType";

		private const string _xml_element_StartProperty = "StartProperty";

		private const string _xml_element_EndProperty = "EndProperty";

		#endregion

		#region Json Serialization constants.

		private const string _json_property_namedType = "namedType";

		private const string _json_property_startProperty = "startProperty";

		private const string _json_property_endProperty = "endProperty";

		#endregion

		#endregion

		#region Instance Members

		#region Private fields

		/// <summary>
		/// All three strings start as null and stay null when input lacks them.
		/// </summary>
		private string _namedType;

		private string _startProperty;

		private string _endProperty;

		#endregion Private fields

		#region Public properties

		/// <summary>
		/// Notifying the non-default CTor of change of this property.
		/// </summary>
		public string NamedType
		{
			get
			{
				return _namedType;
			}
			set
			{
				_namedType = value;
				RaisePropertyChanged(_xml_element_NamedType);
			}
		}

		/// <summary>
		/// Notifying the non-default CTor of change of this property.
		/// </summary>
		public string StartProperty
		{
			get
			{
				return _startProperty;
			}
			set
			{
				_startProperty = value;
				RaisePropertyChanged(_xml_element_StartProperty);
			}
		}

		/// <summary>
		/// Notifying the non-default CTor of change of this property.
		/// </summary>
		public string EndProperty
		{
			get
			{
				return _endProperty;
			}
			set
			{
				_endProperty = value;
				RaisePropertyChanged(_xml_element_EndProperty);
			}
		}

		#endregion

		#region Xml Serialization

		/// <summary>
		/// Deserializes the instance from XML.
		/// </summary>
		/// <remarks>
		/// This member has internal visibility and is intended to be used by MapMember, MapMemberList{T}, and 
		/// CIMObject subclasses that do not have parameterless constructors. It is the responsibility of the caller 
		/// to validate whether the reader is positioned on the appropriate start element prior to calling this 
		/// method, or whether the reader has the capability to read the instance from XML. Subclasses that derive 
		/// from this class should always override this method, calling this base method FIRST. This method takes 
		/// full responsibility for recreating the instance from XML. If a specified XML element is not read, it 
		/// means that it was not originally written, and in this case the member will remain in its default state.
		/// </remarks>
		/// <param name="reader">The XML reader.</param>
		/// <returns><c>true</c> if instance was successfully deserialized from the XML, <c>false</c> if the XML element was not handled by this method</returns>
		/// <exception cref="ArgumentNullException"><paramref name="reader"/> is <c>null</c>.</exception>
		[ExcludeFromCodeCoverage()]
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			// Element names are matched exactly, so case matters and unknown names fall through to
			// false.
			if (reader.Name == _xml_element_NamedType)
			{
				_namedType = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_StartProperty)
			{
				_startProperty = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_EndProperty)
			{
				_endProperty = reader.ReadBasicElement<string>();
				return true;
			}
			
			return false;

		}

		/// <summary>
		/// Serializes the instance to XML. This method has internal visibility and is intended to be used by 
		/// MapMember, MapMemberList{T}, and CIMObject subclasses that do not have parameterless constructors. 
		/// Subclasses that derive from this class should always override this method, calling this base method 
		/// FIRST. This method takes full responsibility for serializing the instance to XML.
		/// </summary>
		/// <param name="writer">The XML writer.</param>
		/// <exception cref="ArgumentNullException"><paramref name="writer"/> is <c>null</c>.</exception>
		[ExcludeFromCodeCoverage()]
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			// The three names are written in this order, but reading matches by name, so XML order
			// is not required.
			writer.WriteElement(_xml_element_NamedType, _namedType);
			writer.WriteElement(_xml_element_StartProperty, _startProperty);
			writer.WriteElement(_xml_element_EndProperty, _endProperty);

		}

		#endregion

		#region Json Serialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// write ancestor properites
			base.Serialize(jObject, settings);

			// write this class' properties:
			jObject.AddValueProperty(_json_property_namedType, _namedType, true);
			jObject.AddValueProperty(_json_property_startProperty, _startProperty, true);
			jObject.AddValueProperty(_json_property_endProperty, _endProperty, true);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// read ancestor properties
			base.Deserialize(jObject, settings);

			// read this class' properties:
			jObject.TrySetSimpleMember<string>(_json_property_namedType, ref _namedType);
			jObject.TrySetSimpleMember<string>(_json_property_startProperty, ref _startProperty);
			jObject.TrySetSimpleMember<string>(_json_property_endProperty, ref _endProperty);
		}

		public static new CIMKGEventDefinition FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMKGEventDefinition>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		#endregion

		#region Clone

		public CIMKGEventDefinition Clone()
		{
			return ProJsonUtils.Clone<CIMKGEventDefinition>(this);
		}

		#endregion

		#region Binary Deserialize

		#pragma warning disable 162

		/// <summary>
		///Deserializes the instance from a position referenced by a BinaryReader.
		/// </summary>
		/// <remarks>
		/// This member has internal visibility and is intended to be used by MapMember, MapMemberList{T}, and 
		/// CIMObject subclasses. It is the responsibility of the caller to validate whether the reader is 
		/// positioned in context prior to calling this method, or has the capability to read the instance from the 
		/// stream. Subclasses that derive from this class should always override this method, calling this base 
		/// method FIRST. This method takes full responsibility for recreating the instance from the stream.
		/// </remarks>
		/// <param name="reader">The reader.</param>
		/// <exception cref="ArgumentNullException"><paramref name="reader"/> is <c>null</c>.</exception>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// Strings are read with a character-count length prefix, in the same order as
			// Serialize writes them; the size type must match on both sides.
			_namedType = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_startProperty = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_endProperty = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);

		}

		#pragma warning restore 162

		#endregion Binary Deserialize

		#region Binary Serialize

		#pragma warning disable 162

		/// <summary>
		/// Serializes the instance to a position referenced by a BinaryWriter.
		/// </summary>
		/// <remarks>
		/// This member has internal visibility and is intended to be used by MapMember, MapMemberList{T}, and 
		/// CIMObject subclasses. It is the responsibility of the caller to validate whether the writer is 
		/// positioned in the context prior to calling this method, or has the capability to write the instance to 
		/// the stream. Subclasses that derive from this class should always override this method, calling this base 
		/// method FIRST. This method takes full responsibility for serializing the instance to the stream.
		/// </remarks>
		/// <param name="writer">The writer.</param>
		/// <param name="writeCLSID">if set to <c>true</c> CLSID is to be written.</param>
		/// <exception cref="ArgumentNullException"><paramref name="writer"/> is <c>null</c>.</exception>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			// Writing order NamedType, StartProperty, EndProperty must mirror Deserialize, or
			// start and end values would be swapped on load.
			BinaryUtil.WriteString(_namedType, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_startProperty, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_endProperty, writer, BinaryUtil.StringSizeType.CharacterCount);

		}

		#pragma warning restore 162

		#endregion Binary Serialize

		#endregion
	}
}
