using System;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.CIM
{
	#region CIMTextMargin
	/// <summary>
	/// Text margins for a label.
	/// </summary>
	public class CIMTextMargin : CIMObject
	{
		#region internal class
		/// <summary>
		/// Type tag for this class, written ahead of the four margins when writeCLSID is true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(2823358523U, 52468, 18171, 132, 42, 142, 131, 233, 206, 154, 202);
		#endregion
		#region Constructors
		public CIMTextMargin()
		   : base()
		{
		}
		#endregion
		#region Public Properties
		#region Xml strings
		private const string _xml_element_Left = @"Left";
		private const string _xml_element_Right = @"Right";
		private const string _xml_element_Top = @"Top";
		private const string _xml_element_Bottom = @"Bottom";
		#endregion
		/// <summary>
		/// All four margins default to 5.0. The JSON writer passes 5.0 for each to match, so a
		/// change here must be made there too.
		/// </summary>
		private double _left = 5.0;
		private double _right = 5.0;
		private double _top = 5.0;
		private double _bottom = 5.0;

		/// <summary>
		/// Gets/sets the left margin for a label.
		/// </summary>
		public double Left
		{
			get { return this._left; }
			// Raises the change on every set, even when the value is the same. No range or sign is
			// checked.
			set { this._left = value; RaisePropertyChanged(_xml_element_Left); }
		}
		/// <summary>
		/// Gets/sets the right margin for a label.
		/// </summary>
		public double Right
		{
			get { return this._right; }
			set { this._right = value; RaisePropertyChanged(_xml_element_Right); }
		}
		/// <summary>
		/// Gets/sets the top margin for a label.
		/// </summary>
		public double Top
		{
			get { return this._top; }
			set { this._top = value; RaisePropertyChanged(_xml_element_Top); }
		}
		/// <summary>
		/// Gets/sets the bottom margin for a label.
		/// </summary>
		public double Bottom
		{
			get { return this._bottom; }
			set { this._bottom = value; RaisePropertyChanged(_xml_element_Bottom); }
		}
		#endregion
		#region Xml Serialization Read and Write Methods
		/// <summary>
		/// Reads element from the Xml stream.
		/// </summary>
		/// <param name="reader"> Xml reader.</param>
		/// <returns>Read success.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at each element. A false result leaves an
			// unknown name to the caller.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Left)
			{
				// The readers assign fields directly, so loading raises no property changes.
				_left = reader.ReadBasicElement<Double>();
				return true;
			}
			if (reader.Name == _xml_element_Right)
			{
				_right = reader.ReadBasicElement<Double>();
				return true;
			}
			if (reader.Name == _xml_element_Top)
			{
				_top = reader.ReadBasicElement<Double>();
				return true;
			}
			if (reader.Name == _xml_element_Bottom)
			{
				_bottom = reader.ReadBasicElement<Double>();
				return true;
			}

			return false;
		}
		/// <summary>
		/// Writes each element to Xml
		/// </summary>
		/// <param name="writer"> Xml Writer. </param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_Left, _left);
			writer.WriteElement(_xml_element_Right, _right);
			writer.WriteElement(_xml_element_Top, _top);
			writer.WriteElement(_xml_element_Bottom, _bottom);
		}
		#endregion
		#region JSON Serialization Read and Write
		private const string _json_property_left = "left";
		private const string _json_property_right = "right";
		private const string _json_property_top = "top";
		private const string _json_property_bottom = "bottom";
		/// <summary>
		/// Writes the current instance to Json.
		/// </summary>
		/// <param name="jObject">The Json object being written.</param>
		/// <param name="settings">The serialization settings.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// Each 5.0 must equal the field initializer above.
			jObject.AddValueProperty(_json_property_left, _left, 5.0, settings);
			jObject.AddValueProperty(_json_property_right, _right, 5.0, settings);
			jObject.AddValueProperty(_json_property_top, _top, 5.0, settings);
			jObject.AddValueProperty(_json_property_bottom, _bottom, 5.0, settings);
		}

		/// <summary>
		/// Reads the json.
		/// </summary>
		/// <param name="jObject">The Json object being read.</param>
		/// <param name="settings">The serialization settings.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_left, ref _left);
			jObject.TrySetSimpleMember(_json_property_right, ref _right);
			jObject.TrySetSimpleMember(_json_property_top, ref _top);
			jObject.TrySetSimpleMember(_json_property_bottom, ref _bottom);
		}

		/// <summary>
		/// Deserializes the specified json.
		/// </summary>
		/// <param name="json">The JSON.</param>
		/// <param name="settings">The serialization settings.</param>
		public static CIMTextMargin FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMTextMargin>(json, settings);
		}

		/// <summary>
		/// Creates the json from the current CIM instance.
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns></returns>
		public CIMTextMargin Clone()
		{
			// Returns the concrete type, so callers need no cast.
			return ProJsonUtils.Clone(this);
		}

		#endregion

		#region Binary Reader
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			// The order is Left, Right, Top, Bottom, exactly as Serialize writes it. Four 8-byte
			// doubles make 32 bytes after the base fields, with no tag read.
			_left = reader.ReadDouble();
			_right = reader.ReadDouble();
			_top = reader.ReadDouble();
			_bottom = reader.ReadDouble();
		}
		#endregion
		#region Binary Writer
		internal override void Serialize(System.IO.BinaryWriter writer,
																		 bool writeCLSID = true)
		{
			// Only this class writes its tag. The base is called with false, so it adds none.
			if (writeCLSID)
			{
				ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CIMTextMargin.CLSID, writer);
			}
			base.Serialize(writer, false);
			writer.Write(this._left);
			writer.Write(this._right);
			writer.Write(this._top);
			writer.Write(this._bottom);
		}
		#endregion
	}
	#endregion
}
