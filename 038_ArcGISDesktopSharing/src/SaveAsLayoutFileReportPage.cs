/*
 * Button that saves the layout behind a report's layout page section as a .pagx file. It finds the
 * section and looks up the layout project item whose path equals the section's layout URI. It then
 * loads that layout on the queued task and passes it to SaveAsLayoutFile.ApplyAsync.
 */
using System;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Reports;
using ArcGIS.Desktop.Sharing.Properties;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Reports;
using ServiceContracts;

namespace ArcGIS.Desktop.Sharing
{
  internal class SaveAsLayoutFileReportPage : Button
  {
    protected override async void OnClick()
    {
      ReportLayoutPageSection layoutPageSection =
          (ReportViewInternal.Active?.Report?.ActiveSection) as ReportLayoutPageSection;

      // The active section is tried first. If it is not a layout page section or has no layout
      // URI, the section selected in the report view is tried instead, and if that fails too the
      // click does nothing.
      if (layoutPageSection == null || string.IsNullOrEmpty(layoutPageSection.LayoutURI))
      {
        layoutPageSection =
            (ReportViewInternal.Active?.ReportDocViewSelectedSection) as ReportLayoutPageSection;

        if (layoutPageSection == null || string.IsNullOrEmpty(layoutPageSection.LayoutURI))
        {
          return;
        }
      }

      // The first layout whose Path equals the URI is used; no match ends the click.
      LayoutProjectItem projectItem =
                    Project.Current?.GetLayouts()?.Where(i => i.Path == layoutPageSection.LayoutURI)?.FirstOrDefault();
      if (projectItem == null)
        return;

      var layout = await QueuedTask.Run(() => { return projectItem.GetLayout(); });
      if (layout != null)
      {
        await SaveAsLayoutFile.ApplyAsync(layout);
      }
    }
  }
}
