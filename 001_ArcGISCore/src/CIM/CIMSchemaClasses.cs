using System;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>The class styles of an annotation table.</summary>
  public class CIMAnnoClassStyleCollection : CIMObject
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.CIM.CIMAnnoClassStyleCollection");
  }

  /// <summary>The base of feature tables, such as the annotation table.</summary>
  public abstract class CIMBasicFeatureTable : CIMDisplayTable
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.CIM.CIMBasicFeatureTable");
  }

  /// <summary>A bookmark: a saved view of a map.</summary>
  public class CIMBookmark : CIMObject
  {
    internal static Guid CLSID { get; } = new Guid(3346382249u, 16557, 17366, 130, 152, 61, 199, 122, 103, 106, 254);

    /// <summary>The bookmark's name.</summary>
    public string Name { get; set; }

    /// <summary>The group the bookmark is listed in.</summary>
    public string GroupName { get; set; }

    /// <summary>The bookmark's description.</summary>
    public string Description { get; set; }

    /// <summary>The path of the bookmark's picture.</summary>
    public string ThumbnailImagePath { get; set; }

    /// <summary>The place the bookmark shows: the view's camera.</summary>
    public CIMViewCamera Camera { get; set; }

    /// <summary>The time the bookmark shows; null for none.</summary>
    public TimeExtent TimeExtent { get; set; }

    /// <summary>The extent the bookmark shows, where it is given as one instead of a camera.</summary>
    public ArcGIS.Core.Geometry.Envelope Location { get; set; }

    /// <summary>How the bookmark's time extent relates to the data's times.</summary>
    public esriTimeRelation TimeRelation { get; set; }

    /// <summary>The range the bookmark shows (its current range and relation); null for none.</summary>
    public CIMRangeDefinition RangeExtent { get; set; }

    /// <summary>The ranges the bookmark shows for single layers; null for none.</summary>
    public CIMLayerRange[] LayerRangeExtents { get; set; }
  }

  /// <summary>A datum transformation a map uses.</summary>
  public partial class CIMDatumTransform : CIMObject
  {
    internal static Guid CLSID { get; } = new Guid(660767849u, 62589, 19035, 165, 94, 210, 111, 6, 71, 178, 10);
  }

  /// <summary>A declination angle shown by a north arrow.</summary>
  public class CIMDeclination : CIMObject
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.CIM.CIMDeclination");
  }

  /// <summary>How a loaded entity looks up one of several types.</summary>
  public class CIMKnowledgeGraphMultipleTypeLookup : CIMObject
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.CIM.CIMKnowledgeGraphMultipleTypeLookup");
  }

  /// <summary>A symbol class of a restriction status renderer.</summary>
  public partial class CIMRestrictionStatusSymbolClass : CIMObject
  {
    internal static Guid CLSID { get; } = new Guid(3870716676u, 38530, 18596, 178, 14, 163, 2, 168, 236, 42, 86);
  }

  /// <summary>Filters every instance of a named type.</summary>
  public class CIMKnowledgeGraphNamedTypeFilterByType : CIMKnowledgeGraphNamedTypeFilter
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static new Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.CIM.CIMKnowledgeGraphNamedTypeFilterByType");
  }

  /// <summary>The toon visual effect.</summary>
  public class CIMToonEffect : CIMVisualEffect
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.CIM.CIMToonEffect");
  }

  /// <summary>The tilt shift visual effect.</summary>
  public class CIMTiltShiftEffect : CIMVisualEffect
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.CIM.CIMTiltShiftEffect");
  }

  /// <summary>The pixelated visual effect.</summary>
  public class CIMPixelatedEffect : CIMVisualEffect
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.CIM.CIMPixelatedEffect");
  }

  /// <summary>The pencil sketch visual effect.</summary>
  public class CIMPencilSketchEffect : CIMVisualEffect
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.CIM.CIMPencilSketchEffect");
  }

  /// <summary>The cross mosaic visual effect.</summary>
  public class CIMCrossMosaicEffect : CIMVisualEffect
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.CIM.CIMCrossMosaicEffect");
  }

  /// <summary>The borderlands visual effect.</summary>
  public class CIMBorderlandsEffect : CIMVisualEffect
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.CIM.CIMBorderlandsEffect");
  }

  /// <summary>The blueprint visual effect.</summary>
  public class CIMBlueprintEffect : CIMVisualEffect
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.CIM.CIMBlueprintEffect");
  }

  /// <summary>The bloom postprocessing effect.</summary>
  public class CIMBloomPostprocessingEffect : CIMPostprocessingEffect
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.CIM.CIMBloomPostprocessingEffect");
  }

  /// <summary>The color grading postprocessing effect.</summary>
  public class CIMColorGradingPostprocessingEffect : CIMPostprocessingEffect
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.CIM.CIMColorGradingPostprocessingEffect");
  }

  /// <summary>The vignette postprocessing effect.</summary>
  public class CIMVignettePostprocessingEffect : CIMPostprocessingEffect
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.CIM.CIMVignettePostprocessingEffect");
  }

  /// <summary>A scale bar with two units, one on each side: an upper and a lower scale bar.</summary>
  public class CIMDualScaleBar : CIMScaleBar
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static new Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.CIM.CIMDualScaleBar");

    private const string _xml_element_UpperScaleBar = @"UpperScaleBar";
    private const string _xml_element_LowerScaleBar = @"LowerScaleBar";
    private const string _json_property_upperScaleBar = @"upperScaleBar";
    private const string _json_property_lowerScaleBar = @"lowerScaleBar";

    private CIMScaleBar _upperScaleBar;
    private CIMScaleBar _lowerScaleBar;

    /// <summary>The scale bar drawn above, in the first unit.</summary>
    public CIMScaleBar UpperScaleBar
    {
      get => _upperScaleBar;
      set { _upperScaleBar = value; RaisePropertyChanged(_xml_element_UpperScaleBar); }
    }

    /// <summary>The scale bar drawn below, in the second unit.</summary>
    public CIMScaleBar LowerScaleBar
    {
      get => _lowerScaleBar;
      set { _lowerScaleBar = value; RaisePropertyChanged(_xml_element_LowerScaleBar); }
    }

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_UpperScaleBar)
      {
        _upperScaleBar = reader.ReadCIMElement<CIMScaleBar>();
        return true;
      }
      if (reader.Name == _xml_element_LowerScaleBar)
      {
        _lowerScaleBar = reader.ReadCIMElement<CIMScaleBar>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_UpperScaleBar, _upperScaleBar);
      writer.WriteElement(_xml_element_LowerScaleBar, _lowerScaleBar);
    }

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_upperScaleBar, _upperScaleBar, settings);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_lowerScaleBar, _lowerScaleBar, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetCIMObjectMember(_json_property_upperScaleBar, ref _upperScaleBar, settings);
      jObject.TrySetCIMObjectMember(_json_property_lowerScaleBar, ref _lowerScaleBar, settings);
    }
  }

  /// <summary>A scale bar whose divisions are filled in two rows.</summary>
  public class CIMDoubleFillScaleBar : CIMScaleBar
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static new Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.CIM.CIMDoubleFillScaleBar");
  }

  /// <summary>A frame that shows attachments of features: a page element whose images stand in a grid of rows and columns.</summary>
  public class CIMAttachmentFrame : CIMFrameElement
  {
    /// <summary>The rows and columns of the image grid.</summary>
    public int GridRows { get; set; }

    public int GridColumns { get; set; }

    /// <summary>The size of each image in page units (a resized frame rescales its images to fill it).</summary>
    public double ImageHeight { get; set; }

    public double ImageWidth { get; set; }

    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.CIM.CIMAttachmentFrame");
  }

  /// <summary>The result of a filtered find paths query.</summary>
  public class CIMFilteredFindPathsResult : CIMObject
  {
    internal static Guid CLSID { get; } = new Guid(1698509625u, 45354, 18549, 156, 171, 111, 17, 86, 9, 199, 205);
  }

  /// <summary>The statistics of a filtered find paths query.</summary>
  public class CIMFilteredFindPathsStatistics : CIMObject
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.CIM.CIMFilteredFindPathsStatistics");
  }

  /// <summary>An error of a filtered find paths query.</summary>
  public class CIMFilteredFindPathsError : CIMObject
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.CIM.CIMFilteredFindPathsError");
  }
}
