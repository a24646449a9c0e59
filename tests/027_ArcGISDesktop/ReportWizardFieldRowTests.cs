using System;
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Internal.Reports.Wizard;
using Xunit;

namespace Tests.Layouts
{
  // A grouping or sorting row of the report wizard tells its controller of a new field choice,
  // once for each real change.
  public class ReportWizardFieldRowTests
  {
    private class Controller : IReportsWizardFieldPropItemController
    {
      public readonly List<ReportsWizardFieldPropItemVM> Changed = new List<ReportsWizardFieldPropItemVM>();
      public void OnFieldSelectionChanged(ReportsWizardFieldPropItemVM sortItem) => Changed.Add(sortItem);
      public void OnPropertyChanged(ReportsWizardFieldPropItemVM sortItem) { }
    }

    [Fact]
    public void ARowTellsItsControllerOfEachNewFieldChoice()
    {
      var controller = new Controller();
      var row = new ReportsWizardFieldPropItemVM(controller);
      var field = new ReportWizardFieldViewModel { FieldName = "OWNER" };

      row.SelectedField = field;
      row.SelectedField = field;

      Assert.Single(controller.Changed);
      Assert.Same(row, controller.Changed[0]);
    }

    // The group and sort page's list: a saved state read back keeps its order and sort orders,
    // and one field chosen twice is an error.
    [Fact]
    public void TheSortListGivesBackItsStateAndFindsAFieldChosenTwice()
    {
      var list = new ReportsWizardFieldSortControlVM();
      list.Initialize(new[] { new ReportWizardFieldViewModel { FieldName = "A" }, new ReportWizardFieldViewModel { FieldName = "B" } }, false, FieldSortInfo.None, false);
      list.LoadSortState(new List<Tuple<string, object>> { Tuple.Create("B", (object)FieldSortInfo.DescCase), Tuple.Create("A", (object)FieldSortInfo.Asc) });

      var state = list.GetPropertySet();
      Assert.Equal(new[] { "B", "A" }, state.ConvertAll(s => s.Item1));
      Assert.Equal(FieldSortInfo.DescCase, state[0].Item2);
      Assert.False(list.HasError);

      list.FieldPropItems[1].SelectedField = list.SortableFields[1];
      Assert.True(list.HasError);
    }
  }
}
