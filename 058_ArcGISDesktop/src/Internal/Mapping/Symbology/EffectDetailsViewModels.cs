/*
 * Builds the effect list rows that rebuild their effect on each copy. Each row shows the name of
 * the one display effect it holds and a preview image looked up by resource key. CopyAndScale has
 * the subclass's Copy build a new effect of the same kind from the first held effect, then stamps
 * the row's enabled state and name on it. Size parameters pass through Scale on the way.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The effect rows whose parameters are copied from the effect they hold (sepia, transparency,
  /// blur, bloom, drop shadow). Sizes (blur and shadow radius, shadow offsets) are scaled by the
  /// factor between the scale-dependent sets of the layer effects.
  /// </summary>
  public abstract class CopiedEffectDetailsViewModel : DisplayEffectDetailsViewModel
  {
    /// <summary>
    /// For example, a blur radius of 3 becomes 12 under Multiply and 0.75 under Divide.
    /// </summary>
    private const int EffectScaleFactor = 4;

    protected CopiedEffectDetailsViewModel(CIMDisplayEffect displayEffect, string image,
      DisplayEffectItemType displayEffectItemType, IDisplayEffectUpdated parentViewModel)
      : base(displayEffect, displayEffectItemType, parentViewModel)
    {
      Name = displayEffect.Name;
      // When the resource under this key is missing or is not an ImageSource, the preview is null.
      EffectPreviewImage = Application.Current.Resources[image] as ImageSource;
      Initialized = true;
    }

    /// <summary>
    /// Any scaling other than Multiply or Divide returns the size unchanged, so a copy at the same
    /// scale keeps its sizes.
    /// </summary>
    protected static double Scale(double size, EffectParameterScaling parameterScaling) =>
      parameterScaling == EffectParameterScaling.Multiply ? size * EffectScaleFactor
      : parameterScaling == EffectParameterScaling.Divide ? size / EffectScaleFactor : size;

    protected abstract CIMDisplayEffect Copy(CIMDisplayEffect effect, EffectParameterScaling parameterScaling);

    public override List<CIMDisplayEffect> CopyAndScale(EffectParameterScaling parameterScaling)
    {
      // First() throws when the row holds no effect, so a row needs at least one effect before it
      // is copied. Enabled and Name are taken from the row, not from the held effect, so the row's
      // current toggle and caption reach the copy.
      var copy = Copy(CIMDisplayEffects.First(), parameterScaling);
      copy.Enabled = EffectEnabled;
      copy.Name = Name;
      return new List<CIMDisplayEffect> { copy };
    }
  }

  public class SepiaEffectDetailsViewModel : CopiedEffectDetailsViewModel
  {
    public SepiaEffectDetailsViewModel(CIMSepiaEffect effect, DisplayEffectItemType itemType, IDisplayEffectUpdated parent)
      : base(effect, "EffectSepia24", itemType, parent) { }

    /// <summary>
    /// Strength is not a size, so it is copied without scaling.
    /// </summary>
    protected override CIMDisplayEffect Copy(CIMDisplayEffect effect, EffectParameterScaling s) =>
      new CIMSepiaEffect { Strength = ((CIMSepiaEffect)effect).Strength };
  }

  public class TransparencyEffectDetailsViewModel : CopiedEffectDetailsViewModel
  {
    public TransparencyEffectDetailsViewModel(CIMTransparencyEffect effect, DisplayEffectItemType itemType, IDisplayEffectUpdated parent)
      : base(effect, "EffectTransparency24", itemType, parent) { }

    protected override CIMDisplayEffect Copy(CIMDisplayEffect effect, EffectParameterScaling s) => new CIMTransparencyEffect();
  }

  public class BlurEffectDetailsViewModel : CopiedEffectDetailsViewModel
  {
    public BlurEffectDetailsViewModel(CIMBlurEffect effect, DisplayEffectItemType itemType, IDisplayEffectUpdated parent)
      : base(effect, "EffectBlur24", itemType, parent) { }

    protected override CIMDisplayEffect Copy(CIMDisplayEffect effect, EffectParameterScaling s) =>
      new CIMBlurEffect { BlurRadius = Scale(((CIMBlurEffect)effect).BlurRadius, s) };
  }

  public class BloomEffectDetailsViewModel : CopiedEffectDetailsViewModel
  {
    public BloomEffectDetailsViewModel(CIMBloomEffect effect, DisplayEffectItemType itemType, IDisplayEffectUpdated parent)
      : base(effect, "EffectBloom24", itemType, parent) { }

    protected override CIMDisplayEffect Copy(CIMDisplayEffect effect, EffectParameterScaling s) => new CIMBloomEffect();
  }

  public class DropShadowEffectDetailsViewModel : CopiedEffectDetailsViewModel
  {
    public DropShadowEffectDetailsViewModel(CIMDropShadowEffect effect, DisplayEffectItemType itemType, IDisplayEffectUpdated parent)
      : base(effect, "EffectDropShadow24", itemType, parent) { }

    protected override CIMDisplayEffect Copy(CIMDisplayEffect effect, EffectParameterScaling s)
    {
      // The cast throws when the held effect is not a drop shadow; the constructor only accepts
      // that type. Radius and both offsets are scaled, and the color is not.
      var shadow = (CIMDropShadowEffect)effect;
      return new CIMDropShadowEffect
      {
        ShadowRadius = Scale(shadow.ShadowRadius, s), XOffset = Scale(shadow.XOffset, s), YOffset = Scale(shadow.YOffset, s), Color = shadow.Color
      };
    }
  }
}
