using System.Collections.Generic;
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
  }
}
