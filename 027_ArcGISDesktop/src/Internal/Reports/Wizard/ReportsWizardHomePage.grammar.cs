/*
 * Holds the code-behind for the report wizard home page user control, whose constructor only
 * builds its XAML-defined content. It also holds a comparer that orders TemplateTokenFieldInfo
 * entries by FieldIndex.
 */
namespace ArcGIS.Desktop.Internal.Reports.Wizard
{
  using System.Collections.Concurrent;
  using System.Collections.Generic;
  using System.Xml.Serialization;
  using ArcGIS.Core.Data;
  using ArcGIS.Core.Geometry;
  using ArcGIS.Desktop.Catalog;
  using ArcGIS.Desktop.Core;
  using ArcGIS.Desktop.Framework;
  using ArcGIS.Desktop.Framework.Contracts;
  using ArcGIS.Desktop.Framework.Dialogs;
  using ArcGIS.Desktop.Framework.Events;
  using ArcGIS.Desktop.Framework.Utilities;
  using ArcGIS.Desktop.Mapping;
  using ArcGIS.Desktop.Reports;
  using ArcGIS.Desktop.Internal.Core;
  using ArcGIS.Desktop.Internal.Reports.LocalResources;
  using sysenv = System.Environment;
  using ArcGIS.Desktop.Internal.Framework;

  internal partial class ReportsWizardHomePage : System.Windows.Controls.UserControl
  {
    public ReportsWizardHomePage()
    {
      InitializeComponent();
    }
  }

  /// <summary>
  /// Entries whose FieldIndex is -1 compare greater than all others, so they sort last;
  /// otherwise entries order by ascending FieldIndex.
  /// </summary>
  internal class TemplateTokenFieldIndexComparer : IComparer<TemplateTokenFieldInfo>
  {
    int IComparer<TemplateTokenFieldInfo>.Compare(TemplateTokenFieldInfo x, TemplateTokenFieldInfo y)
    {
      if (x.FieldIndex != -1 && y.FieldIndex != -1)
        return x.FieldIndex.CompareTo(y.FieldIndex);
      // Reached when at least one index is -1. Comparing the two booleans puts false before true:
      // x=3, y=-1 gives false.CompareTo(true) = -1, so x sorts first, while two -1 entries compare
      // as 0.
      return (x.FieldIndex == -1).CompareTo(y.FieldIndex == -1);
    }
  }
}
