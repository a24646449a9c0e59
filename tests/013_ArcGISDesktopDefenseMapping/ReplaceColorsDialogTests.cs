using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.DefenseMapping.Internal.Dialogs;
using Xunit;

namespace Tests.ArcGISDesktopDefenseMapping
{
  public class ReplaceColorsDialogTests
  {
    // Job: in the replace-colors dialog (the module shows it for a map, layout or style), Add puts a row to be replaced
    // and Remove takes out the rows selected in the grid; with no row left the colors count as not loaded.
    [Fact]
    public void AddedRowsAreReplacedAndRemovingTheSelectedOnesEmptiesTheTable()
    {
      var dialog = new ReplaceColorsDialogViewModel(ProjectItemType.map);
      dialog.AddCmd.Execute(null);
      dialog.AddCmd.Execute(null);
      Assert.Equal(2, dialog.Items.Count);
      Assert.All(dialog.Items, row => Assert.True(row.Replaced));
      Assert.True(dialog.ColorLoaded);

      dialog.DataGridSelectedItemsCmd.Execute(new List<ReplaceColorItem> { dialog.Items[0] });
      dialog.RemoveCmd.Execute(null);
      Assert.Single(dialog.Items);
      Assert.True(dialog.ColorLoaded);

      dialog.DataGridSelectedItemsCmd.Execute(dialog.Items.ToList());
      dialog.RemoveCmd.Execute(null);
      Assert.Empty(dialog.Items);
      Assert.False(dialog.ColorLoaded);
    }

    // Fault: opened for styles in a project with no custom style, selecting the first row indexed the empty
    // list and threw; the dialog must stay open with an empty color table.
    [Fact]
    public void SelectingTheFirstRowWithNoStylesLeavesAnEmptyTable()
    {
      var dialog = new ReplaceColorsDialogViewModel(ProjectItemType.style);
      dialog.SelectedItemIndex = 0;
      Assert.Empty(dialog.Items);
      Assert.False(dialog.ColorLoaded);
    }
  }
}
