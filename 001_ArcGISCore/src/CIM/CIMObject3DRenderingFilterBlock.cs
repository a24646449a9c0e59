/*
 * Describes one filter block as three values: a title, a rendering mode and an expression string.
 * Each value is read and written through XML, JSON and binary, with the base class's data handled
 * first in every format. The mode enum is stored by member name in JSON and by its integer value
 * in binary. As a result, renaming an enum member changes the JSON output, while renumbering one
 * changes the binary output.
 */
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;
using StringSizeType = ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType;
using ChartGeometryType = ArcGIS.Core.CIM.ChartGeometryType;
using EmptyChartDisplay = ArcGIS.Core.CIM.EmptyChartDisplay;
using VisualVariableType = ArcGIS.Core.CIM.VisualVariableType;
namespace ArcGIS.Core.CIM
{
	public class CIMObject3DRenderingFilterBlock : CIMObject
	{

		#region Constructors

		public CIMObject3DRenderingFilterBlock()
		{
		}

		/// <summary>
		/// Type tag that identifies this class ahead of its binary payload.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(202953979u, 53477, 17903, 173, 140, 71, 145, 131, 154, 100, 158);

		#endregion

		#region Public properties

		/// <summary>
		/// The title of the filter block.
		/// </summary>
		public string Title
		{
			get { return _title; }
			set { _title = value; RaisePropertyChanged(_xml_element_Title); }
		}

		/// <summary>
		/// The rendering mode of the filter block.
		/// </summary>
		public Object3DRenderingMode Mode
		{
			get { return _mode; }
			set { _mode = value; RaisePropertyChanged(_xml_element_Mode); }
		}

		/// <summary>
		/// The expression of the filter block.
		/// </summary>
		public string Expression
		{
			get { return _expression; }
			set { _expression = value; RaisePropertyChanged(_xml_element_Expression); }
		}

		#endregion

		#region Private Fields

		private const string _xml_element_Title = "Title";
		private const string _xml_element_Mode = "Mode";
		private const string _xml_element_Expression = "Expression";

		// Fields / backing properties
		private string _title;
		/// <summary>
		/// Holds the enum's zero value until it is set or read.
		/// </summary>
		private Object3DRenderingMode _mode;
		private string _expression;

		#endregion

		#region XML Serialization

		// override called by DataReaderImpl
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Base element names are tried first. A false result hands the element back to the
			// caller as unknown.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Title)
			{
				_title = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_Mode)
			{
				_mode = reader.ReadBasicElement<Object3DRenderingMode>();
				return true;
			}

			if (reader.Name == _xml_element_Expression)
			{
				_expression = reader.ReadBasicElement<string>();
				return true;
			}

			return false;
		}

		// override called by DataWriterImpl
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// The write order here is base, title, mode, expression; the XML reader matches on
			// element names, so it does not depend on this order.
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_Title, _title);
			writer.WriteElement(_xml_element_Mode, _mode);
			writer.WriteElement(_xml_element_Expression, _expression);
		}

		#endregion

		#region Json Serialization

		private const string _json_property_title = "title";
		private const string _json_property_mode = "mode";
		private const string _json_property_expression = "expression";

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// Title and expression go through AddValueProperty without settings. The mode is
			// assigned directly as its member name, so a member named X becomes the JSON string
			// "X".
			jObject.AddValueProperty(_json_property_title, _title, true);
			jObject[_json_property_mode] = _mode.ToString();
			jObject.AddValueProperty(_json_property_expression, _expression, true);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_title, ref _title);
			// TrySetEnumMember parses the stored name back into the enum and is the counterpart of
			// the ToString call in Serialize.
			jObject.TrySetEnumMember<Object3DRenderingMode>(_json_property_mode, ref _mode);
			jObject.TrySetSimpleMember(_json_property_expression, ref _expression);
		}

		public static CIMObject3DRenderingFilterBlock FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMObject3DRenderingFilterBlock>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMObject3DRenderingFilterBlock Clone()
		{
			return ProJsonUtils.Clone<CIMObject3DRenderingFilterBlock>(this);
		}

		#endregion


		#region Binary Serialization

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// Strings are read with a character-count size prefix, which must match the
			// CharacterCount used in Serialize. The order title, mode, expression must also match.
			_title = BinaryUtil.ReadString(reader, StringSizeType.CharacterCount);
			// The mode is read as a 32-bit integer and cast to the enum, mirroring the
			// Convert.ToInt32 call in Serialize.
			_mode = (Object3DRenderingMode)reader.ReadInt32();
			_expression = BinaryUtil.ReadString(reader, StringSizeType.CharacterCount);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the CLSID, and base gets false so the stream carries
			// a single type tag. Deserialize does not read the tag back; the caller must consume
			// it first.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			BinaryUtil.WriteString(_title, writer, StringSizeType.CharacterCount);
			writer.Write(Convert.ToInt32(_mode));
			BinaryUtil.WriteString(_expression, writer, StringSizeType.CharacterCount);
		}

		#endregion

	}
}
