using System;

using System.Xml;
using System.IO;

using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Defines a named parameter for which a replacement value will be specified at runtime for the application that references this chart.
	/// </summary>
	public abstract class CIMBindVariable : CIMObject
	{
		#region XML serialization constants

		private const string _xml_element_VariableName = "VariableName";
		private const string _xml_element_Alias = "Alias";
		private const string _xml_element_DataType = "DataType";

		#endregion

		#region JSON serialization constants

		private const string _json_property_variableName = "variableName";
		private const string _json_property_alias = "alias";
		private const string _json_property_dataType = "dataType";

		#endregion

		private string _variableName;
		private string _alias;
		private BindVariableType _dataType;

		#region Public properties

		/// <summary>
		/// A name to be assigned for this parameter. If this value is changed when binding, the columns with the new name value will be bound to the parameter.
		/// </summary>
		public string VariableName
		{
			get
			{
				return _variableName;
			}
			set
			{
				_variableName = value;
				this.RaisePropertyChanged(_xml_element_VariableName);
			}
		}

		/// <summary>
		/// An optional user defined name that can be used to refer to this particular parameter. Multiple parameters with the same name value can exist in order to share a single input column among more than one component of the chart.
		/// </summary>
		public string Alias
		{
			get
			{
				return _alias;
			}
			set
			{
				_alias = value;
				this.RaisePropertyChanged(_xml_element_Alias);
			}
		}

		/// <summary>
		/// Indicates what type of data the parameter represents.
		/// </summary>
		public BindVariableType DataType
		{
			get
			{
				return _dataType;
			}
			set
			{
				_dataType = value;
				this.RaisePropertyChanged(_xml_element_DataType);
			}
		}

		#endregion

		#region Public methods (serialization)

		/// <exclude />
		protected override bool ReadXmlElement(XmlReader reader)
		{
			#region Sanity checks

			// The base class gets first claim on each element, so a property here can never shadow
			// an element name the base already handles.
			if (base.ReadXmlElement(reader))
			{
				// Base class has read the element and advanced the reader.
				return true;
			}

			#endregion

			#region Deserialize properties

			if (reader.Name == _xml_element_VariableName)
			{
				_variableName = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_Alias)
			{
				_alias = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_DataType)
			{
				_dataType = reader.ReadBasicElement<BindVariableType>();
				return true;
			}

			#endregion

			#region Unknown state

			// Returning false hands an unrecognised element back to the caller rather than
			// consuming it here.
			return false;

			#endregion
		}

		/// <exclude />
		protected override void WriteXmlElements(XmlWriter writer)
		{
			#region Serialize properties

			// Base elements are written first so the element order matches what the base reader
			// expects to meet first.
			base.WriteXmlElements(writer);

			writer.WriteElement<string>(_xml_element_VariableName, _variableName, false);
			writer.WriteElement<string>(_xml_element_Alias, _alias, false);
			writer.WriteElement<BindVariableType>(_xml_element_DataType, _dataType, false);

			#endregion
		}

		/// <exclude />
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// Variable name and alias are written through a helper whose final argument is true,
			// while the data type is always written as its enum name.
			jObject.AddValueProperty(_json_property_variableName, _variableName, true);
			jObject.AddValueProperty(_json_property_alias, _alias, true);
			jObject[_json_property_dataType] = _dataType.ToString();
		}

		/// <exclude />
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_variableName, ref _variableName);
			jObject.TrySetSimpleMember(_json_property_alias, ref _alias);
			jObject.TrySetEnumMember<BindVariableType>(_json_property_dataType, ref _dataType);
		}

		/// <exclude />
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			// Binary fields are read in exactly the order Serialize writes them; any reordering or
			// insertion breaks every stream written earlier.
			_variableName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_alias = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_dataType = (BindVariableType)reader.ReadInt32();
		}

		/// <exclude />
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// This abstract class writes no CLSID of its own, so it passes false and leaves the
			// type marker to the concrete subclass.
			base.Serialize(writer, writeCLSID: false);
			BinaryUtil.WriteString(_variableName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_alias, writer, BinaryUtil.StringSizeType.CharacterCount);
			// The enum is stored as its Int32 value, so renumbering BindVariableType members
			// changes what existing binary data decodes to.
			writer.Write(Convert.ToInt32(_dataType));
		}

		#endregion
	}
}
