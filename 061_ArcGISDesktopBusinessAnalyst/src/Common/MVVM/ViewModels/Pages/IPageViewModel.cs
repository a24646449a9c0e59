/*
 * A page's display name and an optional, nullable text flow direction.
 */
using System.Windows;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels.Pages
{
  internal interface IPageViewModel
  {
    string DisplayName { get; }

    FlowDirection? DisplayFlowDirection { get; }
  }
}
