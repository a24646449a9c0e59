namespace ArcGIS.Desktop.Sharing.Views
{
  /// <summary>The editable portal folder combo box that sharing pages name (the core's filtering combo box).</summary>
  public class AutoCompleteComboBox : ArcGIS.Desktop.Core.AutoCompleteComboBox
  {
  }
}
