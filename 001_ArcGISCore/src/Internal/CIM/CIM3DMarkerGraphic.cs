/*
 * Stores the settings of one 3D marker graphic and moves them between the object and three
 * formats: XML, JSON and a binary stream. The settings are a primitive type, a diffuse color,
 * material properties, an index and an offset/count pair into a shape-vertex collection, and
 * entity, patch-priority and texture indices. Each property setter stores its field and raises a
 * change notification under the XML element name. Each format has a read method and a write
 * method. The base class is handled before this type's fields in every one of them. In the binary
 * form, fields are matched by position alone, so the read and write sequences must stay identical.
 */
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;
using ArcGIS.Core.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// CIM3DMarkerGraphic is deprecated at 3.0. 
	/// </summary>
	[Obsolete("CIM3DMarkerGraphic is deprecated at 3.0. ")]
	public class CIM3DMarkerGraphic : CIMObject
	{
		/// <summary>
		/// Besides tagging XML elements, these names are passed to RaisePropertyChanged by the
		/// setters, so renaming one changes both the stored tag and the notification name listeners
		/// receive.
		/// </summary>
		private const string _xml_element_PrimitiveType = @"PrimitiveType";
		private const string _xml_element_DiffuseColor = @"DiffuseColor";
		private const string _xml_element_ShapeVerticesCollectionIndex = @"ShapeVerticesCollectionIndex";
		private const string _xml_element_IsSubstitutionAllowed = @"IsSubstitutionAllowed";
		private const string _xml_element_MaterialProperties = @"MaterialProperties";
		private const string _xml_element_EntityID = @"EntityID";
		private const string _xml_element_OffsetIntoShapeVertices = @"OffsetIntoShapeVertices";
		private const string _xml_element_CountOfShapeVertices = @"CountOfShapeVertices";
		private const string _xml_element_PatchPriority = @"PatchPriority";
		private const string _xml_element_TextureIndex = @"TextureIndex";

		/// <summary>
		/// Camel-case member names for the JSON form; nothing ties them to the XML names above, so
		/// a rename has to be made in both sets by hand.
		/// </summary>
		private const string _json_property_primitiveType = @"primitiveType";
		private const string _json_property_diffuseColor = @"diffuseColor";
		private const string _json_property_shapeVerticesCollectionIndex = @"shapeVerticesCollectionIndex";
		private const string _json_property_isSubstitutionAllowed = @"isSubstitutionAllowed";
		private const string _json_property_materialProperties = @"materialProperties";
		private const string _json_property_entityID = @"entityID";
		private const string _json_property_offsetIntoShapeVertices = @"offsetIntoShapeVertices";
		private const string _json_property_countOfShapeVertices = @"countOfShapeVertices";
		private const string _json_property_patchPriority = @"patchPriority";
		private const string _json_property_textureIndex = @"textureIndex";

		/// <summary>
		/// Fixed type identifier that Serialize(BinaryWriter) places ahead of the fields when
		/// writeCLSID is true. Deserialize(BinaryReader) does not read it, so whatever reads the
		/// stream must consume it before calling in.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(0x348633a5, 0xa3b8, 0x42ae, 0xa6, 0x16, 0x25, 0xe0, 0xed, 0x43, 0x8d, 0x18);

		private PrimitiveType3D _primitiveType;
		private CIMColor _diffuseColor;
		private int _shapeVerticesCollectionIndex;
		/// <summary>
		/// The initial values here (true for substitution, -1 for entity ID, patch priority and
		/// texture index, 0 for the other ints) are repeated as the defaults passed to
		/// AddValueProperty in Serialize(JObject). Change both places together.
		/// </summary>
		private bool _isSubstitutionAllowed = true;
		private CIMMaterialProperties _materialProperties;
		private int _entityID = -1;
		private int _offsetIntoShapeVertices;
		private int _countOfShapeVertices;
		private int _patchPriority = -1;
		private int _textureIndex = -1;

		public PrimitiveType3D PrimitiveType
		{
			get => _primitiveType;
			// Every setter follows this shape: it assigns without comparing to the old value, so
			// setting an equal value still raises a notification.
			set { _primitiveType = value; RaisePropertyChanged(_xml_element_PrimitiveType); }
		}

		public CIMColor DiffuseColor
		{
			get => _diffuseColor;
			set { _diffuseColor = value; RaisePropertyChanged(_xml_element_DiffuseColor); }
		}

		public int ShapeVerticesCollectionIndex
		{
			get => _shapeVerticesCollectionIndex;
			set { _shapeVerticesCollectionIndex = value; RaisePropertyChanged(_xml_element_ShapeVerticesCollectionIndex); }
		}

		public bool IsSubstitutionAllowed
		{
			get => _isSubstitutionAllowed;
			set { _isSubstitutionAllowed = value; RaisePropertyChanged(_xml_element_IsSubstitutionAllowed); }
		}

		public CIMMaterialProperties MaterialProperties
		{
			get => _materialProperties;
			set { _materialProperties = value; RaisePropertyChanged(_xml_element_MaterialProperties); }
		}

		public int EntityID
		{
			get => _entityID;
			set { _entityID = value; RaisePropertyChanged(_xml_element_EntityID); }
		}

		public int OffsetIntoShapeVertices
		{
			get => _offsetIntoShapeVertices;
			set { _offsetIntoShapeVertices = value; RaisePropertyChanged(_xml_element_OffsetIntoShapeVertices); }
		}

		public int CountOfShapeVertices
		{
			get => _countOfShapeVertices;
			set { _countOfShapeVertices = value; RaisePropertyChanged(_xml_element_CountOfShapeVertices); }
		}

		public int PatchPriority
		{
			get => _patchPriority;
			set { _patchPriority = value; RaisePropertyChanged(_xml_element_PatchPriority); }
		}

		public int TextureIndex
		{
			get => _textureIndex;
			set { _textureIndex = value; RaisePropertyChanged(_xml_element_TextureIndex); }
		}

		#region XML

		/// <summary>
		/// Called for each child element. The base class gets the first chance to claim it.
		/// Otherwise the element name is matched against this type's names, the value is stored,
		/// and true is returned. False tells the caller the element belongs to neither. Fields are
		/// assigned directly, so reading raises no change notifications.
		/// </summary>
		[SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

			if (reader.Name == _xml_element_PrimitiveType)
			{
				_primitiveType = reader.ReadBasicElement<PrimitiveType3D>();
				return true;
			}
			if (reader.Name == _xml_element_DiffuseColor)
			{
				_diffuseColor = reader.ReadCIMElement<CIMColor>();
				return true;
			}
			if (reader.Name == _xml_element_ShapeVerticesCollectionIndex)
			{
				_shapeVerticesCollectionIndex = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_IsSubstitutionAllowed)
			{
				_isSubstitutionAllowed = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_MaterialProperties)
			{
				_materialProperties = reader.ReadCIMElement<CIMMaterialProperties>();
				return true;
			}
			if (reader.Name == _xml_element_EntityID)
			{
				_entityID = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_OffsetIntoShapeVertices)
			{
				_offsetIntoShapeVertices = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_CountOfShapeVertices)
			{
				_countOfShapeVertices = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_PatchPriority)
			{
				_patchPriority = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_TextureIndex)
			{
				_textureIndex = reader.ReadBasicElement<int>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements come first, then this type's fields in declaration order. The reader
			// matches elements by name, so this order only affects how the output looks.
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_PrimitiveType, _primitiveType, false);
			writer.WriteElement(_xml_element_DiffuseColor, _diffuseColor, false);
			writer.WriteElement(_xml_element_ShapeVerticesCollectionIndex, _shapeVerticesCollectionIndex, false);
			writer.WriteElement(_xml_element_IsSubstitutionAllowed, _isSubstitutionAllowed, false);
			writer.WriteElement(_xml_element_MaterialProperties, _materialProperties, false);
			writer.WriteElement(_xml_element_EntityID, _entityID, false);
			writer.WriteElement(_xml_element_OffsetIntoShapeVertices, _offsetIntoShapeVertices, false);
			writer.WriteElement(_xml_element_CountOfShapeVertices, _countOfShapeVertices, false);
			writer.WriteElement(_xml_element_PatchPriority, _patchPriority, false);
			writer.WriteElement(_xml_element_TextureIndex, _textureIndex, false);
		}
		#endregion

		#region JSON

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The primitive type is assigned directly as its enum name, with no default
			// comparison, unlike the members that follow.
			jObject[_json_property_primitiveType] = _primitiveType.ToString();
			jObject.AddCIMObjectProperty(_json_property_diffuseColor, _diffuseColor, settings);
			// Each value is given with its field's initial value as the default. For example,
			// entityID goes with -1 and isSubstitutionAllowed with true, so these must track the
			// field initializers.
			jObject.AddValueProperty(_json_property_shapeVerticesCollectionIndex, _shapeVerticesCollectionIndex, 0, settings);
			jObject.AddValueProperty(_json_property_isSubstitutionAllowed, _isSubstitutionAllowed, true, settings);
			jObject.AddCIMObjectProperty(_json_property_materialProperties, _materialProperties, settings);
			jObject.AddValueProperty(_json_property_entityID, _entityID, -1, settings);
			jObject.AddValueProperty(_json_property_offsetIntoShapeVertices, _offsetIntoShapeVertices, 0, settings);
			jObject.AddValueProperty(_json_property_countOfShapeVertices, _countOfShapeVertices, 0, settings);
			jObject.AddValueProperty(_json_property_patchPriority, _patchPriority, -1, settings);
			jObject.AddValueProperty(_json_property_textureIndex, _textureIndex, -1, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetEnumMember(_json_property_primitiveType, ref _primitiveType);
			// Unlike the other members, the color is assigned from the helper's return value
			// rather than through a ref. Whatever TryGetCIMColorMember returns therefore replaces
			// the current color.
			_diffuseColor = jObject.TryGetCIMColorMember(_json_property_diffuseColor, settings);
			jObject.TrySetSimpleMember(_json_property_shapeVerticesCollectionIndex, ref _shapeVerticesCollectionIndex);
			jObject.TrySetSimpleMember(_json_property_isSubstitutionAllowed, ref _isSubstitutionAllowed);
			jObject.TrySetCIMObjectMember(_json_property_materialProperties, ref _materialProperties, settings);
			jObject.TrySetSimpleMember(_json_property_entityID, ref _entityID);
			jObject.TrySetSimpleMember(_json_property_offsetIntoShapeVertices, ref _offsetIntoShapeVertices);
			jObject.TrySetSimpleMember(_json_property_countOfShapeVertices, ref _countOfShapeVertices);
			jObject.TrySetSimpleMember(_json_property_patchPriority, ref _patchPriority);
			jObject.TrySetSimpleMember(_json_property_textureIndex, ref _textureIndex);
		}

		public static CIM3DMarkerGraphic FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Parses through JsonUtils; settings may be left null by callers.
			return JsonUtils.FromJson<CIM3DMarkerGraphic>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIM3DMarkerGraphic Clone()
		{
			// The copy is produced by ProJsonUtils.Clone, which decides how deep the copy goes.
			return ProJsonUtils.Clone<CIM3DMarkerGraphic>(this);
		}

		#endregion
		#region Binary

		/// <summary>
		/// Reads fields in exactly the order Serialize(BinaryWriter) writes them. The stream
		/// carries no names, so swapping two ints on one side would load values into the wrong
		/// fields without any error.
		/// </summary>
		[SuppressMessage("ReSharper", "LocalizableElement")]
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// The enum comes back from its raw Int32. Its numeric values, not its names, are the
			// stored form.
			_primitiveType = (PrimitiveType3D)reader.ReadInt32();
			// The as cast yields null, instead of throwing, when the stored object is of a
			// different type.
			_diffuseColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
			_shapeVerticesCollectionIndex = reader.ReadInt32();
			_isSubstitutionAllowed = BinaryUtil.ReadVariantBool(reader, true);
			_materialProperties = BinaryUtil.ReadCIMObject(reader) as CIMMaterialProperties;
			_entityID = reader.ReadInt32();
			_offsetIntoShapeVertices = reader.ReadInt32();
			_countOfShapeVertices = reader.ReadInt32();
			_patchPriority = reader.ReadInt32();
			_textureIndex = reader.ReadInt32();
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the identifier. The base is passed false so it does
			// not write a second identifier ahead of its own fields.
			if (writeCLSID) { BinaryUtil.WriteGuid(CLSID, writer); }
			base.Serialize(writer, false);
			// Convert.ToInt32 writes the enum's underlying number, which the cast in
			// Deserialize(BinaryReader) turns back into the enum.
			writer.Write(Convert.ToInt32(_primitiveType));
			BinaryUtil.WriteCIMObject(_diffuseColor, writer);
			writer.Write(_shapeVerticesCollectionIndex);
			BinaryUtil.WriteVariantBool(_isSubstitutionAllowed, writer);
			BinaryUtil.WriteCIMObject(_materialProperties, writer);
			writer.Write(_entityID);
			writer.Write(_offsetIntoShapeVertices);
			writer.Write(_countOfShapeVertices);
			writer.Write(_patchPriority);
			writer.Write(_textureIndex);
		}
		#endregion


	}
}
