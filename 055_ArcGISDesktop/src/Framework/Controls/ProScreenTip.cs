/*
 * Extends the ScreenTip with disabled text and a help link, scales itself by a shared static
 * factor when it is created, and hands itself to ScreenTipHandler each time it opens.
 */
using System;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Controls;
using QuaneniaSoftware.Windows.Controls.Bars;

namespace ArcGIS.Desktop.Framework.Controls
{
  /// <summary>
  /// A ScreenTip specialized for Pro.
  /// </summary>
  public class ProScreenTip : ScreenTip
  {
    public static readonly DependencyProperty DisabledTextProperty =
       DependencyProperty.Register("DisabledText", typeof(string), typeof(ProScreenTip),
                                        new FrameworkPropertyMetadata());

    public static readonly DependencyProperty HelpUriProperty =
       DependencyProperty.Register("HelpUri", typeof(Uri), typeof(ProScreenTip),
                                        new FrameworkPropertyMetadata());


    public ProScreenTip()
    {
      // ScaleFactor is read only here, so a later change affects only tips built afterwards; a
      // factor of exactly 1.0 leaves LayoutTransform unset.
      if (ScaleFactor != 1.0)
        this.LayoutTransform = new ScaleTransform(ScaleFactor, ScaleFactor);
    }

    protected override void OnOpened(RoutedEventArgs e)
    {
      base.OnOpened(e);
      // Runs after the base open handling, so the handler updates the tip against its current
      // PlacementTarget.
      ScreenTipHandler.UpdateTip(this.PlacementTarget, this);
    }

    public string DisabledText
    {
      get => (string)GetValue(DisabledTextProperty);
      set => SetValue(DisabledTextProperty, value);
    }
    
    internal bool ShowDisabledText { get; set; }

    internal static double ScaleFactor { get; set; }

    public Uri HelpUri
    {
      get => (Uri)GetValue(HelpUriProperty);
      set => SetValue(HelpUriProperty, value);
    }
    public IPlugInWrapper CmdWrapper { get; set; }
    public ImageSource ImageSource { get; set; }
  }
}
