using System;
using System.Windows;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace Geoprocessing.Controls
{
  /// <summary>
  /// Code behind logic for GP controls that don't have separate code behind 
  /// files.
  /// </summary>
  partial class ValidateInput
  {
    /// <summary>
    /// Validates skip factor on raster statistics.
    /// </summary>
    public void ValidateSkipFactor(Object sender, TextCompositionEventArgs e)
    {
      // The text is checked as it would read after the keystroke, so it must stay a positive
      // integer with no leading zero.
      string text = ((System.Windows.Controls.TextBox)sender).Text + e.Text;
      Regex reg = new Regex(@"^[1-9][0-9]*$");
      e.Handled = !reg.IsMatch(text);
    }
    
    /// <summary>
    /// Validates ignore values for raster statistics.
    /// </summary>
    public void ValidateIgnoreValues(Object sender, TextCompositionEventArgs e)
    {
      // Only the typed characters are checked; any digit or semicolon passes.
      string text = e.Text;
      Regex reg = new Regex(@"[0-9;]+");
      e.Handled = !reg.IsMatch(text);
    } 
  }
}
