using System.Xml;
using System.Xml.Serialization;

namespace ArcGIS.Core.CIM
{
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/2.1.0")]
	public partial class CIMIndex : CIMObject
	{
		private const string _xml_element_Name = "Name";
		private const string _xml_element_Columns = "Columns";
		private const string _xml_element_Description = "Description";
		private const string _xml_element_IsAscending = "IsAscending";
		private const string _xml_element_IsFeatureIdentity = "IsFeatureIdentity";
		private const string _xml_element_IsIndexAttributeDomain = "IsIndexAttributeDomain";
		private const string _xml_element_IsUnique = "IsUnique";

		/// <summary>
		/// All flags default to false, and name, columns and description default to null until they
		/// are set or read.
		/// </summary>
		private string _name;
		private string[] _columns;
		private string _description;
		private bool _isAscending;
		private bool _isFeatureIdentity;
		private bool _isIndexAttributeDomain;
		private bool _isUnique;

		/// <summary>
		/// Get/Set the gdb debug name for table
		/// </summary>
		public string Name
		{
			get { return _name; }
			set { _name = value; RaisePropertyChanged(_xml_element_Name); }
		}

		/// <summary>
		/// Set/Get the columns this index is based on
		/// </summary>
		public string[] Columns
		{
			get { return _columns; }
			set { _columns = value; RaisePropertyChanged(_xml_element_Columns); }
		}

		/// <summary>
		/// Set/Get the description for the index
		/// </summary>
		public string Description
		{
			get { return _description; }
			set { _description = value; RaisePropertyChanged(_xml_element_Description); }
		}

		/// <summary>
		/// Set/Get the index as ascending(Can not set true and IsIndexAttributeIndex true). Default false. Must be set
		/// if used for Oracle.
		/// </summary>
		public bool IsAscending
		{
			get { return _isAscending; }
			set { _isAscending = value; RaisePropertyChanged(_xml_element_IsAscending); }
		}

		/// <summary>
		/// Set/Get the index is on the the Feature Identity. Only robust workspaces. Default: false, ignored & false for XML.
		/// </summary>
		public bool IsFeatureIdentity
		{
			get { return _isFeatureIdentity; }
			set { _isFeatureIdentity = value; RaisePropertyChanged(_xml_element_IsFeatureIdentity); }
		}

		/// <summary>
		/// Set/Get boolean for if the index is for domain attributes (Can not set true and IsAscending true). Default false.
		/// Must be set if used for Oracle.
		/// </summary>
		public bool IsIndexAttributeDomain
		{
			get { return _isIndexAttributeDomain; }
			set { _isIndexAttributeDomain = value; RaisePropertyChanged(_xml_element_IsIndexAttributeDomain); }
		}

		/// <summary>
		/// Set/Get if the index is for unique values. Default false.
		/// </summary>
		public bool IsUnique
		{
			get { return _isUnique; }
			set { _isUnique = value; RaisePropertyChanged(_xml_element_IsUnique); }
		}

		/// <summary>
		/// This method does not call the base class, so it returns true only for the seven names
		/// below. Any other element returns false and is left to the caller.
		/// </summary>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (reader.Name == _xml_element_Name)
			{
				_name = reader.ReadBasicElement<string>();
				return true;
			}
			else if (reader.Name == _xml_element_Columns)
			{
				// Columns is read as a whole string array. An element with no items gives whatever
				// ReadArrayElement returns for an empty array.
				_columns = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}
			else if (reader.Name == _xml_element_Description)
			{
				_description = reader.ReadBasicElement<string>();
				return true;
			}
			else if (reader.Name == _xml_element_IsAscending)
			{
				_isAscending = reader.ReadBasicElement<bool>();
				return true;
			}
			else if (reader.Name == _xml_element_IsFeatureIdentity)
			{
				_isFeatureIdentity = reader.ReadBasicElement<bool>();
				return true;
			}

			else if (reader.Name == _xml_element_IsIndexAttributeDomain)
			{
				_isIndexAttributeDomain = reader.ReadBasicElement<bool>();
				return true;
			}
			else if (reader.Name == _xml_element_IsUnique)
			{
				_isUnique = reader.ReadBasicElement<bool>();
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Elements are written in the same order that ReadXmlElement checks them. The base class
		/// is not asked to write anything here.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			writer.WriteElement(_xml_element_Name, _name);
			writer.WriteElement(_xml_element_Columns, _columns);
			writer.WriteElement(_xml_element_Description, _description);
			writer.WriteElement(_xml_element_IsAscending, _isAscending);
			writer.WriteElement(_xml_element_IsFeatureIdentity, _isFeatureIdentity);
			writer.WriteElement(_xml_element_IsIndexAttributeDomain, _isIndexAttributeDomain);
			writer.WriteElement(_xml_element_IsUnique, _isUnique);
		}
	}
}
