using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// One class of a layer's legend: its label and description, the patch drawn for it, where it
  /// stands in the legend (its group and class index) and what may be edited. The engine hands the
  /// legend over; the class keeps a copy of what it held then.
  /// </summary>
  public class LegendClass : IInternalLegendClass
  {
    private readonly ImageSource _patch;
    private readonly Dictionary<string, ImageSource> _patchesByColorSettings = new Dictionary<string, ImageSource>();

    internal LegendClass(ILegendClassInterop legendClass)
    {
      Label = legendClass.GetLabel();
      Description = legendClass.GetDescription();
      IsColorRamp = legendClass.GetIsColorRamp();
      MinLabel = legendClass.GetMinLabel();
      MaxLabel = legendClass.GetMaxLabel();
      SymbolType = legendClass.GetSymbolType();
      CanEditSymbol = legendClass.GetCanEditSymbol();
      CanEditLabel = legendClass.GetCanEditLabel();
      GroupIndex = legendClass.GetGroupIndex();
      ClassIndex = legendClass.GetClassIndex();
      ColorXML = legendClass.GetColorXML();
      IsVisible = legendClass.GetVisible();
      _patch = ToImage(legendClass.GetBuffer(), legendClass.GetBufferSize());
      int count = legendClass.GetLegendClassImagesByColorSettingsCount();
      for (int i = 0; i < count; i++)
      {
        legendClass.GetLegendClassImageByColorSettings(i, out string colorSettingsKey, out IntPtr buffer, out int bufferSize);
        if (colorSettingsKey != null)
          _patchesByColorSettings[colorSettingsKey] = ToImage(buffer, bufferSize);
      }
    }

    /// <summary>The class's label in the legend.</summary>
    public string Label { get; }

    /// <summary>The class's description.</summary>
    public string Description { get; }

    /// <summary>The patch drawn for the class.</summary>
    public ImageSource Patch => _patch;

    /// <summary>Whether the class shows a color ramp (from <see cref="MinLabel"/> to <see cref="MaxLabel"/>).</summary>
    public bool IsColorRamp { get; }

    public string MinLabel { get; }

    public string MaxLabel { get; }

    /// <summary>The kind of symbol the class draws with.</summary>
    public string SymbolType { get; }

    /// <summary>Whether the class's symbol may be edited.</summary>
    public bool CanEditSymbol { get; }

    /// <summary>Whether the class's label may be edited.</summary>
    public bool CanEditLabel { get; }

    /// <summary>The index of the class's group in the layer's legend.</summary>
    public int GroupIndex { get; }

    /// <summary>The index of the class in its group.</summary>
    public int ClassIndex { get; }

    /// <summary>The class's color as CIM XML (for a class that stands for a color).</summary>
    public string ColorXML { get; }

    /// <summary>Whether the class is shown.</summary>
    public bool IsVisible { get; }

    /// <summary>
    /// The patch drawn for the class under the color model and profiles; the default patch where
    /// the engine drew none for them.
    /// </summary>
    public ImageSource GetPatchForColorSettings(ColorManagementSettings colorSettings)
    {
      if (colorSettings != null && _patchesByColorSettings.TryGetValue(ToKey(colorSettings), out ImageSource patch) && patch != null)
        return patch;
      return _patch;
    }

    /// <summary>The key a patch for color settings is looked up by: the model and its two profiles.</summary>
    private static string ToKey(ColorManagementSettings settings) =>
      $"{settings.ColorModel}|{settings.RGBColorProfile}|{settings.CMYKColorProfile}";

    /// <summary>The image the engine's patch buffer holds (an encoded bitmap), or null.</summary>
    private static ImageSource ToImage(IntPtr buffer, int size)
    {
      if (buffer == IntPtr.Zero || size <= 0)
        return null;
      var bytes = new byte[size];
      Marshal.Copy(buffer, bytes, 0, size);
      try
      {
        using (var stream = new MemoryStream(bytes))
        {
          var frame = BitmapDecoder.Create(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad).Frames.FirstOrDefault();
          frame?.Freeze();
          return frame;
        }
      }
      catch (Exception e) when (e is NotSupportedException || e is FileFormatException)
      {
        return null;
      }
    }
  }

  /// <summary>A group of a layer's legend: its heading and its classes.</summary>
  public class LegendGroup
  {
    internal LegendGroup(ILegendGroupInterop legendGroup)
    {
      Heading = legendGroup.GetHeading();
      LegendGroupType = legendGroup.GetLegendGroupType();
      VariableName = legendGroup.GetVariableName();
      RendererTarget = legendGroup.GetRendererTarget();
      LegendClasses = (legendGroup.GetLegendClasses() ?? Array.Empty<ILegendClassInterop>()).Select(c => new LegendClass(c)).ToList();
    }

    /// <summary>The group's heading.</summary>
    public string Heading { get; }

    /// <summary>The renderer the group shows (a stream layer's observations, tracks, bins or clusters have their own).</summary>
    internal ArcGIS.Desktop.Internal.Mapping.RendererTarget RendererTarget { get; }

    /// <summary>The group's classes, in legend order.</summary>
    public IReadOnlyList<LegendClass> LegendClasses { get; }

    /// <summary>The name of the variable the group shows (a voxel layer's), or null.</summary>
    public string VariableName { get; }

    internal LegendGroupType LegendGroupType { get; }
  }
}
