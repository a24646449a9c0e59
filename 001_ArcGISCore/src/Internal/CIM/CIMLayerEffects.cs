using System;
using ArcGIS.Core.Internal;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>A visual effect applied to a layer's drawing.</summary>
  public class CIMLayerEffect : CIMObject
  {
    /// <summary>The display effects the layer draws with, in drawing order.</summary>
    public CIMDisplayEffect[] Effects { get; set; }
    internal static Guid CLSID { get; } = new Guid(3525765877u, 56085, 17423, 152, 151, 111, 91, 21, 210, 195, 124);
  }

  // The effects below are the display effects that a layer effect holds (CIMDisplayEffect, below).
  /// <summary>The bloom layer effect.</summary>
  public class CIMBloomEffect : CIMRasterDisplayEffect
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static new Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.Internal.CIM.CIMBloomEffect");
  }

  /// <summary>The blur layer effect.</summary>
  public class CIMBlurEffect : CIMRasterDisplayEffect
  {
    public double BlurRadius { get; set; }
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static new Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.Internal.CIM.CIMBlurEffect");
  }

  /// <summary>The brightness layer effect.</summary>
  public class CIMBrightnessEffect : CIMDisplayEffect
  {
    public double Strength { get; set; }
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static new Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.Internal.CIM.CIMBrightnessEffect");
  }

  /// <summary>The contrast layer effect.</summary>
  public class CIMContrastEffect : CIMDisplayEffect
  {
    public double Strength { get; set; }
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static new Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.Internal.CIM.CIMContrastEffect");
  }

  /// <summary>The drop shadow layer effect.</summary>
  public class CIMDropShadowEffect : CIMRasterDisplayEffect
  {
    public double ShadowRadius { get; set; }
    public double XOffset { get; set; }
    public double YOffset { get; set; }
    public CIMColor Color { get; set; }
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static new Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.Internal.CIM.CIMDropShadowEffect");
  }

  /// <summary>The gray scale layer effect.</summary>
  public class CIMGrayScaleEffect : CIMDisplayEffect
  {
    public double Strength { get; set; }
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static new Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.Internal.CIM.CIMGrayScaleEffect");
  }

  /// <summary>The hue rotate layer effect.</summary>
  public class CIMHueRotateEffect : CIMDisplayEffect
  {
    /// <summary>Degrees the hues turn by.</summary>
    public double Angle { get; set; }
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static new Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.Internal.CIM.CIMHueRotateEffect");
  }

  /// <summary>The invert layer effect.</summary>
  public class CIMInvertEffect : CIMDisplayEffect
  {
    public double Strength { get; set; }
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static new Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.Internal.CIM.CIMInvertEffect");
  }

  /// <summary>The saturate layer effect.</summary>
  public class CIMSaturateEffect : CIMDisplayEffect
  {
    public double Strength { get; set; }
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static new Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.Internal.CIM.CIMSaturateEffect");
  }

  /// <summary>The sepia layer effect.</summary>
  public class CIMSepiaEffect : CIMDisplayEffect
  {
    public double Strength { get; set; }
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static new Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.Internal.CIM.CIMSepiaEffect");
  }

  /// <summary>The transparency layer effect.</summary>
  public class CIMTransparencyEffect : CIMDisplayEffect
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static new Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.Internal.CIM.CIMTransparencyEffect");
  }

  /// <summary>A display effect.</summary>
  public class CIMDisplayEffect : CIMObject
  {
    public string Name { get; set; }
    public bool Enabled { get; set; } = true;
    internal static Guid CLSID { get; } = new Guid(3651837288u, 47376, 16734, 134, 145, 186, 2, 161, 181, 92, 183);
  }

  /// <summary>A display effect drawn on the layer's rasterized image (blur, bloom, drop shadow): a layer holds one of each kind at most.</summary>
  public class CIMRasterDisplayEffect : CIMDisplayEffect
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static new Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.Internal.CIM.CIMRasterDisplayEffect");
  }

  /// <summary>A layer effect that applies within a scale range.</summary>
  public class CIMScaleDependentLayerEffect : CIMLayerEffect
  {
    /// <summary>The scale the effects are set for.</summary>
    public double Scale { get; set; }
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static new Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.Internal.CIM.CIMScaleDependentLayerEffect");
  }

  /// <summary>The effects of a feature layer.</summary>
  public class CIMFeatureLayerEffect : CIMObject
  {
    internal static Guid CLSID { get; } = new Guid(1643592541, 24074, 18257, 172, 89, 2, 251, 233, 218, 175, 220);
  }

  /// <summary>An air flow rate of a plume simulation.</summary>
  public class CIMAirFlowRate : CIMObject
  {
    internal static Guid CLSID { get; } = new Guid(326091894u, 48272, 19617, 134, 110, 186, 214, 91, 173, 164, 232);
  }

  /// <summary>A connection to a server on the local network.</summary>
  public class CIMLANServerConnection : CIMObject
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.Internal.CIM.CIMLANServerConnection");
  }

  /// <summary>A raster catalog layer.</summary>
  public class CIMRasterCatalogLayer : CIMObject
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.Internal.CIM.CIMRasterCatalogLayer");
  }
}
