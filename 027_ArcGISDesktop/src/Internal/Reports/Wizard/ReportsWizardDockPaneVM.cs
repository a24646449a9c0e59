using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Reports.Wizard
{
  /// <summary>
  /// The report wizard's dock pane: the report commands set what it is opened for (a new report,
  /// a related report or a subreport, the section a related report goes under, the template a
  /// cloned report starts from) before they show it; the wizard's pages read them back.
  /// </summary>
  internal class ReportsWizardDockPaneVM : DockPane
  {
    private ReportWizardMode _wizardMode;
    private string _insertSectionName;
    private string _templatePath;

    /// <summary>The wizard's pane as the framework made it from the configuration; null if it isn't declared.</summary>
    public static ReportsWizardDockPaneVM GetReportWizardDockPane() =>
      FrameworkApplication.DockPaneManager.Find(ReportConstants.ReportWizardDockPane) as ReportsWizardDockPaneVM;

    public ReportWizardMode WizardMode
    {
      get => _wizardMode;
      set => SetProperty(ref _wizardMode, value);
    }

    public string InsertSectionName
    {
      get => _insertSectionName;
      set => SetProperty(ref _insertSectionName, value);
    }

    public string TemplatePath
    {
      get => _templatePath;
      set => SetProperty(ref _templatePath, value);
    }

    public void Activate(bool forceFocus) => base.Activate(forceFocus);
  }
}
