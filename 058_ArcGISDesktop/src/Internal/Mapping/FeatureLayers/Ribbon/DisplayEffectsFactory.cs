/*
 * Maps a fixed set of display effect names to what the ribbon needs: a new CIM effect list with
 * starting values, a gallery icon, a category, a CIM type, and a details view model for existing
 * effects. Each name lookup is a chain of case-insensitive comparisons against localized resource
 * strings held in static fields. Unknown names fall through to an empty list, the blend icon, an
 * empty category or null. BuildUpdatedLayerEffectsArray gathers the details view models' CIM
 * effects into the layer effect array, as one set or as three scale-dependent sets. A registry
 * setting gates layer support before any layer check.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Mapping.FeatureLayers.Ribbon
{
  public static class DisplayEffectsFactory
  {
    /// <summary>
    /// Ratio between neighbouring scale-dependent sets in BuildUpdatedLayerEffectsArray; with 4
    /// they sit at a quarter, one and four times the reference scale. It is a public mutable field,
    /// so assigning it moves those breakpoints for every later call.
    /// </summary>
    public static int EffectScaleFactor = 4;
    /// <summary>
    /// The layer is not examined unless the registry setting is exactly 1; only then does the
    /// blend-support check decide.
    /// </summary>
    public static bool DoesLayerSupportEffects(ArcGIS.Desktop.Mapping.Layer layer)
    {
      if (!IsLayerEffectsRegistryKeySet()) return false;
      return Utilities.DoesLayerSupportBlend(layer);
    }
    public static bool IsLayerEffectsRegistryKeySet()
    {
      int i = 0;
      try
      {
        // Reads EnableLayerEffects from the machine-wide settings key for the running product. A
        // missing key makes GetValue return null, which becomes 0, and a missing value returns the
        // default 0. A value that is not a boxed int makes the cast throw, and the empty catch
        // then leaves i at 0.
        i = (int)(Microsoft.Win32.Registry.GetValue($@"HKEY_LOCAL_MACHINE\Software\ESRI\{Framework.FrameworkApplication.ProductID}\Settings", "EnableLayerEffects", 0) ?? 0);
      }
      catch { }
      // Only 1 enables effects; 0, any other number or a failed read counts as disabled.
      return i == 1 ? true : false;
    }
    #region Display Effect Creation
    /// <summary>
    /// The effect keys are localized resource strings, read once when the class is first used;
    /// every lookup below matches a name against these fields.
    /// </summary>
    public static string InvertEffect = SymbolizerRes.InvertEffect;
    public static string HueRotateEffect = SymbolizerRes.HueRotateEffect;
    public static string BrightnessContrastEffect = SymbolizerRes.BrightnessContrastEffect;
    public static string GrayscaleEffect = SymbolizerRes.GrayscaleEffect;
    public static string SaturateEffect = SymbolizerRes.SaturateEffect;
    public static string SepiaEffect = SymbolizerRes.SepiaEffect;
    public static string TransparencyEffect = SymbolizerRes.TransparencyEffect;
    public static string BlurEffect = SymbolizerRes.BlurEffect;
    public static string BloomEffect = SymbolizerRes.BloomEffect;
    public static string DropshadowEffect = SymbolizerRes.DropshadowEffect;
    /// <summary>
    /// Builds a fresh list of CIM effects for a gallery name, each stamped with that name and a
    /// starting parameter. An unmatched name yields an empty list rather than null.
    /// </summary>
    public static List<CIMDisplayEffect> CreateDisplayEffect(string Name)
    {
      if (string.Compare(Name, InvertEffect, true) == 0)
      {
        return new() { new CIMInvertEffect() { Name = Name, Strength = 100 } };
      }
      else if (string.Compare(Name, HueRotateEffect, true) == 0)
      {
        return new() { new CIMHueRotateEffect() { Name = Name, Angle = 0 } };
      }
      else if (string.Compare(Name, BrightnessContrastEffect, true) == 0)
      {
        // Brightness/contrast is the only two-element result, with both effects sharing one Name.
        // CreateDisplayEffectDetailsViewModel routes any list longer than one to the combined
        // details view model.
        return new() { new CIMBrightnessEffect() { Name = Name, Strength = 100 },
                       new CIMContrastEffect() { Name = Name, Strength = 100 }};
      }
      else if (string.Compare(Name, GrayscaleEffect, true) == 0)
      {
        return new() { new CIMGrayScaleEffect() { Name = Name, Strength = 100 } };
      }
      else if (string.Compare(Name, SaturateEffect, true) == 0)
      {
        // Saturation starts at 200, while the other strength-based effects start at 100.
        return new() { new CIMSaturateEffect() { Name = Name, Strength = 200 } };
      }
      else if (string.Compare(Name, SepiaEffect, true) == 0)
      {
        return new() { new CIMSepiaEffect() { Name = Name, Strength = 100 } };
      }
      else if (string.Compare(Name, TransparencyEffect, true) == 0)
      {
        // Transparency here, and bloom below, get only a name, so their parameters keep the CIM
        // class defaults.
        return new() { new CIMTransparencyEffect() { Name = Name } };
      }
      else if (string.Compare(Name, BlurEffect, true) == 0)
      {
        return new() { new CIMBlurEffect() { Name = Name, BlurRadius = 5 } };
      }
      else if (string.Compare(Name, BloomEffect, true) == 0)
      {
        return new() { new CIMBloomEffect() { Name = Name } };
      }
      else if (string.Compare(Name, DropshadowEffect, true) == 0)
      {
        return new() { new CIMDropShadowEffect() { Name = Name, ShadowRadius = 5, XOffset = 5, YOffset = 5, Color = ColorFactory.Instance.BlackRGB } };
      }
      return new List<CIMDisplayEffect>();
    }
    #endregion
    #region UI Utility

    #region Display Effect Item Formatting Helpers
    /// <summary>
    /// Looks up the gallery icon in the application-wide resource dictionary; the as cast yields
    /// null if the entry is not an ImageSource.
    /// </summary>
    public static ImageSource GetIconForDisplayEffect(string Name)
    {
      if (string.Compare(Name, InvertEffect, true) == 0)
      {
        return Application.Current.Resources["EffectInvert32"] as ImageSource;
      }
      else if (string.Compare(Name, HueRotateEffect, true) == 0)
      {
        return Application.Current.Resources["EffectHueRotate32"] as ImageSource;
      }
      else if (string.Compare(Name, BrightnessContrastEffect, true) == 0)
      {
        return Application.Current.Resources["EffectBrightnessContrast32"] as ImageSource;
      }
      else if (string.Compare(Name, GrayscaleEffect, true) == 0)
      {
        return Application.Current.Resources["EffectGrayscale32"] as ImageSource;
      }
      else if (string.Compare(Name, SaturateEffect, true) == 0)
      {
        return Application.Current.Resources["EffectSaturation32"] as ImageSource;
      }
      else if (string.Compare(Name, SepiaEffect, true) == 0)
      {
        return Application.Current.Resources["EffectSepia32"] as ImageSource;
      }
      else if (string.Compare(Name, TransparencyEffect, true) == 0)
      {
        return Application.Current.Resources["EffectTransparency32"] as ImageSource;
      }
      else if (string.Compare(Name, BlurEffect, true) == 0)
      {
        return Application.Current.Resources["EffectBlur32"] as ImageSource;
      }
      else if (string.Compare(Name, BloomEffect, true) == 0)
      {
        return Application.Current.Resources["EffectBloom32"] as ImageSource;
      }
      else if (string.Compare(Name, DropshadowEffect, true) == 0)
      {
        return Application.Current.Resources["EffectDropShadow32"] as ImageSource;
      }

      // Any name outside the ten known effects gets the generic blend layers icon.
      return Application.Current.Resources["BlendLayers32"] as ImageSource;
    }
    /// <summary>
    /// Splits names into two gallery groups: seven colour adjustments, and three rasterized effects
    /// (blur, bloom, drop shadow).
    /// </summary>
    public static string GetDisplayEffectCategory(string Name)
    {
      if (string.Compare(Name, InvertEffect, true) == 0
          || string.Compare(Name, HueRotateEffect, true) == 0
          || string.Compare(Name, BrightnessContrastEffect, true) == 0
          || string.Compare(Name, GrayscaleEffect, true) == 0
          || string.Compare(Name, SaturateEffect, true) == 0
          || string.Compare(Name, SepiaEffect, true) == 0
          || string.Compare(Name, TransparencyEffect, true) == 0)
      {
        return SymbolizerRes.ColorEffectsCategory;
      }
      else if (string.Compare(Name, BlurEffect, true) == 0
               || string.Compare(Name, BloomEffect, true) == 0
               || string.Compare(Name, DropshadowEffect, true) == 0)
      {
        return SymbolizerRes.RasterizedEffectsCategory;
      }

      return string.Empty;
    }
    public static System.Type GetDisplayEffectType(string Name)
    {
      if (string.Compare(Name, InvertEffect, true) == 0)
      {
        return typeof(CIMInvertEffect);
      }
      else if (string.Compare(Name, HueRotateEffect, true) == 0)
      {
        return typeof(CIMHueRotateEffect);
      }
      else if (string.Compare(Name, BrightnessContrastEffect, true) == 0)
      {
        // Brightness/contrast reports only CIMBrightnessEffect, although CreateDisplayEffect makes
        // both a brightness and a contrast effect for it.
        return typeof(CIMBrightnessEffect);
      }
      else if (string.Compare(Name, GrayscaleEffect, true) == 0)
      {
        return typeof(CIMGrayScaleEffect);
      }
      else if (string.Compare(Name, SaturateEffect, true) == 0)
      {
        return typeof(CIMSaturateEffect);
      }
      else if (string.Compare(Name, SepiaEffect, true) == 0)
      {
        return typeof(CIMSepiaEffect);
      }
      else if (string.Compare(Name, TransparencyEffect, true) == 0)
      {
        return typeof(CIMTransparencyEffect);
      }
      else if (string.Compare(Name, BlurEffect, true) == 0)
      {
        return typeof(CIMBlurEffect);
      }
      else if (string.Compare(Name, BloomEffect, true) == 0)
      {
        return typeof(CIMBloomEffect);
      }
      else if (string.Compare(Name, DropshadowEffect, true) == 0)
      {
        return typeof(CIMDropShadowEffect);
      }

      // The null-forgiving operator hides that unknown names return null, so callers must check.
      return null!;
    }
    #endregion

    /// <summary>
    /// Chooses the details view model from the list's contents, not from a name, and passes the
    /// item type and update callback through unchanged.
    /// </summary>
    internal static DisplayEffectDetailsViewModel CreateDisplayEffectDetailsViewModel(List<CIMDisplayEffect> displayEffects, DisplayEffectItemType displayEffectItemType, IDisplayEffectUpdated displayEffectUpdated)
    {
      // Any list with more than one effect is treated as brightness/contrast. The first brightness
      // entry and the first contrast entry are passed, and either is null if absent.
      if (displayEffects.Count > 1)
        return new BrightnessAndContrastEffectDetailsViewModel(displayEffects.FirstOrDefault(x => x is CIMBrightnessEffect) as CIMBrightnessEffect,
                                                               displayEffects.FirstOrDefault(x => x is CIMContrastEffect) as CIMContrastEffect, displayEffectItemType, displayEffectUpdated);

      // Otherwise only the first element decides, tried against each type in turn. An empty list
      // makes FirstOrDefault null so every test fails and the method returns null. A single effect
      // of a type not listed here also returns null.
      var inv = displayEffects.FirstOrDefault() as CIMInvertEffect;
      if (inv is not null)
        return new InvertEffectDetailsViewModel(inv, displayEffectItemType, displayEffectUpdated);

      var hr = displayEffects.FirstOrDefault() as CIMHueRotateEffect;
      if (hr is not null)
        return new HueRotateEffectDetailsViewModel(hr, displayEffectItemType, displayEffectUpdated);

      var gs = displayEffects.FirstOrDefault() as CIMGrayScaleEffect;
      if (gs is not null)
        return new GrayScaleEffectDetailsViewModel(gs, displayEffectItemType, displayEffectUpdated);

      var sat = displayEffects.FirstOrDefault() as CIMSaturateEffect;
      if (sat is not null)
        return new SaturateEffectDetailsViewModel(sat, displayEffectItemType, displayEffectUpdated);

      var sepia = displayEffects.FirstOrDefault() as CIMSepiaEffect;
      if (sepia is not null)
        return new SepiaEffectDetailsViewModel(sepia, displayEffectItemType, displayEffectUpdated);

      var trans = displayEffects.FirstOrDefault() as CIMTransparencyEffect;
      if (trans is not null)
        return new TransparencyEffectDetailsViewModel(trans, displayEffectItemType, displayEffectUpdated);

      var blur = displayEffects.FirstOrDefault() as CIMBlurEffect;
      if (blur is not null)
        return new BlurEffectDetailsViewModel(blur, displayEffectItemType, displayEffectUpdated);

      var bloom = displayEffects.FirstOrDefault() as CIMBloomEffect;
      if (bloom is not null)
        return new BloomEffectDetailsViewModel(bloom, displayEffectItemType, displayEffectUpdated);

      var dropshadow = displayEffects.FirstOrDefault() as CIMDropShadowEffect;
      if (dropshadow is not null)
        return new DropShadowEffectDetailsViewModel(dropshadow, displayEffectItemType, displayEffectUpdated);

      return null;
    }
    #endregion

    /// <summary>
    /// Flattens the current details view models into the layer's effect array in collection order,
    /// each view model contributing all of its CIM effects. An empty collection returns null
    /// whichever way LockSizesAtSpecifiedScale is set; the null-forgiving operator at the end hides
    /// this.
    /// </summary>
    internal static CIMLayerEffect[] BuildUpdatedLayerEffectsArray(System.Collections.ObjectModel.ObservableCollection<DisplayEffectDetailsViewModel> CurrentDisplayEffects,
                                                                   bool LockSizesAtSpecifiedScale,
                                                                   double referenceScale)
    {
      if (CurrentDisplayEffects.Count > 0)
      {
        if (LockSizesAtSpecifiedScale == false)
        {
          var effects = new List<CIMDisplayEffect>();
          foreach (var displayEffect in CurrentDisplayEffects)
          {
            effects.AddRange(displayEffect.CIMDisplayEffects);
          }
          return new CIMLayerEffect[] { new CIMLayerEffect() { Effects = effects.ToArray() } };
        }
        else
        {
          //scaling so we need scale dependent layer effects for each set
          var fullSet = new List<CIMDisplayEffect>();
          var halfSet = new List<CIMDisplayEffect>();
          var doubleSet = new List<CIMDisplayEffect>();
          // Each view model adds one Multiply, one None and one Divide copy per pass, so the three
          // sets stay aligned element for element.
          foreach (var displayEffect in CurrentDisplayEffects)
          {
            fullSet.AddRange(displayEffect.CopyAndScale(EffectParameterScaling.Multiply));
            halfSet.AddRange(displayEffect.CopyAndScale(EffectParameterScaling.None));
            doubleSet.AddRange(displayEffect.CopyAndScale(EffectParameterScaling.Divide));
          }
          // The Multiply copies go to referenceScale / EffectScaleFactor, the unscaled copies (in
          // halfSet) to referenceScale, and the Divide copies (in doubleSet) to referenceScale *
          // EffectScaleFactor. The division is floating-point because referenceScale is a double.
          // With referenceScale 10000 and factor 4, the entries sit at 2500, 10000 and 40000.
          var halfScale = new CIMScaleDependentLayerEffect() { Scale = referenceScale / EffectScaleFactor, Effects = fullSet.ToArray() };
          var fullScale = new CIMScaleDependentLayerEffect() { Scale = referenceScale, Effects = halfSet.ToArray() };
          var doubleScale = new CIMScaleDependentLayerEffect() { Scale = referenceScale * EffectScaleFactor, Effects = doubleSet.ToArray() };

          return new CIMLayerEffect[] { halfScale, fullScale, doubleScale };
        }
      }
      return null!;
    }
  }
}
