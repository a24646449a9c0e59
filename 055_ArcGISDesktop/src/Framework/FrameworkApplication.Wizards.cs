using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Registry;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>The wizards of the configuration, shown in a dialog or hosted in a pane.</summary>
  public partial class FrameworkApplication
  {
    /// <summary>
    /// Shows the wizard of the configuration in a dialog, its pages sharing the data; true when it was
    /// finished, false when cancelled, null when no wizard of the ID is configured.
    /// </summary>
    public static bool? ShowWizard(string wizardID, object data)
    {
      WizardViewModel wizard = CreateWizard(wizardID, data);
      if (wizard == null)
        return null;
      var window = new Window
      {
        Title = Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeWizard, wizardID).Caption,
        Owner = Current?.MainWindow,
        WindowStartupLocation = WindowStartupLocation.CenterOwner,
        Width = 800,
        Height = 560,
        Content = new HostedWizardView(wizard)
      };
      bool completed = false;
      wizard.Completed += success =>
      {
        completed = true;
        window.DialogResult = success;
      };
      window.Closed += (s, e) =>
      {
        if (!completed)
          wizard.Close();
      };
      return window.ShowDialog();
    }

    /// <summary>
    /// Makes the wizard of the configuration: a page a page record (its view model, with the view the
    /// record names), the pages sharing the data; null when no wizard of the ID is configured.
    /// </summary>
    internal static WizardViewModel CreateWizard(string wizardID, object data)
    {
      if (!(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeWizard, wizardID) is WizardRecord record))
        return null;
      var pages = new List<(Record Record, WizardPage Page)>();
      foreach (Record pageRecord in record.Pages)
      {
        if (!(CustomizationRegistry.CreateInstance(pageRecord) is WizardPage page))
          continue;
        page.ID = pageRecord.ID;
        if (string.IsNullOrEmpty(page.Caption))
          page.Caption = pageRecord.Caption ?? string.Empty;
        pages.Add((pageRecord, page));
      }
      var wizard = new WizardViewModel(pages.Select(p => p.Page), data);
      foreach (var (pageRecord, page) in pages)
        wizard.SetView(page, PropertySheet.CreateView(pageRecord, page));
      return wizard;
    }
  }
}
