namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  /// <summary>The framework's combo box, which the views' drop-down lists are built on.</summary>
  public class ComboBox : System.Windows.Controls.ComboBox
  {
  }
}
