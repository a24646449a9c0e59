/*
 * Holds an array of voxel slices together with visibility and expansion flags, and converts the
 * whole group to and from XML and JSON. Because the array is typed by the abstract CIMVoxelSlice,
 * its non-null elements are concrete slice subclasses. Setters store the value and raise a
 * notification named after the XML element, while the XML and JSON read paths write the fields
 * directly, so loading raises none. Every serializer handles the base CIMObject members before its
 * own.
 */
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using ArcGIS.Core.CIM;
using global::System.Xml;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMVoxelSliceContainer : CIMObject
  {
    #region data members

      private const string _xml_element_VoxelSlices = "VoxelSlices";
      private const string _xml_element_Expanded = "Expanded";
      private const string _xml_element_Visible = "Visible";
      private CIMVoxelSlice[] _voxelSlices;
      private bool _expanded;
      /// <summary>
      /// Visible starts true and Expanded starts false, matching the third arguments given for them
      /// in Serialize.
      /// </summary>
      private bool _visible = true;

      private const string _json_property_voxelSlices = "voxelSlices";
      private const string _json_property_expanded = "expanded";
      private const string _json_property_visible = "visible";
    #endregion

    #region public properties
    /// <summary>
    /// The getter hands out the stored array, not a copy; replacing the array raises a
    /// notification, but editing its elements does not.
    /// </summary>
    public CIMVoxelSlice[] VoxelSlices
    {
          get { return _voxelSlices; }
          set
          {
            _voxelSlices = value;
                RaisePropertyChanged(_xml_element_VoxelSlices);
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
    /// Delegates to the base first. When the name matches VoxelSlices, Expanded or Visible, it
    /// reads the element into the field and returns true; otherwise it returns false.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
          if (base.ReadXmlElement(reader)) {
            return true;
        }
          if (reader.Name == _xml_element_VoxelSlices)
          {
            // Reads the slices as a CIM array of the abstract slice type rather than as a basic
            // value.
            _voxelSlices = reader.ReadCIMArrayElement<CIMVoxelSlice>();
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
      /// Output order is base elements, then the slices, Expanded and Visible.
      /// </summary>
      protected override void WriteXmlElements(XmlWriter writer)
      {
          base.WriteXmlElements(writer);
          writer.WriteArrayElement(_xml_element_VoxelSlices, _voxelSlices);
          writer.WriteElement(_xml_element_Expanded, _expanded);
          writer.WriteElement(_xml_element_Visible, _visible);
        }

    public static CIMVoxelSliceContainer FromXml(string xml)
    {
          return XmlReaderExtensions.FromXml<CIMVoxelSliceContainer>(xml);
        }

    public override string ToXml()
    {
          return XmlWriterExtensions.ToXml<CIMVoxelSliceContainer>(this);
    }

    #endregion

    #region json serialization

    /// <summary>
    /// Adds the base properties, then the slice array and the two flags; each flag's third argument
    /// equals its field initializer.
    /// </summary>
    internal override void Serialize(global::Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
          base.Serialize(jObject, settings);
          jObject.AddCIMObjectArrayProperty(_json_property_voxelSlices, _voxelSlices, settings);
          jObject.AddValueProperty(_json_property_expanded, _expanded, false);
          jObject.AddValueProperty(_json_property_visible, _visible, true);
        }

    /// <summary>
    /// Each helper receives its field by ref, so values land without going through the setters and
    /// no notifications are raised.
    /// </summary>
    internal override void Deserialize(global::Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
          base.Deserialize(jObject, settings);
          JsonUtils.TrySetCIMObjectArrayMember<CIMVoxelSlice>(jObject, _json_property_voxelSlices, ref _voxelSlices, settings);
          JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_expanded, ref _expanded);
          JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_visible, ref _visible);
        }

    /// <summary>
    /// Creates a new container from a JSON string; settings may be null and is forwarded unchanged.
    /// </summary>
    public static CIMVoxelSliceContainer FromJson(string json, JsonDeserializationSettings settings = null)
    {
          return JsonUtils.FromJson<CIMVoxelSliceContainer>(json, settings);
        }

    /// <summary>
    /// Serializes this instance through the generic JsonUtils helper, passing settings as given.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
          return JsonUtils.ToJson(this, settings);
    }

    #endregion
  }

}
