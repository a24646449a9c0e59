/*
 * Closes RowItemBase over ModelElement and ModelBuilderReportViewModel and adds only a public
 * parameterless constructor, so every row behavior comes from the base.
 */
using System.Windows.Media.Effects;

using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder;

using MindFusion.Diagramming.Wpf;

namespace ArcGIS.Desktop.Internal.GeoProcessing.Controls
{
  internal class RowItem : RowItemBase<ModelElement, ModelBuilderReportViewModel>
  {
    public RowItem()
    {
    }
  }
}
