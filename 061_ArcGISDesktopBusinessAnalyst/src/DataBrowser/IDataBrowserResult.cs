/*
 * A data browser result exposing its result items as an array.
 */
namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser
{
  public interface IDataBrowserResult
  {
    IResultItem[] Items { get; }
  }
}
