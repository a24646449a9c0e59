using System.Windows;

namespace ArcGIS.Desktop.Framework.Wpf.ControlMessageHandler
{
  /// <summary>The tokens of the messages a control takes (set while it is shown).</summary>
  public static class ControlMessageHandler
  {
    public static readonly DependencyProperty RecipientTokensProperty = DependencyProperty.RegisterAttached("RecipientTokens", typeof(object),
      typeof(ControlMessageHandler), new PropertyMetadata(null));

    public static object GetRecipientTokens(DependencyObject element) => element.GetValue(RecipientTokensProperty);

    public static void SetRecipientTokens(DependencyObject element, object value) => element.SetValue(RecipientTokensProperty, value);
  }
}
