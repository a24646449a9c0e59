/*
 * Abstract base for voxel slices. It holds the name and visibility shared by slices and reads and
 * writes those two members in XML and JSON after the base CIMObject members. It defines no
 * FromXml, ToXml, FromJson or ToJson of its own; CIMVoxelStandardSlice supplies those for its
 * concrete type.
 */
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using ArcGIS.Core.CIM;
using global::System.Xml;

namespace ArcGIS.Core.Internal.CIM
{
  public abstract class CIMVoxelSlice : CIMObject
  {
    #region data members

      private const string _xml_element_Name = "Name";
      private const string _xml_element_Visible = "Visible";
      private string _name;
      /// <summary>
      /// Starts true, so a new slice is visible by default; this matches the third argument passed
      /// in Serialize.
      /// </summary>
      private bool _visible = true;

      private const string _json_property_name = "name";
      private const string _json_property_visible = "visible";
    #endregion

    #region public properties
    public string Name
    {
          get { return _name; }
          set
          {
            _name = value;
                RaisePropertyChanged(_xml_element_Name);
          }
    }
    public bool Visible
    {
          get { return _visible; }
          set
          {
            _visible = value;
                RaisePropertyChanged(_xml_element_Visible);
          }
    }
    #endregion

    #region xml serialization

    /// <summary>
    /// CIMVoxelStandardSlice calls this through base.ReadXmlElement before checking its own
    /// elements, so Name and Visible are matched here for that type too.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
          if (base.ReadXmlElement(reader)) {
            return true;
        }
          if (reader.Name == _xml_element_Name)
          {
            _name = reader.ReadBasicElement<string>();
            return true;
          }
          if (reader.Name == _xml_element_Visible)
          {
            _visible = reader.ReadBasicElement<bool>();
            return true;
          }
          return false;
      }

      /// <summary>
      /// Writes Name and Visible after the base elements; in CIMVoxelStandardSlice, Position and
      /// Normal follow once this returns.
      /// </summary>
      protected override void WriteXmlElements(XmlWriter writer)
      {
          base.WriteXmlElements(writer);
          writer.WriteElement(_xml_element_Name, _name);
          writer.WriteElement(_xml_element_Visible, _visible);
        }

    #endregion

    #region json serialization

    internal override void Serialize(global::Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
          base.Serialize(jObject, settings);
          jObject.AddValueProperty(_json_property_name, _name, true);
          jObject.AddValueProperty(_json_property_visible, _visible, true);
        }

    /// <summary>
    /// Assigns the fields through ref parameters, so loading raises no property-change
    /// notifications.
    /// </summary>
    internal override void Deserialize(global::Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
          base.Deserialize(jObject, settings);
          JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_name, ref _name);
          JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_visible, ref _visible);
        }

    #endregion
  }

}
