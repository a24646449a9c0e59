/*
 * Builds the dock pane from its XAML, writing the stack trace to the console instead of throwing
 * when XAML parsing fails.
 */
using System;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  /// <summary>
  /// Interaction logic for SpellCheckDockPane.xaml
  /// </summary>
  public partial class SpellCheckDockPane
  {
    public SpellCheckDockPane()
    {
      try
      {
        this.InitializeComponent();
      }
      catch (System.Windows.Markup.XamlParseException ex)
      {
        Console.WriteLine(ex.StackTrace);
      }
    }
  }
}
