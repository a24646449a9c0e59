/*
 * One result: the underlying item, its ID and alias, the presentation types it supports, and its
 * current one.
 */
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using System.Collections.Generic;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser
{
  public interface IResultItem
  {
    IItem Item { get; }
    IDataItemID ItemId { get; }
    string Alias { get; }
    IEnumerable<PresentationType> SupportedPresentationTypes { get; }
    PresentationType PresentationType { get; }
  }
}
