using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Symbology;

namespace ArcGIS.Desktop.Mapping.Symbology.Editing.Templates
{
  /// <summary>
  /// The editor of a color ramp (<see cref="EditedObject"/>): it shows the editing template of the ramp's kind (multipart,
  /// preset, multicolor or random), which the window's data templates show in that kind's gallery view. The kind's view
  /// model edits the ramp itself.
  /// </summary>
  public class EditColorRampTemplate : ContentControl
  {
    public static readonly DependencyProperty EditedObjectProperty = DependencyProperty.Register(nameof(EditedObject), typeof(CIMColorRamp),
      typeof(EditColorRampTemplate), new PropertyMetadata(null, (d, e) => ((EditColorRampTemplate)d).Content = CreateTemplate(e.NewValue as CIMColorRamp)));

    public CIMColorRamp EditedObject
    {
      get => (CIMColorRamp)GetValue(EditedObjectProperty);
      set => SetValue(EditedObjectProperty, value);
    }

    /// <summary>The editing template of the ramp's kind; none for a ramp no editor takes.</summary>
    private static object CreateTemplate(CIMColorRamp ramp)
    {
      switch (ColorRampVM.BuildRampVM(ramp, null))
      {
        case MultiPartColorRampVM multipart:
          return new EditMultipartColorRampTemplate(multipart);
        case PresetColorRampVM preset:
          return new EditPresetColorRampTemplate(preset);
        case ContinuousColorRampVM continuous:
          return new EditMulticolorRampTemplate(continuous);
        case RandomColorRampVM random:
          return new EditRandomRampTemplate(random);
      }
      return null;
    }
  }

  /// <summary>The editing template of a multipart ramp.</summary>
  public class EditMultipartColorRampTemplate
  {
    public EditMultipartColorRampTemplate(MultiPartColorRampVM ramp) => Ramp = ramp;

    public MultiPartColorRampVM Ramp { get; }
  }

  /// <summary>The editing template of a preset (fixed) ramp.</summary>
  public class EditPresetColorRampTemplate
  {
    public EditPresetColorRampTemplate(PresetColorRampVM ramp) => Ramp = ramp;

    public PresetColorRampVM Ramp { get; }
  }

  /// <summary>The editing template of a continuous (multicolor) ramp.</summary>
  public class EditMulticolorRampTemplate
  {
    public EditMulticolorRampTemplate(ContinuousColorRampVM ramp) => Ramp = ramp;

    public ContinuousColorRampVM Ramp { get; }
  }

  /// <summary>The editing template of a random ramp.</summary>
  public class EditRandomRampTemplate
  {
    public EditRandomRampTemplate(RandomColorRampVM ramp) => Ramp = ramp;

    public RandomColorRampVM Ramp { get; }
  }
}
