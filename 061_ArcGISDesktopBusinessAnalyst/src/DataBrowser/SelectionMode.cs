/*
 * Whether the data browser lets one item or many be selected.
 */
namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser
{
  internal enum SelectionMode
  {
    Single,
    Multiple
  }
}
