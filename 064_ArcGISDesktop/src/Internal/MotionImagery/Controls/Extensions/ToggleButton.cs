/*
 * Extends the standard toggle button with image width, image source, text and text visibility
 * properties, plus a way to supply IsChecked's binding as a property value. The display properties
 * are plain stored values with no change callbacks, and text is collapsed by default. Setting
 * IsCheckedExternal to a Binding attaches it to IsChecked, and setting it to null removes that
 * binding.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.MotionImagery.Controls.Extensions
{
  public class ToggleButton : System.Windows.Controls.Primitives.ToggleButton
  {
    public static readonly DependencyProperty ImageWidthProperty = DependencyProperty.Register("ImageWidth", typeof(double), typeof(ToggleButton), new FrameworkPropertyMetadata(0.0));

    public double ImageWidth
    {
      get { return (double)GetValue(ImageWidthProperty); }
      set { SetValue(ImageWidthProperty, value); }
    }

    public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(ToggleButton), new FrameworkPropertyMetadata(null));

    public ImageSource ImageSource
    {
      get { return (ImageSource)GetValue(ImageSourceProperty); }
      set { SetValue(ImageSourceProperty, value); }
    }

    public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(ToggleButton), new FrameworkPropertyMetadata(null));

    public string Text
    {
      get { return (string)GetValue(TextProperty); }
      set { SetValue(TextProperty, value); }
    }

    /// <summary>
    /// Collapsed by default, so the text takes no space unless it is made visible.
    /// </summary>
    public static readonly DependencyProperty TextVisibilityProperty = DependencyProperty.Register("TextVisibility", typeof(Visibility), typeof(ToggleButton), new FrameworkPropertyMetadata(Visibility.Collapsed));

    public Visibility TextVisibility
    {
      get { return (Visibility)GetValue(TextVisibilityProperty); }
      set { SetValue(TextVisibilityProperty, value); }
    }

    public static readonly DependencyProperty IsCheckedExternalProperty = DependencyProperty.Register("IsCheckedExternal", typeof(Binding), typeof(ToggleButton), new FrameworkPropertyMetadata(null, OnIsCheckedExternalChanged));

    public Binding IsCheckedExternal
    {
      get { return (Binding)GetValue(IsCheckedExternalProperty); }
      set { SetValue(IsCheckedExternalProperty, value); }
    }

    private static void OnIsCheckedExternalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      // A null value means the outside binding was removed, so IsChecked drops its binding instead
      // of keeping the last one applied.
      if (e.NewValue == null)
        BindingOperations.ClearBinding(d, IsCheckedProperty);
      else
        (d as ToggleButton)?.SetBinding(IsCheckedProperty, e.NewValue as Binding);
    }
  }
}
