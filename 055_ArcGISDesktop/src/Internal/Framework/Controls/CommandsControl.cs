using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  /// <summary>A list of commands (customization items), each shown by its caption; one is selected at a time.</summary>
  public class CommandsControl : ListBox
  {
    public CommandsControl()
    {
      DisplayMemberPath = nameof(ICustomizeCommand.Caption);
      SelectionMode = SelectionMode.Single;
    }
  }
}
