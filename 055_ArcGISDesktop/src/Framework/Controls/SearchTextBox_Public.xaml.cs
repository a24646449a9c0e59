using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Framework.Controls
{
  /// <summary>
  /// A generic text box that can be used to filter text. This control has a
  /// minimal API which allows it be integrated into many UIs. This control allows
  /// the user to type in the textbox and will also handle a SearchCommand to
  /// provide a common search command along with a waiting cursor.
  /// </summary>
  public class SearchTextBox : ArcGIS.Desktop.Internal.Framework.Controls.SearchTextBox
  {
  }
}
