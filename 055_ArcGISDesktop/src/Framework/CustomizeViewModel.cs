using System.Collections.Generic;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Registry;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// The view model of the command customization page (CustomizePage): the page's list of chosen
  /// commands holds the commands that the quick access toolbar shows, in their order.
  /// </summary>
  internal class CustomizeViewModel
  {
    /// <summary>Fills the list with the configured commands that the quick access toolbar shows.</summary>
    public void SetCommands(ItemCollection commands)
    {
      commands.Clear();
      foreach (QuickAccessItem item in FrameworkApplication.GetQATItems() ?? new List<QuickAccessItem>())
      {
        Record record = FrameworkApplication.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeCommand, item.refID);
        if (item.isChecked && record != null)
          commands.Add(new Command(record, false));
      }
    }

    /// <summary>The list that shows the chosen commands: its first command is selected.</summary>
    public void SetCommandsControl(CommandsControl commandsControl)
    {
      if (commandsControl.Items.Count > 0)
        commandsControl.SelectedIndex = 0;
    }
  }
}
