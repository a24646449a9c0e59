using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Framework.Controls
{
  /// <summary>The looks a <see cref="ButtonRef"/> takes.</summary>
  public enum ButtonDesign
  {
    Default
  }

  /// <summary>A small button that shows an image (given as an element, for example an Image) as its content.</summary>
  public class ButtonRef : Button
  {
    public static readonly DependencyProperty ButtonDesignProperty =
      DependencyProperty.Register(nameof(ButtonDesign), typeof(ButtonDesign), typeof(ButtonRef), new PropertyMetadata(ButtonDesign.Default));

    public static readonly DependencyProperty ImageProperty =
      DependencyProperty.Register(nameof(Image), typeof(object), typeof(ButtonRef),
        new PropertyMetadata(null, (d, e) => ((ButtonRef)d).Content = e.NewValue));

    public ButtonDesign ButtonDesign
    {
      get => (ButtonDesign)GetValue(ButtonDesignProperty);
      set => SetValue(ButtonDesignProperty, value);
    }

    public object Image
    {
      get => GetValue(ImageProperty);
      set => SetValue(ImageProperty, value);
    }
  }
}
