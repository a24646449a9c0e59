/*
 * Describes an edit applied to a raster histogram as BreakPointsX and BreakPointsY integer arrays
 * plus an edit type, and carries them through XML, JSON and binary. Setters store and notify,
 * while all readers assign the fields directly. The edit type is stored as its member name in JSON
 * but as its integer value in binary. Renaming an enum member therefore affects JSON data, and
 * renumbering one affects binary data.
 */
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	public class CIMRasterHistogramEditInfo : CIMObject
	{
		#region Fields

		private const string _xml_element_BreakPointsX = @"BreakPointsX";
		private const string _xml_element_BreakPointsY = @"BreakPointsY";
		private const string _xml_element_EditType = @"EditType";

		private const string _json_property_breakPointsX = @"breakPointsX";
		private const string _json_property_breakPointsY = @"breakPointsY";
		private const string _json_property_editType = @"editType";

		/// <summary>
		/// The X and Y arrays are stored, read and written independently; no code here relates
		/// their lengths to each other.
		/// </summary>
		private Int32[] _breakPointsX;
		private Int32[] _breakPointsY;
		private RasterHistogramEditType _editType;
		#endregion Fields

		#region Properties

		internal static Guid CLSID { get; } = new Guid("397E1E24-FA8F-41E6-AA2D-5E8A90100B6F");

		/// <summary>
		/// The getter returns the stored array itself, so element changes made through it bypass
		/// the change notification.
		/// </summary>
		public Int32[] BreakPointsX
		{
			get
			{
				return _breakPointsX;
			}
			set
			{
				_breakPointsX = value;
					RaisePropertyChanged(_xml_element_BreakPointsX);
			}
		}

		public Int32[] BreakPointsY
		{
			get
			{
				return _breakPointsY;
			}
			set
			{
				_breakPointsY = value;
					RaisePropertyChanged(_xml_element_BreakPointsY);
			}
		}

		public RasterHistogramEditType EditType
		{
			get
			{
				return _editType;
			}
			set
			{
				_editType = value;
					RaisePropertyChanged(_xml_element_EditType);
			}
		}
		#endregion Properties

		#region Read-Write
		/// <summary>
		/// The edit type is parsed by the basic-element reader with the enum as its type argument,
		/// unlike the arrays, which use the simple-array reader.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

		   if (reader.Name == _xml_element_BreakPointsX)
			{
				_breakPointsX = reader.ReadCIMSimpleArrayElement<Int32>();
				return true;
			}
			if (reader.Name == _xml_element_BreakPointsY)
			{
				_breakPointsY = reader.ReadCIMSimpleArrayElement<Int32>();
				return true;
			}
			if (reader.Name == _xml_element_EditType)
			{
				_editType = reader.ReadBasicElement<RasterHistogramEditType>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteArrayElement(_xml_element_BreakPointsX, _breakPointsX);
			writer.WriteArrayElement(_xml_element_BreakPointsY, _breakPointsY);
			writer.WriteElement(_xml_element_EditType, _editType);
		}

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			 base.Serialize(jObject, settings);
			jObject.AddSimpleArrayProperty(_json_property_breakPointsX, _breakPointsX);
			jObject.AddSimpleArrayProperty(_json_property_breakPointsY, _breakPointsY);
			// ToString gives the member name, or the decimal number when the value matches no
			// named member, and that text becomes the JSON value.
			jObject[_json_property_editType] = _editType.ToString();
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleArrayMember(_json_property_breakPointsX, ref _breakPointsX);
			jObject.TrySetSimpleArrayMember(_json_property_breakPointsY, ref _breakPointsY);
			// The edit type is read back with the enum helper rather than the simple-member or
			// array helpers used elsewhere.
			jObject.TrySetEnumMember(_json_property_editType, ref _editType);
		}

		public static CIMRasterHistogramEditInfo FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMRasterHistogramEditInfo>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMRasterHistogramEditInfo Clone()
		{
			return ProJsonUtils.Clone<CIMRasterHistogramEditInfo>(this);
		}

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			_breakPointsX = reader.ReadIntArray();
			_breakPointsY = reader.ReadIntArray();
			// The Int32 is cast straight to the enum; C# casts do no range check, so a number with
			// no named member is kept as that number.
			_editType = (RasterHistogramEditType) reader.ReadInt32();
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}

			base.Serialize(writer, false);

			BinaryUtil.WriteSimpleArray(_breakPointsX, writer);
			BinaryUtil.WriteSimpleArray(_breakPointsY, writer);
			// Convert.ToInt32 turns the enum into its integer value, written as four bytes, which
			// is the counterpart of the cast in Deserialize.
			writer.Write(Convert.ToInt32(_editType));
		}
		#endregion Read=Write
	}
}
