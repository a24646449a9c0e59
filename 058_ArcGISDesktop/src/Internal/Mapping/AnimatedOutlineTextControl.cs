using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>A text shown over a view for a moment (the name of the bookmark the view goes to).</summary>
  public class AnimatedOutlineTextControl : ContentControl
  {
    public static readonly DependencyProperty TextProperty =
      DependencyProperty.Register(nameof(Text), typeof(string), typeof(AnimatedOutlineTextControl), new PropertyMetadata(string.Empty, (d, e) => ((AnimatedOutlineTextControl)d).Content = e.NewValue));

    public string Text
    {
      get => (string)GetValue(TextProperty);
      set => SetValue(TextProperty, value);
    }
  }
}
