/*
 * Code-behind for a ProWindow dialog with one text input handler that rejects non-digit
 * characters.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Markup;
using System.Windows.Controls;
using ArcGIS.Desktop.Aviation.ViewModels;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace ArcGIS.Desktop.Aviation.Views
{
  /// <summary>
  /// Interaction logic for TextSymbolPropertiesView.xaml
  /// </summary>
  public partial class TextSymbolPropertiesView : ProWindow
  {

    public TextSymbolPropertiesView()
    {
      InitializeComponent();
    }

    private Regex _regex = new Regex("[^0-9]+"); //regex that matches disallowed text
    private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
    {
      // Handled stops the typed text from reaching the box: "7" has no match and is kept, while
      // "a" or "-" is dropped.
      e.Handled = _regex.IsMatch(e.Text);
    }
  }
}
