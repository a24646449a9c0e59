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
	public partial class CIMKGEntityType : CIMKGType
	{

		#region Serialization constants.

		/// <summary>
		/// Binary type identifier written before the fields; it must stay fixed for stored data to
		/// load as this class.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("071e43cf-7d6c-43eb-b9bb-6e7b32d9fcf6");

		#region Xml Serialization constants.

		private const string _xml_element_DiagramPosition = "DiagramPosition";

		#endregion

		#region Json Serialization constants.

		private const string _json_property_diagramPosition = "diagramPosition";

		#endregion

		#endregion

		#region Instance Members

		#region Private fields

		/// <summary>
		/// May be null; every serializer below passes the null through rather than creating a
		/// default position.
		/// </summary>
		private CIMKGDiagramPosition _diagramPosition;

		#endregion Private fields

		#region Public properties

		/// <summary>
		/// Notifying the non-default CTor of change of this property.
		/// </summary>
		public CIMKGDiagramPosition DiagramPosition
		{
			get
			{
				return _diagramPosition;
			}
			set
			{
				_diagramPosition = value;
				RaisePropertyChanged(_xml_element_DiagramPosition);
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
			// The base type's elements are handled first, so only DiagramPosition is left to this
			// class.
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			if (reader.Name == _xml_element_DiagramPosition)
			{
				// Reads a nested CIM object element, so the position carries its own full
				// serialized form.
				_diagramPosition = reader.ReadCIMElement<CIMKGDiagramPosition>();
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
			// Writes the nested position in the same form that ReadCIMElement expects back.
			writer.WriteElement(_xml_element_DiagramPosition, _diagramPosition);

		}

		#endregion

		#region Json Serialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// write ancestor properites
			base.Serialize(jObject, settings);

			// write this class' properties:
			jObject.AddCIMObjectProperty(_json_property_diagramPosition, _diagramPosition, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// read ancestor properties
			base.Deserialize(jObject, settings);

			// read this class' properties:
			jObject.TrySetCIMObjectMember<CIMKGDiagramPosition>(_json_property_diagramPosition, ref _diagramPosition, settings);
		}

		public static new CIMKGEntityType FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMKGEntityType>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		#endregion

		#region Clone

		public CIMKGEntityType Clone()
		{
			return ProJsonUtils.Clone<CIMKGEntityType>(this);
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
			// The "as" cast yields null if the stored object is not a CIMKGDiagramPosition, rather
			// than throwing.
			_diagramPosition = BinaryUtil.ReadCIMObject(reader) as CIMKGDiagramPosition;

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
			// Writes the nested object with its own identifier, which ReadCIMObject above relies
			// on to choose the type.
			BinaryUtil.WriteCIMObject(_diagramPosition, writer);

		}

		#pragma warning restore 162

		#endregion Binary Serialize

		#endregion
	}
}
