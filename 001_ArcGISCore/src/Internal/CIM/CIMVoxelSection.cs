/*
 * Holds the settings of one voxel section: name, visibility, expansion state, variable, renderer,
 * a set of slices, a slice index and a raster URI. It converts these settings to and from XML and
 * JSON. Each property setter stores the value and raises a change notification named after its XML
 * element. The XML and JSON read paths assign the backing fields directly, so loading raises no
 * notifications. Every serializer handles the base CIMObject members first and then this class's
 * members, and the static FromXml and FromJson helpers build new instances through the shared
 * generic utilities.
 */
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using ArcGIS.Core.CIM;
using global::System.Xml;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMVoxelSection : CIMObject
  {
    #region data members

      /// <summary>
      /// Each XML element name is also the name passed to RaisePropertyChanged, so renaming one
      /// changes both the serialized element and the notification name.
      /// </summary>
      private const string _xml_element_Name = "Name";
      private const string _xml_element_Visible = "Visible";
      private const string _xml_element_Expanded = "Expanded";
      private const string _xml_element_Variable = "Variable";
      private const string _xml_element_Renderer = "Renderer";
      private const string _xml_element_VoxelSlices = "VoxelSlices";
      private const string _xml_element_SectionSliceIndex = "SectionSliceIndex";
      private const string _xml_element_RasterURI = "RasterURI";
      private string _name;
      /// <summary>
      /// Starts true, so a section created in code is visible until told otherwise; Expanded and
      /// SectionSliceIndex start at their type defaults, false and 0.
      /// </summary>
      private bool _visible = true;
      private bool _expanded;
      private string _variable;
      private CIMVoxelRenderer _renderer;
      /// <summary>
      /// Typed by the abstract CIMVoxelSlice, so any non-null element is an instance of a concrete
      /// subclass such as CIMVoxelStandardSlice.
      /// </summary>
      private CIMVoxelSlice[] _voxelSlices;
      private int _sectionSliceIndex;
      private string _rasterURI;

      /// <summary>
      /// Each JSON name is used by both Serialize and Deserialize, so a change here affects reading
      /// and writing alike.
      /// </summary>
      private const string _json_property_name = "name";
      private const string _json_property_visible = "visible";
      private const string _json_property_expanded = "expanded";
      private const string _json_property_variable = "variable";
      private const string _json_property_renderer = "renderer";
      private const string _json_property_voxelSlices = "voxelSlices";
      private const string _json_property_sectionSliceIndex = "sectionSliceIndex";
      private const string _json_property_rasterURI = "rasterURI";
    #endregion

    #region public properties
    public string Name
    {
          get { return _name; }
          // No comparison is made, so the notification is raised on every assignment, even when
          // the new value equals the old one.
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
    public bool Expanded
    {
          get { return _expanded; }
          set
          {
            _expanded = value;
                RaisePropertyChanged(_xml_element_Expanded);
          }
    }
    public string Variable
    {
          get { return _variable; }
          set
          {
            _variable = value;
                RaisePropertyChanged(_xml_element_Variable);
          }
    }
    public CIMVoxelRenderer Renderer
    {
          get { return _renderer; }
          set
          {
            _renderer = value;
                RaisePropertyChanged(_xml_element_Renderer);
          }
    }
    public CIMVoxelSlice[] VoxelSlices
    {
          get { return _voxelSlices; }
          // The array reference itself is stored; changing elements in place later raises no
          // notification, only assigning a new array does.
          set
          {
            _voxelSlices = value;
                RaisePropertyChanged(_xml_element_VoxelSlices);
          }
    }
    public int SectionSliceIndex
    {
          get { return _sectionSliceIndex; }
          // Any int is accepted, including negative values; no bounds check is made here.
          set
          {
            _sectionSliceIndex = value;
                RaisePropertyChanged(_xml_element_SectionSliceIndex);
          }
    }
    public string RasterURI
    {
          get { return _rasterURI; }
          set
          {
            _rasterURI = value;
                RaisePropertyChanged(_xml_element_RasterURI);
          }
    }
    #endregion

    #region xml serialization

    /// <summary>
    /// Lets the base class claim the element first, then compares the current element name by
    /// exact, case-sensitive string equality. Returns true once the element has been read into its
    /// field, or false when the name belongs to none of this class's members.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
          if (base.ReadXmlElement(reader)) {
            return true;
        }
          if (reader.Name == _xml_element_Name)
          {
            // Assigning the field rather than the property keeps loading from raising change
            // notifications.
            _name = reader.ReadBasicElement<string>();
            return true;
          }
          if (reader.Name == _xml_element_Visible)
          {
            _visible = reader.ReadBasicElement<bool>();
            return true;
          }
          if (reader.Name == _xml_element_Expanded)
          {
            _expanded = reader.ReadBasicElement<bool>();
            return true;
          }
          if (reader.Name == _xml_element_Variable)
          {
            _variable = reader.ReadBasicElement<string>();
            return true;
          }
          if (reader.Name == _xml_element_Renderer)
          {
            // Nested CIM objects and arrays go through the CIM-specific reader helpers rather than
            // ReadBasicElement.
            _renderer = reader.ReadCIMElement<CIMVoxelRenderer>();
            return true;
          }
          if (reader.Name == _xml_element_VoxelSlices)
          {
            _voxelSlices = reader.ReadCIMArrayElement<CIMVoxelSlice>();
            return true;
          }
          if (reader.Name == _xml_element_SectionSliceIndex)
          {
            _sectionSliceIndex = reader.ReadBasicElement<int>();
            return true;
          }
          if (reader.Name == _xml_element_RasterURI)
          {
            _rasterURI = reader.ReadBasicElement<string>();
            return true;
          }
          return false;
      }

      /// <summary>
      /// Writes the base elements, then this class's members in declaration order; reading
      /// dispatches by name, so this order only fixes the layout of the output.
      /// </summary>
      protected override void WriteXmlElements(XmlWriter writer)
      {
          base.WriteXmlElements(writer);
          writer.WriteElement(_xml_element_Name, _name);
          writer.WriteElement(_xml_element_Visible, _visible);
          writer.WriteElement(_xml_element_Expanded, _expanded);
          writer.WriteElement(_xml_element_Variable, _variable);
          writer.WriteElement(_xml_element_Renderer, _renderer);
          writer.WriteArrayElement(_xml_element_VoxelSlices, _voxelSlices);
          writer.WriteElement(_xml_element_SectionSliceIndex, _sectionSliceIndex);
          writer.WriteElement(_xml_element_RasterURI, _rasterURI);
        }

    /// <summary>
    /// Parses a complete XML string into a new CIMVoxelSection through the generic reader helper.
    /// </summary>
    public static CIMVoxelSection FromXml(string xml)
    {
          return XmlReaderExtensions.FromXml<CIMVoxelSection>(xml);
        }

    public override string ToXml()
    {
          return XmlWriterExtensions.ToXml<CIMVoxelSection>(this);
    }

    #endregion

    #region json serialization

    /// <summary>
    /// Adds the base properties to jObject first, then this class's properties. For visible,
    /// expanded and sectionSliceIndex, the third argument equals that field's initial value (true,
    /// false, 0); for the string members, true is passed.
    /// </summary>
    internal override void Serialize(global::Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
          base.Serialize(jObject, settings);
          jObject.AddValueProperty(_json_property_name, _name, true);
          jObject.AddValueProperty(_json_property_visible, _visible, true);
          jObject.AddValueProperty(_json_property_expanded, _expanded, false);
          jObject.AddValueProperty(_json_property_variable, _variable, true);
          jObject.AddCIMObjectProperty(_json_property_renderer, _renderer, settings);
          jObject.AddCIMObjectArrayProperty(_json_property_voxelSlices, _voxelSlices, settings);
          jObject.AddValueProperty(_json_property_sectionSliceIndex, _sectionSliceIndex, 0);
          jObject.AddValueProperty(_json_property_rasterURI, _rasterURI, true);
        }

    /// <summary>
    /// Reads each member by its JSON name; the fields are passed by ref, so the helpers assign them
    /// directly and bypass the property setters and their notifications.
    /// </summary>
    internal override void Deserialize(global::Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
          base.Deserialize(jObject, settings);
          JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_name, ref _name);
          JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_visible, ref _visible);
          JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_expanded, ref _expanded);
          JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_variable, ref _variable);
          JsonUtils.TrySetCIMObjectMember<CIMVoxelRenderer>(jObject, _json_property_renderer, ref _renderer, settings);
          JsonUtils.TrySetCIMObjectArrayMember<CIMVoxelSlice>(jObject, _json_property_voxelSlices, ref _voxelSlices, settings);
          JsonUtils.TrySetSimpleMember<int>(jObject, _json_property_sectionSliceIndex, ref _sectionSliceIndex);
          JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_rasterURI, ref _rasterURI);
        }

    /// <summary>
    /// settings may be left null and is forwarded unchanged to JsonUtils.FromJson.
    /// </summary>
    public static CIMVoxelSection FromJson(string json, JsonDeserializationSettings settings = null)
    {
          return JsonUtils.FromJson<CIMVoxelSection>(json, settings);
        }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
          return JsonUtils.ToJson(this, settings);
    }

    #endregion
  }

}
