using QuaneniaSoftware.Windows.Controls.Editors;

namespace ArcGIS.Desktop.Internal.Mapping.Labeling
{
  /// <summary>
  /// The edit box of a labeling page's number (the annotation wizard's vertical orientation tolerance): a double edit box
  /// whose value its binding takes when the edit is committed.
  /// </summary>
  public class DelayedDoubleEditBox : DoubleEditBox
  {
  }
}
