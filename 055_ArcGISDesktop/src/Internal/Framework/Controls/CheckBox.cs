namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  /// <summary>The framework's check box, which the views' options are built on.</summary>
  public class CheckBox : System.Windows.Controls.CheckBox
  {
  }
}
