/*
 * Holds per-field display settings: name, display name, visibility, width, sort info, sort order,
 * field order and a group flag. This abstract class stores the values, raises a change
 * notification from each setter, and reads and writes the values as XML, JSON and binary. For each
 * format it hands the reader or writer to the base class before its own members, and subclasses
 * build on this the same way. The binary reader and writer depend on an identical member order.
 */
using System;
using System.Xml;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace ArcGIS.Core.CIM
{
  public abstract class CIMTableField : CIMObject
  {
    private const string _xml_element_Name = "Name";
    private const string _xml_element_IsVisible = "IsVisible";
    private const string _xml_element_Width = "Width";
    private const string _xml_element_SortInfo = "SortInfo";
    private const string _xml_element_SortOrder = "SortOrder";
    private const string _xml_element_FieldOrder = "FieldOrder";
    private const string _xml_element_Group = "Group";
    private const string _xml_element_DisplayName = "DisplayName";
    private const string _json_property_name = "name";
    private const string _json_property_isVisible = "isVisible";
    private const string _json_property_width = "width";
    private const string _json_property_sortInfo = "sortInfo";
    private const string _json_property_sortOrder = "sortOrder";
    private const string _json_property_fieldOrder = "fieldOrder";
    private const string _json_property_group = "group";
    private const string _json_property_displayName = "displayName";
    /// <summary>
    /// Initial values are visibility false, width 0.0, sort info None, sort order -1, field order 0
    /// and group false; the JSON writer is handed these same values as defaults, except for sort
    /// info.
    /// </summary>
    private string _name = null;
    private bool _isVisible = false;
    private double _width = 0.0;
    private FieldSortInfo _sortInfo = FieldSortInfo.None;
    /// <summary>
    /// Sort order starts at -1, and nothing checks it against a range, so any int, including other
    /// negatives, is stored as given.
    /// </summary>
    private int _sortOrder = -1;
    private int _fieldOrder = 0;
    private bool _group = false;
    private string _displayName = null;
    /// <summary>
    /// field name
    /// </summary>
    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        _name = value;
        RaisePropertyChanged(_xml_element_Name);
      }
    }
    /// <summary>
    /// visible?
    /// </summary>
    public bool IsVisible
    {
      get
      {
        return _isVisible;
      }
      set
      {
        // Every assignment raises the notification, even when the value is unchanged; the readers
        // below write fields directly and raise none.
        _isVisible = value;
        RaisePropertyChanged(_xml_element_IsVisible);
      }
    }
    /// <summary>
    /// Width
    /// </summary>
    public double Width
    {
      get
      {
        return _width;
      }
      set
      {
        _width = value;
        RaisePropertyChanged(_xml_element_Width);
      }
    }
    /// <summary>
    /// sort info
    /// </summary>
    public FieldSortInfo SortInfo
    {
      get
      {
        return _sortInfo;
      }
      set
      {
        _sortInfo = value;
        RaisePropertyChanged(_xml_element_SortInfo);
      }
    }
    /// <summary>
    /// sort order
    /// </summary>
    public int SortOrder
    {
      get
      {
        return _sortOrder;
      }
      set
      {
        _sortOrder = value;
        RaisePropertyChanged(_xml_element_SortOrder);
      }
    }
    /// <summary>
    /// ordered position
    /// </summary>
    public int FieldOrder
    {
      get
      {
        return _fieldOrder;
      }
      set
      {
        _fieldOrder = value;
        RaisePropertyChanged(_xml_element_FieldOrder);
      }
    }
    /// <summary>
    /// group by this field
    /// </summary>
    public bool Group
    {
      get
      {
        return _group;
      }
      set
      {
        _group = value;
        RaisePropertyChanged(_xml_element_Group);
      }
    }
    /// <summary>
    /// display name
    /// </summary>
    public string DisplayName
    {
      get
      {
        return _displayName;
      }
      set
      {
        _displayName = value;
        RaisePropertyChanged(_xml_element_DisplayName);
      }
    }
    /// <summary>
    /// handle xml elements (specific to CIMTableField)
    /// </summary>
    /// <returns>true if caller should continue, false to exit</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class sees each element first. Only names it does not consume are matched here,
      // in any order, and a repeated element overwrites the earlier value.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Name)
      {
        _name = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_IsVisible)
      {
        _isVisible = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_Width)
      {
        _width = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_SortInfo)
      {
        _sortInfo = reader.ReadBasicElement<FieldSortInfo>();
        return true;
      }

      if (reader.Name == _xml_element_SortOrder)
      {
        _sortOrder = reader.ReadBasicElement<int>();
        return true;
      }

      if (reader.Name == _xml_element_FieldOrder)
      {
        _fieldOrder = reader.ReadBasicElement<int>();
        return true;
      }

      if (reader.Name == _xml_element_Group)
      {
        _group = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_DisplayName)
      {
        _displayName = reader.ReadBasicElement<string>();
        return true;
      }
    
      // False hands an element unknown to both this class and its base back to the caller.
      return false;
    }
    /// <summary>
    /// write xml elements (specific to CIMTableField)
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written first, then these eight in declaration order; the reader does
      // not rely on that order.
      base.WriteXmlElements(writer);

      WriteElement(writer, _xml_element_Name, _name);      
      WriteElement(writer, _xml_element_IsVisible, _isVisible);      
      WriteElement(writer, _xml_element_Width, _width);      
      WriteElement(writer, _xml_element_SortInfo, _sortInfo);      
      WriteElement(writer, _xml_element_SortOrder, _sortOrder);      
      WriteElement(writer, _xml_element_FieldOrder, _fieldOrder);      
      WriteElement(writer, _xml_element_Group, _group);      
      WriteElement(writer, _xml_element_DisplayName, _displayName);            
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);      
      // The two strings are added with a true flag instead of a default value, while the numeric
      // and flag members are given the defaults that match their initializers.
      jObject.AddValueProperty(_json_property_name, _name, true);      
      jObject.AddValueProperty(_json_property_isVisible, _isVisible, false, settings);      
      jObject.AddValueProperty(_json_property_width, _width, 0.0, settings);      
      // Sort info is always set, as the enum's text form, and is given no default, unlike the
      // members around it.
      jObject[_json_property_sortInfo] = ArcGIS.Core.CIM.XmlWriterExtensions.EnumText(_sortInfo);
      jObject.AddValueProperty(_json_property_sortOrder, _sortOrder, -1, settings);      
      jObject.AddValueProperty(_json_property_fieldOrder, _fieldOrder, 0, settings);      
      jObject.AddValueProperty(_json_property_group, _group, false, settings);      
      jObject.AddValueProperty(_json_property_displayName, _displayName, true);            
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_name, ref _name);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_isVisible, ref _isVisible);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_width, ref _width);
      // Sort info goes through the enum helper to match the text form written by Serialize. The
      // other fields are passed by ref, so each keeps its current value unless its helper assigns
      // it.
      JsonUtils.TrySetEnumMember(jObject, _json_property_sortInfo, ref _sortInfo);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_sortOrder, ref _sortOrder);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_fieldOrder, ref _fieldOrder);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_group, ref _group);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_displayName, ref _displayName);      
    }

    #region Binary Serialization

    /// <summary>
    /// deserialize populates all properties in this object based on the input binary
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      // No GUID is read at this level; members follow the base in the same order that Serialize
      // writes them.
      base.Deserialize(reader);      
			_name = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_isVisible = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader);
			_width = reader.ReadDouble();
			// C# accepts any int in a cast to an enum, so a stored value outside the defined
			// members, such as 99, becomes a FieldSortInfo of 99 without error.
			_sortInfo = (FieldSortInfo)reader.ReadInt32();
			_sortOrder = reader.ReadInt32();
			_fieldOrder = reader.ReadInt32();
			_group = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader);
			_displayName = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		}

    /// <summary>
    /// serialize all the properties in this past object by writing to output binary
    /// </summary>
    /// <param name="writer">write to the binary output stream</param>
    /// <param name="writeCLSID">write the GUID of this class first</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // This abstract class writes no GUID and does not consult writeCLSID; passing false to the
      // base keeps any GUID out of this part of the stream.
      base.Serialize(writer, false);	
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_isVisible, writer);
			writer.Write(_width);
			// Convert.ToInt32 writes the enum's numeric value as four bytes, the width that the
			// reader casts back from.
			writer.Write(Convert.ToInt32(_sortInfo));
			writer.Write(_sortOrder);
			writer.Write(_fieldOrder);
			// The group flag and display name close the record and must stay in this position to
			// match the reads in Deserialize.
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_group, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_displayName, writer, BinaryUtil.StringSizeType.CharacterCount);
		}
		#endregion					
	}
}
