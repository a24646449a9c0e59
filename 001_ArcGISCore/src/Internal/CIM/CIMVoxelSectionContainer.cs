/*
 * Groups voxel sections into one array with its own visibility and expansion flags, and converts
 * the group to and from XML and JSON. Setters store the value and raise a notification named after
 * the XML element, while the read paths fill the fields directly. The sections are handled as a
 * CIM array whose items are CIMVoxelSection objects, and the base CIMObject members are always
 * processed before this class's.
 */
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using ArcGIS.Core.CIM;
using global::System.Xml;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMVoxelSectionContainer : CIMObject
  {
    #region data members

      private const string _xml_element_VoxelSections = "VoxelSections";
      private const string _xml_element_Expanded = "Expanded";
      private const string _xml_element_Visible = "Visible";
      private CIMVoxelSection[] _voxelSections;
      private bool _expanded;
      /// <summary>
      /// Visible starts true and Expanded starts false; these match the third arguments passed for
      /// them in Serialize.
      /// </summary>
      private bool _visible = true;

      private const string _json_property_voxelSections = "voxelSections";
      private const string _json_property_expanded = "expanded";
      private const string _json_property_visible = "visible";
    #endregion

    #region public properties
    /// <summary>
    /// Returns the stored array itself, so callers share it; the notification fires only when a new
    /// array is assigned, not when its elements change.
    /// </summary>
    public CIMVoxelSection[] VoxelSections
    {
          get { return _voxelSections; }
          set
          {
            _voxelSections = value;
                RaisePropertyChanged(_xml_element_VoxelSections);
          }
    }
    public bool Expanded
    {
          get { return _expanded; }
          set
          {
            _expanded = value;
                RaisePropertyChanged(_xml_element_Expanded);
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
    /// Tries the base class first, then the three element names in turn; false means the current
    /// element matched none of them.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
          if (base.ReadXmlElement(reader)) {
            return true;
        }
          if (reader.Name == _xml_element_VoxelSections)
          {
            // Assigning the field directly skips RaisePropertyChanged during loading.
            _voxelSections = reader.ReadCIMArrayElement<CIMVoxelSection>();
            return true;
          }
          if (reader.Name == _xml_element_Expanded)
          {
            _expanded = reader.ReadBasicElement<bool>();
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
      /// Output order is base elements, then the sections, Expanded and Visible.
      /// </summary>
      protected override void WriteXmlElements(XmlWriter writer)
      {
          base.WriteXmlElements(writer);
          writer.WriteArrayElement(_xml_element_VoxelSections, _voxelSections);
          writer.WriteElement(_xml_element_Expanded, _expanded);
          writer.WriteElement(_xml_element_Visible, _visible);
        }

    public static CIMVoxelSectionContainer FromXml(string xml)
    {
          return XmlReaderExtensions.FromXml<CIMVoxelSectionContainer>(xml);
        }

    public override string ToXml()
    {
          return XmlWriterExtensions.ToXml<CIMVoxelSectionContainer>(this);
    }

    #endregion

    #region json serialization

    /// <summary>
    /// Adds the base properties, then the section array and the two flags, whose third arguments
    /// equal their field initializers.
    /// </summary>
    internal override void Serialize(global::Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
          base.Serialize(jObject, settings);
          jObject.AddCIMObjectArrayProperty(_json_property_voxelSections, _voxelSections, settings);
          jObject.AddValueProperty(_json_property_expanded, _expanded, false);
          jObject.AddValueProperty(_json_property_visible, _visible, true);
        }

    /// <summary>
    /// Fields are filled through ref parameters, which bypasses the property setters, so no change
    /// notifications are raised.
    /// </summary>
    internal override void Deserialize(global::Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
          base.Deserialize(jObject, settings);
          JsonUtils.TrySetCIMObjectArrayMember<CIMVoxelSection>(jObject, _json_property_voxelSections, ref _voxelSections, settings);
          JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_expanded, ref _expanded);
          JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_visible, ref _visible);
        }

    /// <summary>
    /// Builds a new container from a JSON string; settings may be null and is passed on as given.
    /// </summary>
    public static CIMVoxelSectionContainer FromJson(string json, JsonDeserializationSettings settings = null)
    {
          return JsonUtils.FromJson<CIMVoxelSectionContainer>(json, settings);
        }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
          return JsonUtils.ToJson(this, settings);
    }

    #endregion
  }

}
