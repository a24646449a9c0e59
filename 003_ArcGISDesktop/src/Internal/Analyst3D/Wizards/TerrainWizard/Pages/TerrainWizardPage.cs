/*
 * Base class for the terrain wizard's pages. It logs a user-experience event naming the concrete
 * page type each time a page's IsCurrentPage turns true.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Analyst3D.Wizards.TerrainWizard.Pages
{
  internal abstract class TerrainWizardPage : WizardPage
  {
    protected TerrainWizardPage()
    {
      // Subscribed in the constructor so every derived page logs without registering its own
      // handler.
      PropertyChanged += ReportPageChange;
    }

    protected virtual void ReportPageChange(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(IsCurrentPage) && IsCurrentPage)
        UserExperienceImprovementLog.Log(UserExperienceEventType.GenericSearchFilterDatasetTypes,
          string.Format("esri_analyst3D_TerrainWizard_GoTo_{0}", GetType().Name));
    }
  }
}
