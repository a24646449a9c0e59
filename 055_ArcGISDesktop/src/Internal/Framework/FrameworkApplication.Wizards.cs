using System;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>Wizards hosted in the application's panes.</summary>
  public static partial class FrameworkApplication
  {
    /// <summary>
    /// The view of the wizard of the configuration, for a pane to host, its pages sharing the data;
    /// onComplete hears whether it was finished (true) or cancelled. Null when no wizard of the ID is configured.
    /// </summary>
    public static UserControl GetWizardControl(string wizardID, object data, Action<bool> onComplete)
    {
      WizardViewModel wizard = ArcGIS.Desktop.Framework.FrameworkApplication.CreateWizard(wizardID, data);
      if (wizard == null)
        return null;
      if (onComplete != null)
        wizard.Completed += onComplete;
      return new HostedWizardView(wizard);
    }
  }
}
